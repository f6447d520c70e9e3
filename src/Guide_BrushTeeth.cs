/*
 * Loops a scripted brushing demo. In each of three segments a worm appears above a booth and the
 * hand taps buttons while the brush steps to that booth. The hand then taps the start button, the
 * brush animates, the worm hides and Juge shows over the booth for 0.6 s. Move holds the timeline,
 * and HandClick and BrushMove run as separate coroutines beside it, so their delays overlap Move's
 * waits.
 */
using UnityEngine;
using System.Collections;

public class Guide_BrushTeeth : MonoBehaviour {
	
	public GameObject Juge;
	public GameObject Hand;
	public tk2dSpriteAnimator ToothBrush;
	public GameObject Worm;
	public Vector3 WormOffset;
	
	/// <summary>
	/// Move reads BoothPos indexes 0 to 3 and HandClick reads ButtonPos indexes 0 to 2, so the
	/// arrays need at least four and three entries.
	/// </summary>
	public Transform[] BoothPos;
	public Transform[] ButtonPos;
	private Vector3 handOffset;
	private Vector3 BrushPosOffset;

	// Use this for initialization
	void Start () 
	{
		// Both offsets scale with this object's localScale, so the hand and brush keep their place
		// relative to the buttons and booths when the guide is resized.
		handOffset = new Vector3(0.1f*transform.localScale.x,-0.1f*transform.localScale.y,-0.02f);;
		BrushPosOffset = new Vector3(0.4f*transform.localScale.x,1.2f*transform.localScale.y,-0.01f);
		
		
		// This overwrites any value set on the public field before Start.
		WormOffset = new Vector3(0,0.3f,-0.01f);
		
		StartCoroutine(Move());
	}
	
	private IEnumerator Move()
	{
		while(true)
		{
			//左
			
			yield return new WaitForSeconds(0.1f);
			Worm.transform.position = BoothPos[0].position+WormOffset;//出现在左边
			Worm.renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
				
			StartCoroutine(HandClick(2));	//转动右边按钮
			ToothBrush.transform.position = BoothPos[0].position+BrushPosOffset;//出现在设备上 
			yield return new WaitForSeconds(0.4f);
			
			StartCoroutine(HandClick(1));	//开始
			yield return new WaitForSeconds(0.3f);
			
			// BrushMove waits a further 0.1 s, so the brush clip starts 0.1 s before the worm is
			// hidden.
			StartCoroutine(BrushMove());	//开始动画
			yield return new WaitForSeconds(0.2f);
					
			Worm.renderer.enabled = false;
			Juge.transform.position = new Vector3(BoothPos[0].position.x,Juge.transform.position.y,Juge.transform.position.z);
			Juge.renderer.enabled = true;
			yield return new WaitForSeconds(0.6f);
			
			Juge.renderer.enabled = false;
			
			//右
			
			yield return new WaitForSeconds(0.1f);
			Worm.transform.position = BoothPos[3].position+WormOffset;
			Worm.renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			
			// The brush was left at booth 0, and three taps on button 0 step it through booths 1,
			// 2 and 3, one booth per tap, 0.4 s apart.
			StartCoroutine(HandClick(0));	
			ToothBrush.transform.position = BoothPos[1].position+BrushPosOffset;
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HandClick(0));	
			ToothBrush.transform.position = BoothPos[2].position+BrushPosOffset;
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HandClick(0));	
			ToothBrush.transform.position = BoothPos[3].position+BrushPosOffset;
			yield return new WaitForSeconds(0.4f);
			
			StartCoroutine(HandClick(1));	
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(BrushMove());	
			yield return new WaitForSeconds(0.2f);
			
			
			Worm.renderer.enabled = false;
			Juge.transform.position = new Vector3(BoothPos[3].position.x,Juge.transform.position.y,Juge.transform.position.z);
			Juge.renderer.enabled = true;
			yield return new WaitForSeconds(0.6f);
			
			Juge.renderer.enabled = false;
			
			//左
			
			yield return new WaitForSeconds(0.1f);
			Worm.transform.position = BoothPos[1].position+WormOffset;
			Worm.renderer.enabled = true;
			yield return new WaitForSeconds(0.3f);
			
			// The brush starts this segment at booth 3, and two taps on button 2 step it back down
			// to booth 1.
			StartCoroutine(HandClick(2));	
			ToothBrush.transform.position = BoothPos[2].position+BrushPosOffset;
			yield return new WaitForSeconds(0.4f);
			StartCoroutine(HandClick(2));	
			ToothBrush.transform.position = BoothPos[1].position+BrushPosOffset;
			yield return new WaitForSeconds(0.4f);
			
			StartCoroutine(HandClick(1));	
			yield return new WaitForSeconds(0.3f);
			StartCoroutine(BrushMove());	
			yield return new WaitForSeconds(0.2f);
					
			Worm.renderer.enabled = false;
			Juge.transform.position = new Vector3(BoothPos[1].position.x,Juge.transform.position.y,Juge.transform.position.z);
			Juge.renderer.enabled = true;
			yield return new WaitForSeconds(0.6f);
			
			Juge.renderer.enabled = false;
			
			
				
		}
	}
	

	
	private IEnumerator HandClick(int PosNum)
	{
		
		// Each click moves the hand to the button plus handOffset. It starts a 0.3 s shrink, then
		// a grow from 0.15 s, and hides the hand 0.65 s after the start, which overlaps the next
		// click when clicks are 0.4 s apart.
		Hand.transform.position = ButtonPos[PosNum].position+handOffset;
		Hand.renderer.enabled = true;
		
		iTween.ScaleTo(Hand,new Vector3(0.8f,0.8f,1),0.3f);
		
		yield return new WaitForSeconds(0.15f);
		iTween.ScaleTo(Hand,new Vector3(1,1,1),0.3f);
		
		yield return new WaitForSeconds(0.5f);
		Hand.renderer.enabled = false;
	}
	
	private IEnumerator BrushMove()
	{
		yield return new WaitForSeconds(0.1f);
		ToothBrush.Play("paiwenzi");
	}	
	
}
