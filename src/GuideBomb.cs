/*
 * Runs a looping hint over three child bombs. InvokeRepeating calls guide, which flags one bomb at
 * random, and Update passes each bomb to explodecontrol. For half a second the flagged bomb shakes
 * and its red overlay fills, then the matching hand is shown and every flag is cleared. init then
 * resets all bombs and hides the hands 0.3 s later. The time and shakerate counters are shared by
 * all three bombs rather than kept per bomb.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class GuideBomb : MonoBehaviour {

	/// <summary>
	/// Start fills these from the hierarchy: bomb1 to bomb3 are children 0 to 2 of this object, and
	/// each redbomb is child 0 of its bomb.
	/// </summary>
	private GameObject bomb1;
	private GameObject redbomb1;
	public GameObject hand1;
	
	private GameObject bomb2;
	private GameObject redbomb2;
	public GameObject hand2;
	
	private GameObject bomb3;
	private GameObject redbomb3;
	public GameObject hand3;
	
	private int shakerate;
	private float time;
	
	/// <summary>
	/// Holds 1 to 3 from the latest guide call, and explodecontrol reads it again to pick which
	/// hand to show.
	/// </summary>
	private int choosebomb;
	
	private bool willexplode1;
	private bool willexplode2;
	private bool willexplode3;
	// Use this for initialization
	void Start () 
	{
		bomb1 = transform.GetChild(0).gameObject;
		bomb2 = transform.GetChild(1).gameObject;
		bomb3 = transform.GetChild(2).gameObject;
		redbomb1 = bomb1.transform.GetChild(0).gameObject;
		redbomb2 = bomb2.transform.GetChild(0).gameObject;
		redbomb3 = bomb3.transform.GetChild(0).gameObject;
		// The first pick comes at 0.5 s and the next every 2 s, so the 0.5 s fill and the 0.3 s
		// reset finish before the next pick.
		InvokeRepeating("guide",0.5f,2f);
	}
	
	private void guide()
	{
		// The integer upper bound is exclusive, so this yields 1, 2 or 3.
		choosebomb = UnityEngine.Random.Range(1,4);
		switch(choosebomb)
		{
			case 1:
				willexplode1 = true; 
				break;
			case 2:
				willexplode2 = true; 
				break;
			case 3:
				willexplode3 = true; 
				break;
		}
	}
	
	void Update () 
	{
		explodecontrol(willexplode1,bomb1,redbomb1);
		explodecontrol(willexplode2,bomb2,redbomb2);
		explodecontrol(willexplode3,bomb3,redbomb3);
	}
	
	private void explodecontrol(bool willexplode,GameObject bomb,GameObject redbomb)
	{
		if(willexplode)
		{
			if(time<0.5f)
			{
				shakescale(bomb);
				// The clip rect's y rises from -1 toward -0.5 as time grows, so the visible red
				// part grows from nothing to half the sprite; at time 0.25 the rect is (0, -0.75,
				// 1, 1).
				redbomb.GetComponent<tk2dClippedSprite>().ClipRect= new Rect(0,-1+time,1,1);
				time+=Time.deltaTime;
			}
			else
			{
				switch(choosebomb)
				{
					case 1:
						hand1.SetActive(true); 
						break;
					case 2:
						hand2.SetActive(true); 
						break;
					case 3:
						hand3.SetActive(true); 
						break;
				}
				// All three flags and both counters are cleared together, so the next pick starts
				// its shake and fill from zero.
				willexplode1 = false;
				willexplode2 = false;
				willexplode3 = false;
				time = 0;
				shakerate = 0;
				
				StartCoroutine(init());
			}
		}
	}
	
	private IEnumerator init()
	{
		yield return new WaitForSeconds(0.3f);
		// Each bomb is set to sprite index 1, its overlay is clipped back to y = -1 and its scale
		// is restored.
		bomb1.GetComponent<tk2dSprite>().SetSprite(1);
		redbomb1.GetComponent<tk2dClippedSprite>().ClipRect= new Rect(0,-1,1,1);
		bomb1.transform.localScale = new Vector3(1,1,1);
		bomb2.GetComponent<tk2dSprite>().SetSprite(1);
		redbomb2.GetComponent<tk2dClippedSprite>().ClipRect= new Rect(0,-1,1,1);
		bomb2.transform.localScale = new Vector3(1,1,1);
		bomb3.GetComponent<tk2dSprite>().SetSprite(1);
		redbomb3.GetComponent<tk2dClippedSprite>().ClipRect= new Rect(0,-1,1,1);
		bomb3.transform.localScale = new Vector3(1,1,1);
		
		hand1.SetActive(false);
		hand2.SetActive(false);
		hand3.SetActive(false);
	}
	
	private void shakescale(GameObject bomb)
	{
		// The counter advances once per call, that is once per frame: call 10 stretches x to 1.1
		// and call 20 restores it and restarts. The shake speed therefore depends on frame rate.
		if(shakerate == 10)
		{
			bomb.transform.localScale = new Vector3(1.1f,1,1);
		}
		shakerate++;
		if(shakerate == 20)
		{
			bomb.transform.localScale = new Vector3(1,1,1);
			shakerate = 0;
		}
	}
}
