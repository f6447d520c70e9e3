/*
 * Loops a quiz demo every 5.5 seconds. The question slides to x = 0, the finger taps, and the
 * answer "3" appears with one grade sprite. Then the finger moves right, taps again, and "4"
 * appears with another grade sprite. move restores the question, the finger, the answer text and
 * the grade before each Move run, so every cycle starts from the same scene.
 */
using UnityEngine;
using System.Collections;

public class BuildBlock : MonoBehaviour {

	public GameObject question;
	public GameObject answer;
	public GameObject grade;
	public GameObject finger;
	public tk2dTextMesh answers;
	
	private Vector3 questionPos;
	private Vector3 fingerPos;
	
	// Use this for initialization
	void Start () {
		questionPos = question.transform.position;
		fingerPos = finger.transform.position;
		InvokeRepeating("move",0.5f, 5.5f);
	}
	
	void move(){
		question.transform.position = questionPos;
		finger.transform.position = fingerPos;
		answers.text = "?";
		grade.SetActive(false);
		StartCoroutine("Move");
	}
	
	
	/// <summary>
	/// The waits total 4.8 seconds, and the last grade scale-up adds 0.5 seconds, so the run ends
	/// at 5.3 seconds, just before the 5.5-second repeat resets everything.
	/// </summary>
	IEnumerator Move(){
		iTween.MoveTo(question, new Vector3(0f, question.transform.position.y, question.transform.position.z), 1f);
		yield return new WaitForSeconds(1.2f);
		finger.gameObject.SetActive(true);
		changefinger();
		yield return new WaitForSeconds(0.8f);
		answers.text = "3";
		grade.SetActive(true);
		grade.GetComponent<tk2dSprite>().SetSprite("cuohao");
		// The second grade reuses this placement, because after this only its sprite and scale are
		// changed.
		grade.transform.position = question.transform.position + new Vector3(0.6f, -0.2f, -1f);
		// Zeroing the scale first makes ScaleTo grow the mark from nothing, so it pops in.
		grade.transform.localScale = Vector3.zero;
		iTween.ScaleTo(grade, new Vector3(1f, 1f, 1f), 0.5f);
		yield return new WaitForSeconds(0.5f);
		grade.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		iTween.MoveBy(finger, new Vector3(2f, 0f, 0f), 1f);
		yield return new WaitForSeconds(1f);
		changefinger();
		yield return new WaitForSeconds(0.8f);
		answers.text = "4";
		grade.SetActive(true);
		grade.GetComponent<tk2dSprite>().SetSprite("duihao1");
		grade.transform.localScale = Vector3.zero;
		iTween.ScaleTo(grade, new Vector3(1f, 1f, 1f), 0.5f);
	}
	
	void changefinger(){		
		StartCoroutine("ChangeFinger");
	}
	
	IEnumerator ChangeFinger(){
		iTween.ScaleTo(finger, new Vector3(0.8f, 0.8f, 1f), 0.5f);
		yield return new WaitForSeconds(0.5f);
		iTween.ScaleTo(finger, new Vector3(1f, 1f, 1f), 0.5f);
	}
}
