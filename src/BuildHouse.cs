/*
 * Every 3 seconds, drops a copy of the wood block onto the original and alternates the side it
 * comes from. A clone appears 2.4 units to one side and 2 units up, slides over the block, the
 * finger presses, and the clone drops to 0.4 above the block and is destroyed. isright, set true
 * in Awake, chooses the side and flips on each run, so the first clone comes from the left.
 */
using UnityEngine;
using System.Collections;

public class BuildHouse : MonoBehaviour {

	public GameObject woodblock;
	public GameObject finger;
	
	private bool isright;
	
	// Use this for initialization
	void Awake () {
		isright = true;
	}
	
	void Start () {
		InvokeRepeating("PlayAnimation", 0f,3f);
	}
	
	void PlayAnimation(){
		StartCoroutine("playAnimation");
	}
	
	/// <summary>
	/// The clone is destroyed 1.5 seconds in (0.2+0.5+0.3+0.5), well inside the 3-second repeat, so
	/// at most one clone exists at a time.
	/// </summary>
	IEnumerator playAnimation(){
		if(isright){
			isright = false;
			GameObject temp = Instantiate(woodblock) as GameObject;
			temp.transform.position = woodblock.transform.position + new Vector3(-2.4f, 2f, 0f);
			temp.transform.parent = transform;
			yield return new WaitForSeconds(0.2f);
			iTween.MoveTo(temp, woodblock.transform.position + new Vector3(0f, 2f, 0f), 0.8f);
			yield return new WaitForSeconds(0.5f);
			changefinger();
			yield return new WaitForSeconds(0.3f);
			// The drop starts 0.8 seconds after the slide began and stops 0.4 above the original
			// block rather than on it.
			iTween.MoveTo(temp, woodblock.transform.position + new Vector3(0f, 0.4f, 0f), 0.2f);
			yield return new WaitForSeconds(0.5f);
			Destroy(temp);
		} else if(!isright){
			isright = true;
			GameObject temp = Instantiate(woodblock) as GameObject;
			temp.transform.position = woodblock.transform.position + new Vector3(2.4f, 2f, 0f);
			temp.transform.parent = transform;
			yield return new WaitForSeconds(0.2f);
			iTween.MoveTo(temp, woodblock.transform.position + new Vector3(0f, 2f, 0f), 0.8f);
			yield return new WaitForSeconds(0.5f);
			changefinger();
			yield return new WaitForSeconds(0.3f);
			iTween.MoveTo(temp, woodblock.transform.position + new Vector3(0f, 0.4f, 0f), 0.2f);
			yield return new WaitForSeconds(0.5f);
			Destroy(temp);
		}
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
