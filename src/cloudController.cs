/*
 * Drifts a cloud left by speed each frame. Once its local x reaches FadePos it loses FadeSpeed of
 * alpha per frame. When alpha reaches zero, it jumps back to MaxPos with a random vertical shift
 * of up to ±0.5 and full opacity. With the defaults, the fade takes 20 frames, during which the
 * cloud moves another 0.1 units.
 */
using UnityEngine;

public class cloudController : MonoBehaviour {
	
	public float speed = 0.005f;
	
	public float MinPos = -3.8f;
	public float MaxPos = 3.8f;
	public float FadePos = 1.2f;
	public float FadeSpeed = 0.05f;
	
	private Transform cloud;
	private tk2dSprite cloudSprite;
	private Color colorInit;
	private Color colorOffset;
	private Vector3 DirecterOffset;
	
	void Awake(){
		cloud = transform;
		cloudSprite = GetComponent<tk2dSprite>();
		colorInit = new Color (1f,1f,1f,1f);
		colorOffset = new Color (0f,0f,0f,FadeSpeed);
		// speed and FadeSpeed are read only here in Awake, so changing them later has no effect on
		// the motion.
		DirecterOffset = new Vector3(speed*(-1), 0f, 0f);
	}
	

	void Update () {
		if(cloudSprite.color.a <= 0){
			cloud.localPosition = new Vector3 (MaxPos,cloud.localPosition.y + Random.Range(-0.5f,0.5f),cloud.localPosition.z);
			cloudSprite.color = colorInit;
		}
		if(cloud.localPosition.x <= FadePos){
			cloudSprite.color -= colorOffset;
		}		
	
		// Translate with no space argument moves in local space, so the drift direction follows
		// the cloud's rotation.
		cloud.Translate(DirecterOffset);
	}
}
