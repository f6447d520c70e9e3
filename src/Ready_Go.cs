/*
 * Plays a ready sound and eases the sprite from its spawn point to x = 0, then swaps its sprite.
 * It then eases the sprite on to x = -6 and, when that finishes, fires the game start event and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Ready_Go : MonoBehaviour
{
    void Awake()
    {
        CreateReadyGo();
    }
    void CreateReadyGo()
    {
        SoundManager.instance.PlayAudioClip((AudioClip)Resources.Load("ReadyGo", typeof(AudioClip)));
        ReadyMoveAnimation();
    }
    void ReadyMoveAnimation()
    {
        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.easeInOutBack);
        ht.Add("time", 0.7f);
        ht.Add("oncomplete", "ChangeToGo");
        ht.Add("oncompletetarget", gameObject);
        // Only x changes; y and z stay at their spawn values.
        ht.Add("position", new Vector3(0, transform.position.y, transform.position.z));
        iTween.MoveTo(gameObject, ht);
    }
    void ChangeToGo()
    {
        GetComponent<tk2dSprite>().SetSprite("go-zh-hdpi");
        GoMoveAnimation();
    }
    void GoMoveAnimation()
    {
        Hashtable ht = new Hashtable();
        ht.Add("easeType", iTween.EaseType.easeInOutBack);
        ht.Add("time", 0.7f);
        ht.Add("oncomplete", "DestorySelf");
        ht.Add("oncompletetarget", gameObject);
        ht.Add("position", new Vector3(-6, transform.position.y, transform.position.z));
        iTween.MoveTo(gameObject, ht);
    }
    void DestorySelf()
    {
        // The start event is raised before the object is destroyed, so listeners begin play
        // exactly when the animation ends.
        GameEventManager.TriggerGameStart();
        Destroy(gameObject);
    }
}
