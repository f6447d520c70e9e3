/*
 * Each frame, spins the light by rotateSpeed degrees about z. It also ping-pongs the alpha between
 * 0.5 and 1 by fadeSpeed, and the x and y scale between EndScale and 1 by scaleSpeed. Start gives
 * alpha and scale the same random starting value.
 */
using UnityEngine;

public class lightController : MonoBehaviour {
	
	public float rotateSpeed;
	public float fadeSpeed;
	public float scaleSpeed;
	
	private tk2dSprite lightSprite;
	private bool isSubFade;
	private bool isSubScale;
	private Vector3 rotateOffset;	
	private Color colorOffset;
	private Vector3 ScaleOffset;
	public float EndScale;
	
	void Start () {
		lightSprite = GetComponent<tk2dSprite>();
		isSubFade = true;
		isSubScale = true;
		rotateOffset = new Vector3(0f, 0f, rotateSpeed);
		colorOffset = new Color (0f,0f,0f, fadeSpeed);
		ScaleOffset = new Vector3(scaleSpeed, scaleSpeed, 0f);
		// Random.Range with int arguments excludes the upper bound, so this picks 5 to 9, and the
		// result is 0.5 to 0.9.
		float tempScale = Random.Range(5,10) *0.1f;
		lightSprite.color = new Color(1f,1f,1f,tempScale);
		transform.localScale = new Vector3(tempScale,tempScale,1f);
	}
	
	void Update () {
		transform.Rotate(rotateOffset,Space.Self);
		
		// The bound is checked before the step, so the value can overshoot by one step; for
		// example, an alpha of 0.52 with a fadeSpeed of 0.05 drops to 0.47 before it starts
		// rising.
		if(lightSprite.color.a <= 0.5){
			isSubFade = false;
		}
		if(lightSprite.color.a >= 1){
			isSubFade = true;
		}
		if(isSubFade){
			lightSprite.color -= colorOffset;	
		} else{ 
			lightSprite.color += colorOffset;	
		}
		
		if(transform.localScale.x <= EndScale){
			isSubScale = false;
		}
		if(transform.localScale.x >= 1){
			isSubScale = true;
		}
		if(isSubScale){
			transform.localScale -= ScaleOffset;	
		} else{ 
			transform.localScale += ScaleOffset;	
		}
			
	}
}
