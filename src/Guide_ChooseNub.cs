/*
 * Loops two rounds of a number-choice demo. Each round sets the three texts and the tip sprite,
 * then presses a hand and shows a right mark. It hides both after 0.3 s and 0.6 s and pauses 0.5
 * s, so each round takes 1.7 s.
 */
using UnityEngine;
using System.Collections;

public class Guide_ChooseNub : MonoBehaviour {
	
	public GameObject hand1;
	public GameObject hand2;
	public GameObject hand3;
	public GameObject right1;
	public GameObject right2;
	
	public tk2dTextMesh iq1;
	public tk2dTextMesh iq2;
	public tk2dTextMesh iq3;
	
	public  tk2dSprite  tip;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(guide());
	}
	
	private IEnumerator guide()
	{
		while(true)
		{
			iq1.text = "66";
			iq2.text = "88";
			iq3.text =  "128";
			tip.SetSprite(14);
			yield return new WaitForSeconds(0.3f);
			hand3.SetActive(true);
			iTween.ScaleBy(hand3,new Vector3(0.8f,0.8f,1),0.3f);
			yield return new WaitForSeconds(0.3f);
			right2.SetActive(true);
			// ScaleBy is relative, and 0.8 × 1.25 = 1, so each press returns the hand to its
			// starting scale and repeated loops do not drift.
			iTween.ScaleBy(hand3,new Vector3(1.25f,1.25f,1),0.3f);
			yield return new WaitForSeconds(0.3f);
			hand3.SetActive(false);
			yield return new WaitForSeconds(0.3f);
			right2.SetActive(false);
			yield return new WaitForSeconds(0.5f);
			
			iq1.text = "56";
			iq2.text = "96";
			iq3.text =  "76";
			tip.SetSprite(13);
			yield return new WaitForSeconds(0.3f);
			hand1.SetActive(true);
			iTween.ScaleBy(hand1,new Vector3(0.8f,0.8f,1),0.3f);
			yield return new WaitForSeconds(0.3f);
			right1.SetActive(true);
			iTween.ScaleBy(hand1,new Vector3(1.25f,1.25f,1),0.3f);
			yield return new WaitForSeconds(0.3f);
			hand1.SetActive(false);
			yield return new WaitForSeconds(0.3f);
			right1.SetActive(false);
			yield return new WaitForSeconds(0.5f);
		}
	}	
}
