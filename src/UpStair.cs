/*
 * Every 8.2 seconds, replays a stair-climb demo. The finger alternates between the red and green
 * buttons and presses five times. On the second to fifth presses the boy switches between his left
 * and right sprites and rises one stair height. After the fifth press a success sign scales in
 * while boySuccess lifts him further and plays two sprites. move restores the sign, the boy's
 * sprite and position, and the finger before each Move run.
 */
using UnityEngine;
using System.Collections;

public class UpStair : MonoBehaviour {

	public GameObject finger;
	public GameObject boy;
	public GameObject stair;
	public GameObject success;
	
	private Vector3 fingerPos;
	private Vector3 boyPos;
	private float Ymove;
	
	// Use this for initialization
	void Start () {
		fingerPos = finger.transform.position;
		boyPos = boy.transform.position;
		// The stair sprite's bounds height times the sprite's y scale times this object's y scale
		// gives one step; for example, 0.5 × 1 × 2 = 1 unit.
		Ymove = stair.GetComponent<tk2dSprite>().GetBounds().size.y * stair.GetComponent<tk2dSprite>().scale.y * transform.localScale.y;
		InvokeRepeating("move",0.5f,8.2f);
	}
	
	void move(){
		success.SetActive(false);
		boy.GetComponent<tk2dSprite>().SetSprite("boy_stand");
		boy.transform.position = boyPos;
		finger.transform.position = fingerPos;
		StartCoroutine(Move());
	}
	
	/// <summary>
	/// The waits total 6.2 seconds: 1.1 for the first press, 1.3 for each of the next three, and
	/// 1.2 for the last. The sign's 0.5-second scale-up ends at 6.7 seconds, so it stays visible
	/// for about 1.5 seconds before the reset.
	/// </summary>
	IEnumerator Move(){
		Transform leftbtn = transform.FindChild("redbtn");
		Transform rightbtn = transform.FindChild("greenbtn");
		// The finger moves by +Xmove and then −Xmove in turn, so after four moves it is back on
		// the red button.
		float Xmove = rightbtn.transform.position.x - leftbtn.transform.position.x;
		changefinger();
		yield return new WaitForSeconds(0.8f);
		boy.GetComponent<tk2dSprite>().SetSprite("boyLeft");
		iTween.MoveBy(finger, new Vector3(Xmove, 0f,0f), 0.2f);
		yield return new WaitForSeconds(0.3f);
		
		changefinger();
		yield return new WaitForSeconds(0.8f);
		boy.GetComponent<tk2dSprite>().SetSprite("boyRight");
		boy.transform.position += new Vector3(0f, Ymove ,0f);
		yield return new WaitForSeconds(0.2f);
		iTween.MoveBy(finger, new Vector3(-Xmove, 0f,0f), 0.2f);
		yield return new WaitForSeconds(0.3f);
		
		changefinger();
		yield return new WaitForSeconds(0.8f);
		boy.GetComponent<tk2dSprite>().SetSprite("boyLeft");
		boy.transform.position += new Vector3(0f, Ymove ,0f);
		yield return new WaitForSeconds(0.2f);
		iTween.MoveBy(finger, new Vector3(Xmove, 0f,0f), 0.2f);
		yield return new WaitForSeconds(0.3f);
		
		changefinger();
		yield return new WaitForSeconds(0.8f);
		boy.GetComponent<tk2dSprite>().SetSprite("boyRight");
		boy.transform.position += new Vector3(0f, Ymove ,0f);
		yield return new WaitForSeconds(0.2f);
		iTween.MoveBy(finger, new Vector3(-Xmove, 0f,0f), 0.2f);
		yield return new WaitForSeconds(0.3f);
		
		changefinger();
		yield return new WaitForSeconds(0.8f);
		boy.GetComponent<tk2dSprite>().SetSprite("boyLeft");
		boy.transform.position += new Vector3(0f, Ymove ,0f);
		StartCoroutine(boySuccess());
		yield return new WaitForSeconds(0.4f);
		success.SetActive(true);
		success.transform.localScale = Vector3.zero;
		iTween.ScaleTo(success, new Vector3(1f, 1f, 1f), 0.5f);
}
	
	void changefinger(){		
		StartCoroutine("ChangeFinger");
	}
	
	IEnumerator ChangeFinger(){
		iTween.ScaleTo(finger, new Vector3(0.8f, 0.8f, 0f), 0.5f);
		yield return new WaitForSeconds(0.5f);
		iTween.ScaleTo(finger, new Vector3(1f, 1f, 1f), 0.5f);
	}
	
	IEnumerator boySuccess(){
		// The boy rises instantly by about 0.6 of a step. Added to the four full steps, his total
		// climb is about 4.6 × Ymove.
		boy.transform.position += new Vector3(0f, 0.59999996f * Ymove ,0f);
		yield return new WaitForSeconds(0.2f);
		boy.GetComponent<tk2dSprite>().SetSprite("boySuccess1");
		yield return new WaitForSeconds(0.2f);
		boy.GetComponent<tk2dSprite>().SetSprite("boySuccess2");
	}
}
