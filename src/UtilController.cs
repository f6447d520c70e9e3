/*
 * An empty class that has only a public parameterless constructor and no state.
 */
using UnityEngine;

public class UtilController  {

	public UtilController()	{}
	
}
