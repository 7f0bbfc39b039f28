/*
 * Treats the sprite as a horizontal strip of amountFrames equal frames and shows one frame at a
 * time. updateMesh narrows the mesh to one frame's width and shifts the UVs onto the current
 * frame's slice. In play mode, a coroutine advances currentFrame every updateInterval seconds,
 * wrapping to zero, and rebuilds the mesh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
[ExecuteInEditMode]
public class TileScriptTestAnimated : TileScriptTest 
{

	public float updateInterval;
	public int amountFrames;
	public int currentFrame;
	
	// Use this for initialization
	void Start () 
	{
		if(Application.isPlaying)
			StartCoroutine(updateAnim());
	}

	IEnumerator updateAnim()
	{

		while(true)
		{
			yield return new WaitForSeconds(updateInterval);
			// amountFrames must be above zero, since the modulo throws on zero; with 4 frames the
			// sequence is 1, 2, 3, 0.
			currentFrame = (++currentFrame) % amountFrames;

			updateMesh();
		}

	}

	protected override void updateMesh()
	{
		if(mesh)
			DestroyImmediate(mesh);
		mesh = new Mesh();
		mesh.hideFlags = HideFlags.HideAndDontSave;

		float currentScale = 1.0f / amountFrames / transform.lossyScale.x;
		Vector3[] vertices = System.Array.ConvertAll(sprite.vertices, item => new Vector3(item.x / amountFrames, item.y, 0)); 
		int[] triangles = System.Array.ConvertAll(sprite.triangles, item => (int) item); 
		Vector2[] uv = sprite.uv;
		
		
		if(canTile)
		{
			Matrix4x4 scale = Matrix4x4.Scale(this.transform.lossyScale);
			for(int i = 0; i < uv.Length; i++)
			{
				// The offset is divided by the x scale before the scale matrix multiplies it back,
				// so the shift stays one frame wide. For example, with 4 frames, frame 1 and x
				// scale 2, u 0 maps to 0.25 and u 1 to 0.75.
				uv[i] = scale * new Vector4(uv[i].x / amountFrames + currentFrame * currentScale , uv[i].y, 1, 1);
			}
		}
		else
		{
			for(int i = 0; i < uv.Length; i++)
			{
				// For example, 4 frames at frame 2 map u from 0..1 to 0.5..0.75.
				uv[i] = new Vector2((uv[i].x + currentFrame) / amountFrames, uv[i].y);
			}
		}
		
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
		GetComponent<MeshFilter>().mesh = mesh;
	}
}
