/*
 * Every 4.5 seconds, resets the soap anchor's position and the rotations of the anchor and the
 * phone. After that, Update spins both about z by 0.5 degrees per frame: in the positive direction
 * for 1.5 seconds, stopped for 0.3 seconds, then in the negative direction until the next reset.
 * The rotateDirc string is the only state shared between the timer and Update. Because the step is
 * applied per frame, the angle depends on the frame rate; at 60 frames per second the first phase
 * turns 45 degrees.
 */
using UnityEngine;
using System.Collections;

public class Soap : MonoBehaviour {

	public GameObject rotatePos;
	public GameObject phone;

	private string rotateDirc;
	private Vector3 soapPos;
		
	
	// Use this for initialization
	void Start () {
		soapPos = rotatePos.transform.position;
		rotateDirc = "left";
		InvokeRepeating("rotate",0.5f,4.5f);
	}
	
	// Update is called once per frame
	void Update () {
		// Any value other than "left" or "right", such as "noRotate", leaves both objects still.
		if(rotateDirc == "left"){
			rotatePos.transform.Rotate(new Vector3(0f,0f,0.5f),Space.Self);
			phone.transform.Rotate(new Vector3(0f,0f,0.5f),Space.Self);
		}
		if(rotateDirc == "right"){
			rotatePos.transform.Rotate(new Vector3(0f,0f,-0.5f),Space.Self);
			phone.transform.Rotate(new Vector3(0f,0f,-0.5f),Space.Self);
		}
	}
	
	void rotate(){
		rotatePos.transform.position = soapPos;
		rotatePos.transform.rotation = Quaternion.identity;
		phone.transform.rotation = Quaternion.identity;
		rotateDirc = "left";
		StartCoroutine(Rotate());
	}
	
	IEnumerator Rotate(){	
		yield return new WaitForSeconds(1.5f);
		rotateDirc = "noRotate";
		yield return new WaitForSeconds(0.3f);
		rotateDirc = "right";
	}
}
