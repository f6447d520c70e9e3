/*
 * Loops a two-step picture demo. allpic turns by -45° and pic8 cycles through three sprites before
 * the hand flashes with rightpic. allpic turns again and pic7 cycles through four sprites before
 * the hand flashes with falsepic. Both pictures are then restored to sprite 7 and allpic turns
 * back 90°. Every delay is a multiple of time.
 */
using UnityEngine;
using System.Collections;

public class Guide_CHoosePic : MonoBehaviour 
{
	public GameObject allpic;
	public GameObject pic8;
	public GameObject pic7;
	public GameObject rightpic;
	public GameObject falsepic;
	public GameObject hand;
	
	/// <summary>
	/// The waits add up to 28 steps, so one loop lasts 5.6 s at 0.2 s per step, and changing this
	/// value rescales the whole sequence.
	/// </summary>
	private float time = 0.2f;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(guide());
	}
	
	private IEnumerator guide()
	{
		while(true)
		{
			yield return new WaitForSeconds(3*time);
			iTween.RotateAdd(allpic,new Vector3(0,0,-45),0.3f);
			yield return new WaitForSeconds(3*time);
			pic8.GetComponent<tk2dSprite>().SetSprite("a4");
			yield return new WaitForSeconds(2*time);
			pic8.GetComponent<tk2dSprite>().SetSprite("a5");
			yield return new WaitForSeconds(2*time);
			pic8.GetComponent<tk2dSprite>().SetSprite("a3");
			yield return new WaitForSeconds(1*time);
			hand.SetActive(true);
			rightpic.SetActive(true);
			yield return new WaitForSeconds(1*time);
			hand.SetActive(false);
			yield return new WaitForSeconds(1*time);
			rightpic.SetActive(false);
			yield return new WaitForSeconds(2*time);
			iTween.RotateAdd(allpic,new Vector3(0,0,-45),0.3f);
			yield return new WaitForSeconds(2*time);
			pic7.GetComponent<tk2dSprite>().SetSprite("a4");
			yield return new WaitForSeconds(2*time);
			pic7.GetComponent<tk2dSprite>().SetSprite("a5");
			yield return new WaitForSeconds(2*time);
			pic7.GetComponent<tk2dSprite>().SetSprite("a3");
			yield return new WaitForSeconds(2*time);
			pic7.GetComponent<tk2dSprite>().SetSprite("a6");
			yield return new WaitForSeconds(1*time);
			hand.SetActive(true);
			falsepic.SetActive(true);
			yield return new WaitForSeconds(1*time);
			hand.SetActive(false);
			yield return new WaitForSeconds(1*time);
			falsepic.SetActive(false);
			yield return new WaitForSeconds(2*time);
			pic7.GetComponent<tk2dSprite>().SetSprite(7);
			pic8.GetComponent<tk2dSprite>().SetSprite(7);
			// The +90° turn takes 0.01 s and undoes the two -45° turns, so each loop starts from
			// the original angle.
			iTween.RotateAdd(allpic,new Vector3(0,0,90),0.01f);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
