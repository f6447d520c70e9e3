/*
 * Starts a coroutine that sends three scene-switch broadcasts through Messenger, the later two
 * carrying a float delay argument (2 and -2).
 */
using UnityEngine;
using System.Collections;

public class MessageSender : MonoBehaviour {
	//场景开始1s后广播场景02
	void Start () {
		StartCoroutine("sender");
	}
	//场景开始2s后广播场景03，开始5s后广播场景04
	private IEnumerator sender(){
		yield return new WaitForSeconds(1f);
		Messenger.Broadcast<string>("switchScene","Scene02");
		
		yield return new WaitForSeconds(1f);
		Messenger.Broadcast<string,float>("switchSceneDelay","Scene03",2f);
		
		
		yield return new WaitForSeconds(3f);
		Messenger.Broadcast<string,float>("switchSceneDelay","Scene04",-2f);
		
	}
}
