/*
 * Feeds the sprite renderer's material RepeatX and RepeatY values through a MaterialPropertyBlock.
 * Each value is the local scale on that axis, or 1 where the axis may not tile. This runs once in
 * Awake and, in the editor outside play mode, every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TileScript : MonoBehaviour {
	SpriteRenderer spRenderer;
	public bool canTileX;
	public bool canTileY;
	MaterialPropertyBlock block;

	void Awake () {
		spRenderer = GetComponent<SpriteRenderer>();
		block = new MaterialPropertyBlock();
		spRenderer.GetPropertyBlock(block);
		setProperties(block);
		spRenderer.SetPropertyBlock(block);
	}

	void Update () 
	{
		if(!Application.isPlaying)
		{
			if(block == null)
				block = new MaterialPropertyBlock();
			spRenderer.GetPropertyBlock(block);
			setProperties(block);
			spRenderer.SetPropertyBlock(block);
		}
	}

	/// <summary>
	/// For example, local scale (3, 2) with only canTileX set gives RepeatX 3 and RepeatY 1.
	/// </summary>
	void setProperties(MaterialPropertyBlock block)
	{
		if(canTileX)
			block.SetFloat("RepeatX", transform.localScale.x); 
		else
			block.SetFloat("RepeatX", 1); 
		if(canTileY)
			block.SetFloat("RepeatY", transform.localScale.y); 
		else
			block.SetFloat("RepeatY", 1); 
	}
}
