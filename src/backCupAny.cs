/*
 * Builds a 10×10 quad mesh at runtime on this object and scrolls its material's main texture
 * diagonally each frame.
 */
using UnityEngine;
public class backCupAny : MonoBehaviour
{
	private MeshFilter _meshFilter;
	private MeshRenderer _meshRenderer;
	private Mesh _mesh;
	public Material _materials;
	private Vector2 _texOffset = Vector2.zero;
	private void Start()
	{
		this._meshFilter = base.gameObject.AddComponent<MeshFilter>();
		this._meshRenderer = base.gameObject.AddComponent<MeshRenderer>();
		this._mesh = this._meshFilter.mesh;
		if (this._mesh != null)
		{
			this._mesh.Clear();
		}
		else
		{
			this._mesh = new Mesh();
			this._meshFilter.mesh = this._mesh;
		}
		// Corners at ±5 in the local XY plane, centred on the origin.
		this._mesh.vertices = new Vector3[]
		{
			new Vector3(-5f, 5f, 0f),
			new Vector3(5f, 5f, 0f),
			new Vector3(-5f, -5f, 0f),
			new Vector3(5f, -5f, 0f)
		};
		this._meshRenderer.sharedMaterial = this._materials;
		this._mesh.uv = new Vector2[]
		{
			new Vector2(0f, 1f),
			new Vector2(1f, 1f),
			new Vector2(0f, 0f),
			new Vector2(1f, 0f)
		};
		// Triangles 0-1-2 and 2-1-3 are clockwise when seen from negative z, which is Unity's
		// front face, so the quad faces a camera looking along +z.
		this._mesh.triangles = new int[]
		{
			0,
			1,
			2,
			2,
			1,
			3
		};
		this._mesh.RecalculateNormals();
	}
	private void Update()
	{
		// Offset moves 0.5 per second, with x down and y up. After about 2 s, y passes 1 and both
		// reset to zero. SetTextureOffset changes the shared material, so every renderer using it
		// scrolls too.
		this._texOffset.x = this._texOffset.x - Time.deltaTime / 2f;
		this._texOffset.y = this._texOffset.y + Time.deltaTime / 2f;
		this._materials.SetTextureOffset("_MainTex", this._texOffset);
		if (this._texOffset.y > 1f)
		{
			this._texOffset = Vector2.zero;
		}
	}
}
