/*
 * Each round spawns six numbered octopus pieces and puts exactly two on each of three lines.
 * linenub records each piece's line, so guide can replay a hand tapping the pieces in number
 * order. While guide runs, initguid waits 4.5 s, then lifts the lines back up and spawns the next
 * round. touch1 to touch3 each destroy the lowest piece of one line and slide that line down.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class Guide_Barbecue : MonoBehaviour {

	public GameObject octopus;
	public GameObject line1;
	public GameObject line2;
	public GameObject line3;
	public GameObject hand1;
	
	private int line1nub;
	private int line2nub;
	private int line3nub;
	
	private int chooseline;
	
	/// <summary>
	/// Index i holds the line (1 to 3) of the piece labelled i+1; initguid writes it in spawn order
	/// and guide reads it in the same order.
	/// </summary>
	private int[] linenub = new int[6];
	
	private int choosecolor; 
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(initguid());
	}
	
	private IEnumerator initguid()
	{
		while(true)
		{
			// Only the per-line counts are reset here; the previous round's pieces have already
			// been destroyed by the touch coroutines.
			line1nub = 0;
			line2nub = 0;
			line3nub = 0;
			for(int i = 0; i < 6; i++)
			{
				GameObject p = Instantiate(octopus) as GameObject;
				p.transform.localScale = transform.localScale;
				// The text child shows i+1, so the pieces are labelled 1 to 6 in spawn order.
				p.transform.GetChild(0).transform.GetComponent<tk2dTextMesh>().text = (i+1).ToString();
				// Both draws give 1, 2 or 3.
				chooseline = UnityEngine.Random.Range(1,4);
				choosecolor = UnityEngine.Random.Range(1,4);
				switch(choosecolor)
				{
					case 1: 
						p.GetComponent<tk2dSprite>().SetSprite(5);
						break;
					case 2: 
						p.GetComponent<tk2dSprite>().SetSprite(7);
						break;
					case 3: 
						p.GetComponent<tk2dSprite>().SetSprite(9);
						break;
				}
				// Placement tries the chosen line, then the next one in the cycle 1, 2, 3, 1, then
				// the last. The unchecked fallback is reached only when the other two lines
				// already hold four pieces, so the third holds at most one and every line ends
				// with exactly two.
				if(chooseline == 1)
				{
					if(line1nub<2)
					{
						p.transform.parent = line1.transform;
						// Pieces stack upward from y = -2.5: the first on a line sits at -2.5 and
						// the second at -1.2.
						p.transform.localPosition = new Vector3(0,-2.5f+line1nub*1.3f,0); 
						line1nub+=1;
						linenub[i] = 1;
					}
					else if(line2nub<2)
					{
						p.transform.parent = line2.transform;
						p.transform.localPosition = new Vector3(0,-2.5f+line2nub*1.3f,0); 
						line2nub+=1;
						linenub[i] = 2;
					}
					else
					{
						p.transform.parent = line3.transform;
						p.transform.localPosition = new Vector3(0,-2.5f+line3nub*1.3f,0); 
						line3nub+=1;
						linenub[i] = 3;
					}
				}
				if(chooseline == 2)
				{
					if(line2nub<2)
					{
						p.transform.parent = line2.transform;
						p.transform.localPosition = new Vector3(0,-2.5f+line2nub*1.3f,0); 
						line2nub+=1;
						linenub[i] = 2;
					}
					else if(line3nub<2)
					{
						p.transform.parent = line3.transform;
						p.transform.localPosition = new Vector3(0,-2.5f+line3nub*1.3f,0); 
						line3nub+=1;
						linenub[i] = 3;
					}
					else
					{
						p.transform.parent = line1.transform;
						p.transform.localPosition = new Vector3(0,-2.5f+line1nub*1.3f,0); 
						line1nub+=1;
						linenub[i] = 1;
					}
				}
				if(chooseline == 3)
				{
					if(line3nub<2)
					{
						p.transform.parent = line3.transform;
						p.transform.localPosition = new Vector3(0,-2.5f+line3nub*1.3f,0); 
						line3nub+=1;
						linenub[i] = 3;
					}
					else if(line1nub<2)
					{
						p.transform.parent = line1.transform;
						p.transform.localPosition = new Vector3(0,-2.5f+line1nub*1.3f,0); 
						line1nub+=1;
						linenub[i] = 1;
					}
					else
					{
						p.transform.parent = line2.transform;
						p.transform.localPosition = new Vector3(0,-2.5f+line2nub*1.3f,0); 
						line2nub+=1;
						linenub[i] = 2;
					}
				}
			}
			// guide runs alongside this loop. Its six taps end after about 3.2 s, within the 4.5 s
			// wait.
			StartCoroutine(guide());
			yield return new WaitForSeconds(4.5f);
			// Each line lost two pieces and slid down 0.8 for each one, so moving it up 1.6
			// returns it to its start height.
			line1.transform.Translate(new Vector3(0,1.6f,0));
			line2.transform.Translate(new Vector3(0,1.6f,0));
			line3.transform.Translate(new Vector3(0,1.6f,0));
		}
	}
	
	private IEnumerator guide()
	{
		// The taps fall at 0.5, 1.0 through 3.0 s after guide starts, in label order.
		for(int i=0;i<6;i++)
		{
			yield return new WaitForSeconds(0.5f);
		switch(linenub[i])
		{
			case 1:
				StartCoroutine(touch1(i));
				break;
			case 2: 
				StartCoroutine(touch2(i));
				break;
			case 3:
				StartCoroutine(touch3(i));
				break;
		}
		}
	}
	
	private IEnumerator touch1(int i)
	{
		iTween.MoveTo(hand1,new Vector3(line1.transform.position.x,hand1.transform.position.y,hand1.transform.position.z),0.1f);
		yield return new WaitForSeconds(0.1f);
		iTween.ScaleTo(hand1,new Vector3(0.8f,0.8f,1),0.1f);
		Destroy(line1.transform.GetChild(0).gameObject);
		iTween.MoveAdd(line1,new Vector3(0,-0.8f,0),0.2f);
		yield return new WaitForSeconds(0.1f);
		iTween.ScaleTo(hand1,new Vector3(1f,1f,1),0.1f);
	}
	
	private IEnumerator touch2(int i)
	{
		iTween.MoveTo(hand1,new Vector3(0,hand1.transform.position.y,hand1.transform.position.z),0.1f);
		yield return new WaitForSeconds(0.1f);
		iTween.ScaleTo(hand1,new Vector3(0.8f,0.8f,1),0.1f);
		Destroy(line2.transform.GetChild(0).gameObject);
		iTween.MoveAdd(line2,new Vector3(0,-0.8f,0),0.2f);
		yield return new WaitForSeconds(0.1f);
		iTween.ScaleTo(hand1,new Vector3(1f,1f,1),0.1f);
	}
	
	private IEnumerator touch3(int i)
	{
		iTween.MoveTo(hand1,new Vector3(line3.transform.position.x,hand1.transform.position.y,hand1.transform.position.z),0.1f);
		yield return new WaitForSeconds(0.1f);
		iTween.ScaleTo(hand1,new Vector3(0.8f,0.8f,1),0.1f);
		Destroy(line3.transform.GetChild(0).gameObject);
		iTween.MoveAdd(line3,new Vector3(0,-0.8f,0),0.2f);
		yield return new WaitForSeconds(0.1f);
		iTween.ScaleTo(hand1,new Vector3(1f,1f,1),0.1f);
	}
	
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
