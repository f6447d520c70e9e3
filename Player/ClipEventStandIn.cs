using UnityEngine;

/// <summary>
/// Plays the part of engine content: an animation clip (blank here) that calls a method from
/// an animation event. While the object's Animation plays, the message is sent at the event's
/// time in each cycle of the clip. The clip plays automatically, as Unity's Animation does.
/// </summary>
public class ClipEventStandIn : MonoBehaviour
{
    public string message;
    public float eventTime;
    public float clipLength = 1f;
    float played;

    void Start()
    {
        GetComponent<Animation>().Play();
    }

    void Update()
    {
        if (!GetComponent<Animation>().isPlaying)
        {
            played = 0;
            return;
        }
        float before = played;
        played += Time.deltaTime;
        if (before < eventTime && played >= eventTime) SendMessage(message, SendMessageOptions.DontRequireReceiver);
        if (played >= clipLength) played -= clipLength;
    }
}
