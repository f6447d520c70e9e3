using UnityEngine;

public class windMillController : MonoBehaviour {

	private Transform windMill ;

	public	float rotateSpeed = 0.5f ;

	private Vector3 rotateOffset ;

	// Use this for initialization
	void Start () {

		windMill = transform ;

		// Degrees added about the local Z axis each frame, so speed follows frame rate; 0.5 at 60
		// fps is 30 degrees a second.
		rotateOffset = new Vector3( 0f , 0f , rotateSpeed ) ;
	}
	
	// Update is called once per frame
	void Update () {


		windMill.Rotate( rotateOffset , Space.Self ) ;
	
	}
}
