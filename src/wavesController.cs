/*
 * Starts the title's movement on the first StartTitleMove call; later calls do nothing.
 */
using UnityEngine;

public class wavesController : MonoBehaviour {

	public Transform title;

	public Transform board;

	private bool isFirst ;

	void Start()
	{
		isFirst = false ;
	}

	void StartTitleMove()
	{
		if( !isFirst ){

			title.GetComponent<titleController>().MoveTitle();

			isFirst = true ;

		}

	}
	
}
