/*
 * Floats the marker upward at 0.5 units per second: 0.6 s at full opacity, then a fade of 2 alpha
 * per second, about 0.5 s, then it destroys itself.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;


public class ExclamationMark : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(perform());
	}
	
	IEnumerator perform()
	{
		float time = 0;
		SpriteRenderer sprRend = GetComponent<SpriteRenderer>();

		while(time < 0.6f)
		{
			time += Time.deltaTime;
			transform.Translate(new Vector3(0, Time.deltaTime * 0.5f, 0));
			yield return null;
		}

		Color c = sprRend.color;
		while(c.a > 0){
			// On the last frame alpha can go below 0, which ends the loop.
			c.a -= Time.deltaTime*2;
			transform.Translate(new Vector3(0, Time.deltaTime * 0.5f, 0));
			sprRend.color = c;
			yield return null;
		}

		Destroy(gameObject);
	}
}
