/*
 * Animates the menu title when MoveTitle is called. The title drops to y −0.24 over 0.6 seconds
 * while scaling up from 0.6, and the hit sound plays 0.15 seconds in. When the drop finishes,
 * CombieBorad swaps the sprite, stops the waves, parents the title to the board, hides the board's
 * renderer, and punches and tilts the board. SwayBoard restarts the waves when the punch ends.
 */
using UnityEngine;
using System.Collections;

public class titleController : MonoBehaviour {
	public Transform board;
	public Transform waves;
	private Animation wavesAnimation;
	private tk2dSprite TitleSprite;
	
	public AudioClip HitSound;
	
	public Vector3 punchPos = Vector3.zero;
	public float punchTime = 1.5f;

	
	void Awake(){
		// These zero-time tweens target the current position and scale, so the title stays where
		// it is.
		iTween.MoveTo(gameObject, transform.position, 0);
		iTween.ScaleTo(gameObject, new Vector3(1f,1f,1f),0);
	}
	void Start () {
		wavesAnimation = waves.GetComponent<Animation>();
		TitleSprite = GetComponent<tk2dSprite>();
	}	
	
	IEnumerator PlayHitSound(){
		yield return new WaitForSeconds(0.15f);
		SoundManager.instance.PlayAudioClip(HitSound);
	}
	
	public void MoveTitle(){
		StartCoroutine(PlayHitSound());
		iTween.MoveTo(gameObject, 
			iTween.Hash("y", -0.24f,
						"time",0.6f,
						"looptype",iTween.LoopType.none,
						"easetype",iTween.EaseType.easeInQuad,
						"oncompletetarget",gameObject,
						"oncomplete","CombieBorad"));
		iTween.ScaleFrom(gameObject,
			iTween.Hash("scale", new Vector3(0.6f, 0.6f, 1f),
			            "time", 0.5f,
			            "looptype",iTween.LoopType.none));
	}
	
	/// <summary>
	/// iTween calls this by name when the drop finishes, so renaming it breaks the chain.
	/// </summary>
	void CombieBorad(){
		TitleSprite.SetSprite("menu_title2");
		wavesAnimation.Stop();
		transform.parent = board;
		// After reparenting, the title is nudged 0.01 along negative z so it is separated from the
		// board in depth.
		transform.position -= new Vector3(0f , 0f, 0.01f);
		board.renderer.enabled = false;
		// With the default punchPos of zero the board does not move, but SwayBoard still runs
		// after punchTime.
		iTween.PunchPosition(board.gameObject,
			iTween.Hash("amount", punchPos,
					"time", punchTime,
					"oncompletetarget", gameObject,
					"oncomplete", "SwayBoard"));
		// The tilt runs alongside the punch for the same punchTime and leaves the board turned 6
		// degrees about z.
		iTween.RotateTo(board.gameObject,new Vector3(0f,0f,6f),punchTime);
	}
	
	void SwayBoard(){
		wavesAnimation.Play();
	}
}
