/*
 * Loops a button-press tutorial every 2.5 seconds, starting after 0.5 seconds: a finger presses
 * the left button, slides to the right button and presses it. Button tints, the boy sprite and a
 * hand flash change in step with each press. Start records the finger's home position and the gap
 * between the buttons. Each beat call restores that position and runs Beat, which starts the
 * finger-press and hand-flash coroutines at fixed delays.
 */
using UnityEngine;
using System.Collections;

public class Beatboy : MonoBehaviour {

	public GameObject finger;
	public GameObject leftBtn;
	public GameObject rightBtn;
	public GameObject doneBtn;
	
	public GameObject lefthand;
	public GameObject righthand;
	public GameObject boy;
	
	private Vector3 fingerPos;
	private float move;
	
	// Use this for initialization
	void Start () {
		fingerPos = finger.transform.position;
		// The finger's single MoveBy uses this x distance so it lands exactly on the right button;
		// for example, buttons at x −1 and 1 give move 2.
		move = rightBtn.transform.position.x - leftBtn.transform.position.x;
		InvokeRepeating("beat",0.5f, 2.5f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void beat(){
		lefthand.SetActive(false);
		righthand.SetActive(false);
		// Without this reset the previous cycle's MoveBy would accumulate, and the finger would
		// drift right by move every cycle.
		finger.transform.position = fingerPos;
		StartCoroutine(Beat());
	}
	
	/// <summary>
	/// Its waits total 2.3 seconds (0.8+0.2+0.3+0.8+0.2), which is less than the 2.5-second repeat,
	/// so each cycle ends before the next reset.
	/// </summary>
	IEnumerator Beat(){
		changefinger();
		yield return new WaitForSeconds(0.8f);
		// The button just pressed is dimmed to partial alpha while the other is restored to full
		// opacity; the second half reverses the pair.
		leftBtn.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0.627451f);
		rightBtn.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,1f);
		StartCoroutine(lefthandBeat());
		yield return new WaitForSeconds(0.2f);
		boy.GetComponent<tk2dSprite>().SetSprite(7);
		iTween.MoveBy(finger, new Vector3(move,0f,0f), 0.3f);
		yield return new WaitForSeconds(0.3f);
		changefinger();
		yield return new WaitForSeconds(0.8f);
		rightBtn.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0.627451f);
		leftBtn.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,1f);
		StartCoroutine(righthandBeat());
		yield return new WaitForSeconds(0.2f);
		boy.GetComponent<tk2dSprite>().SetSprite(3);
	}
	
	void changefinger(){		
		StartCoroutine("ChangeFinger");
	}
	
	/// <summary>
	/// One press shrinks the finger to 0.8 over 0.5 seconds and then restores it to 1 over another
	/// 0.5 seconds, so each press lasts one second.
	/// </summary>
	IEnumerator ChangeFinger(){
		iTween.ScaleTo(finger, new Vector3(0.8f, 0.8f, 0f), 0.5f);
		yield return new WaitForSeconds(0.5f);
		iTween.ScaleTo(finger, new Vector3(1f, 1f, 1f), 0.5f);
	}
	
	/// <summary>
	/// The hand shows sprite 1 and then sprite 2 for 0.1 seconds each, then is reset to sprite 0
	/// and hidden, so the flash lasts 0.2 seconds.
	/// </summary>
	IEnumerator lefthandBeat(){
		lefthand.SetActive(true);
		lefthand.GetComponent<tk2dSprite>().SetSprite(1);
		yield return new WaitForSeconds(0.1f);
		lefthand.GetComponent<tk2dSprite>().SetSprite(2);
		yield return new WaitForSeconds(0.1f);
		lefthand.GetComponent<tk2dSprite>().SetSprite(0);
		lefthand.SetActive(false);
	}
	
	IEnumerator righthandBeat(){
		righthand.SetActive(true);
		righthand.GetComponent<tk2dSprite>().SetSprite(4);
		yield return new WaitForSeconds(0.1f);
		righthand.GetComponent<tk2dSprite>().SetSprite(3);
		yield return new WaitForSeconds(0.1f);
		righthand.GetComponent<tk2dSprite>().SetSprite(5);
		righthand.SetActive(false);
	}
}
