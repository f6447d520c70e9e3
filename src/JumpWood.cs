/*
 * Loops a jump demo through chained coroutines rather than a timer. HandMove taps one hand and
 * starts boyJump, which raises the boy by the gap between wood10 and wood20 and then starts
 * HandMove2. HandMove2 taps both hands and starts boyJump2, which raises him again, waits,
 * restores his saved position and restarts HandMove. Start saves the boy's position, hides hand2
 * and starts the chain once; the chain has no end condition. Each jump asks iTween to call
 * GameOver on this object when it finishes.
 */
using UnityEngine;
using System.Collections;

public class JumpWood : MonoBehaviour {

	public Transform boy;
	public Transform hand1;
	public Transform hand2;
	public Transform wood10;
	public Transform wood11;
	public Transform wood20;
	
	private Vector3 boyPos;
	private Vector3 handPos;
	
	// Use this for initialization
	void Start () {
		boyPos = boy.position;
		hand2.gameObject.SetActive(false);
		StartCoroutine(HandMove());
	}
	
	IEnumerator HandMove(){
		hand1.gameObject.SetActive(true);
		// The hand starts 0.3 units right of wood11 and slides to 0.1 units right of it over 0.3
		// seconds.
		hand1.transform.position = new Vector3(wood11.position.x + 0.3f, hand1.position.y, hand1.position.z);
		boy.GetComponent<tk2dSprite>().SetSprite(0);
		iTween.MoveTo(hand1.gameObject, new Vector3(wood11.position.x + 0.1f, hand1.position.y, hand1.position.z), 0.3f);
		yield return new WaitForSeconds(0.15f);
		// The press shrinks the hand at 0.15 seconds and restores it at 0.25 seconds, and the jump
		// begins at that moment.
		iTween.ScaleTo(hand1.gameObject, new Vector3(0.8f, 0.8f, 1f), 0.1f);
		yield return new WaitForSeconds(0.1f);
		iTween.ScaleTo(hand1.gameObject, new Vector3(1f, 1f, 1f), 0.1f);
		StartCoroutine(boyJump());
		yield return new WaitForSeconds(0.1f);
		hand1.gameObject.SetActive(false);
	}
	
	IEnumerator boyJump(){
		boy.GetComponent<tk2dSprite>().SetSprite(0);
		Hashtable args = new Hashtable();
		args.Add("easeType",iTween.EaseType.linear);
		args.Add("time",0.3f);
		args.Add("oncomplete","GameOver");
		args.Add("oncompletetarget",gameObject);
		// The target adds wood20.y − wood10.y to the boy's current position, for example 1.5 −
		// (−0.5) = 2 units, so the second jump stacks on top of the first.
		args.Add("position",boy.position + new Vector3(0f,wood20.position.y- wood10.position.y,0f));
		iTween.MoveTo(boy.gameObject,args);
		yield return new WaitForSeconds(0.25f);
		boy.GetComponent<tk2dSprite>().SetSprite(4);
		hand1.gameObject.SetActive(false);
		yield return new WaitForSeconds(1f);
		StartCoroutine(HandMove2());
	}
	
	IEnumerator HandMove2(){
		hand2.gameObject.SetActive(true);
		// Both hands take hand1's height and depth, so they line up on either side of the wood.
		hand2.transform.position = new Vector3(wood10.position.x - 0.3f, hand1.position.y, hand1.position.z);
		hand1.gameObject.SetActive(true);
		hand1.transform.position = new Vector3(wood11.position.x + 0.3f, hand2.position.y, hand2.position.z);
		iTween.MoveTo(hand2.gameObject, new Vector3(wood10.position.x , hand1.position.y, hand1.position.z), 0.3f);
		iTween.MoveTo(hand1.gameObject, new Vector3(wood11.position.x + 0.1f, hand2.position.y, hand2.position.z), 0.3f);
		yield return new WaitForSeconds(0.15f);
		iTween.ScaleTo(hand1.gameObject, new Vector3(0.8f, 0.8f, 1f), 0.1f);
		iTween.ScaleTo(hand2.gameObject, new Vector3(0.8f, 0.8f, 1f), 0.1f);
		yield return new WaitForSeconds(0.1f);
		iTween.ScaleTo(hand1.gameObject, new Vector3(1f, 1f, 1f), 0.1f);
		iTween.ScaleTo(hand2.gameObject, new Vector3(1f, 1f, 1f), 0.1f);
		StartCoroutine(boyJump2());
		yield return new WaitForSeconds(0.1f);
		hand1.gameObject.SetActive(false);
		hand2.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// boyJump2 has no SetSprite before the jump; the sprite 0 set here holds until HandMove's
	/// reset.
	/// </summary>
	IEnumerator boyJump2(){
		Hashtable args = new Hashtable();
		args.Add("easeType",iTween.EaseType.linear);
		args.Add("time",0.3f);
		args.Add("oncomplete","GameOver");
		args.Add("oncompletetarget",gameObject);
		args.Add("position",boy.position + new Vector3(0f,wood20.position.y- wood10.position.y,0f));
		iTween.MoveTo(boy.gameObject,args);
		yield return new WaitForSeconds(0.25f);
		boy.GetComponent<tk2dSprite>().SetSprite(0);
		hand1.gameObject.SetActive(false);
		hand2.gameObject.SetActive(false);
		yield return new WaitForSeconds(1f);
		// Restoring boyPos undoes both rises before the cycle repeats. Each cycle lasts about 3
		// seconds: 0.25 seconds to the first jump, 1.25 seconds to the second tap, 0.25 seconds to
		// the second jump, and 1.25 seconds to the reset.
		boy.position = boyPos;
		StartCoroutine(HandMove());
	}
}
