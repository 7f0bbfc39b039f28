using UnityEngine;

public class UnparentOnStart : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
	{
		// Detaches from the parent at start so it no longer follows the parent's movement.
		transform.SetParent(null);
	}

}
