/*
 * Builds a mesh from the assigned sprite's vertices, triangles and UVs and shows it through the
 * MeshFilter, passing the sprite's texture as _MainTex via a property block. With canTile, UVs are
 * scaled by the lossy scale so the texture repeats instead of stretching. All of this happens in
 * OnEnable.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer), typeof(MeshFilter))]
[ExecuteInEditMode]
public class TileScriptTest : MonoBehaviour {

	public int id;
	public bool canTile = true;
	public Sprite sprite;

	protected MeshRenderer spRenderer;
	protected Mesh mesh;
	protected MaterialPropertyBlock block;
	// Use this for initialization
	void OnEnable () {
		spRenderer = GetComponent<MeshRenderer>();
		block = new MaterialPropertyBlock();
		spRenderer.GetPropertyBlock(block);
		setProperties(block);
		spRenderer.SetPropertyBlock(block);

		updateMesh();
	}

	protected void setProperties(MaterialPropertyBlock block)
	{
		// sprite must be assigned before enabling, since it is dereferenced here and in
		// updateMesh.
		block.SetTexture("_MainTex", sprite.texture);

	}

	protected virtual void updateMesh()
	{
		// A new mesh replaces the previous one on each call and is hidden from the scene and from
		// saving.
		if(mesh)
			DestroyImmediate(mesh);
		mesh = new Mesh();
		mesh.hideFlags = HideFlags.HideAndDontSave;

		Vector3[] vertices = System.Array.ConvertAll(sprite.vertices, item => new Vector3(item.x, item.y, 0)); 
		// Sprite triangle indices are 16-bit and are widened to int for mesh.triangles.
		int[] triangles = System.Array.ConvertAll(sprite.triangles, item => (int) item); 
		Vector2[] uv = sprite.uv;


		if(canTile)
		{
			Matrix4x4 scale = Matrix4x4.Scale(this.transform.lossyScale);
			for(int i = 0; i < uv.Length; i++)
			{

			
				// The scale matrix multiplies u and v by the x and y scale; for example, uv (0.5,
				// 1) at scale (3, 2, 1) becomes (1.5, 2).
				uv[i] = scale * new Vector4(uv[i].x, uv[i].y, 1, 1);
			}
		}

		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
		GetComponent<MeshFilter>().mesh = mesh;
	}
}
