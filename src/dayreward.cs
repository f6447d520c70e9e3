/*
 * Confirms a daily reward: pressing commite raises the static sendcommitte event to every
 * listening day slot and disables the button's collider. After 2 s it moves the panel to y=10 over
 * 2 s and destroys it 3 s after that move begins.
 */
using UnityEngine;
using System.Collections;

public class dayreward : MonoBehaviour {
    public tk2dUIItem commite;
    public delegate void commitereward();
    public static event commitereward sendcommitte;
	// Use this for initialization
	void OnEnable () {
        commite.OnClick += commitee;
	}
    void commitee()
    {
        SoundManager.instance.PlayButtonSound();
        if (sendcommitte != null)
        {
            sendcommitte();
        }
        commite.collider.enabled = false;
        StartCoroutine(destory());
    }
    IEnumerator destory()
    {
        yield return new WaitForSeconds(2f);
        iTween.MoveTo(this.gameObject, new Vector3(0, 10, 0), 2f);
        Destroy(this.gameObject, 3f);
    }
}
