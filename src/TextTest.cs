/*
 * Typewriter text: it writes the string one character every 0.1 s and adds a line break after
 * every twentieth character.
 */
using UnityEngine;
using System.Collections;

public class TextTest : MonoBehaviour 
{
	public tk2dTextMesh text ;
	string str = "Good morning!" ;
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(TextEffect(str)) ;
	}
	IEnumerator TextEffect(string content)
	{
		this.text.text = string.Empty ;
		for (int i = 0; i < content.Length; i ++) 
		{
			text.text += content[i] ;
			yield return new WaitForSeconds(0.1f) ;
			// The break comes after index 20, 40 and so on, so the 13-character default string
			// never wraps.
			if(i > 0 && i % 20 == 0  )
			{
				text.text += "\n" ;
			}
			
		}
	}


}
