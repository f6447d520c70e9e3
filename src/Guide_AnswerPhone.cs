/*
 * Loops a demonstration animation: the phone and handle shake, then a hand appears, presses and
 * withdraws while the phone switches sprite, and the cycle repeats indefinitely.
 */
using UnityEngine;
using System.Collections;

public class Guide_AnswerPhone : MonoBehaviour {

	public GameObject hand;

	public GameObject handle;

	public GameObject phone;

	/// <summary>
	/// Euler angles for the shake: offset1 and offset2 tilt the handle to z = -10 and 6, and
	/// offset3 and offset4 tilt the phone to 8 and -8.
	/// </summary>
	private Vector3 offset1;
	
	private Vector3 offset2;
	
	private Vector3 offset3;
	
	private Vector3 offset4;

	private Vector3 handlePos;

	// Use this for initialization
	void Start () {
	
		offset1 = new Vector3( 0,0,-10f );
		
		offset2 = new Vector3( 0,0,6f );
		
		offset3 = new Vector3( 0,0,8f );
		
		offset4 = new Vector3( 0,0,-8f );

		handlePos = handle.transform.position;

		StartCoroutine( PhoneShake() ) ; 
	}

	IEnumerator PhoneShake()
	{
		tk2dSprite jiSprite = phone.GetComponent<tk2dSprite>() ;

		while( true ){

			handle.transform.position = handlePos;
			
			iTween.RotateTo( handle,new Vector3( 0,0,2f  ) , 0.08f );
			
			jiSprite.SetSprite( "ji_2" ) ;
			
			// Fifteen cycles of two 0.04 s waits give about 1.2 s of shaking; with the later
			// waits, one loop lasts about 2.9 s.
			for( int i = 0 ; i < 15 ; i ++ ){
				
				yield return new WaitForSeconds( 0.04f ) ;
				iTween.RotateTo( handle,offset1 , 0.08f );
				iTween.RotateTo( phone,offset3 , 0.08f );
				yield return new WaitForSeconds( 0.04f ) ;
				iTween.RotateTo( handle,offset2 , 0.08f );
				iTween.RotateTo( phone,offset4 , 0.08f );
			}
			
			hand.renderer.enabled = true;

			iTween.ScaleTo( hand , new Vector3( 0.8f , 0.8f , 1f ) , 0.2f ) ;

			yield return new WaitForSeconds( 0.2f ) ;

			handle.renderer.enabled = true;

			iTween.RotateTo( phone,Vector3.zero , 0.08f );
			
			yield return new WaitForSeconds( 0.3f ) ;
			
			jiSprite.SetSprite( "ji_3" ) ;

			iTween.ScaleTo( hand , new Vector3( 1f , 1f , 1f ) , 0.2f ) ;

			yield return new WaitForSeconds( 0.4f ) ;
			
			hand.renderer.enabled = false;
			
			yield return new WaitForSeconds( 0.8f ) ;
			
			handle.renderer.enabled = false;
		}
	}
}
