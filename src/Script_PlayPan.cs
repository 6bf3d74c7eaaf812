using UnityEngine;

/// <summary>
/// One pan (lane) of the play board: a quad under the lane that lights up while its front fruit is
/// picked and pulses while a combo chain runs. ComboPlus and the UIs find the pans by name with
/// GameObject.Find, so the object must stay active: only the renderer is switched.
/// </summary>
public class Script_PlayPan : MonoBehaviour
{
	private Renderer _renderer;
	private Material _materials;

	private bool bSelected = false;
	private bool bComboTime = false;
	private float fComboTime = 0f;
	private int nRow = 0;

	void Awake()
	{
		_renderer = GetComponent<Renderer>();

		// A pan placed without its own renderer builds the same 10x10 quad as the fruit tiles.
		if (_renderer == null)
		{
			MeshFilter meshFilter = gameObject.AddComponent<MeshFilter>();
			_renderer = gameObject.AddComponent<MeshRenderer>();
			_materials = new Material(Shader.Find("Unlit/Transparent"));
			_renderer.material = _materials;

			Mesh mesh = meshFilter.mesh;
			mesh.Clear();
			mesh.vertices = new Vector3[] {
				new Vector3(-5, 5, 0),
				new Vector3(5, 5, 0),
				new Vector3(-5, -5, 0),
				new Vector3(5, -5, 0)
			};
			mesh.uv = new Vector2[] {
				new Vector2(0, 1),
				new Vector2(1, 1),
				new Vector2(0, 0),
				new Vector2(1, 0)
			};
			mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
			mesh.RecalculateNormals();
		}
		
		_renderer.enabled = false;
	}
	
	void Destroy()
	{
		Resources.UnloadUnusedAssets();
	}
	
	void Update()
	{
		if (!bComboTime) return;
		
		// While a chain runs the pan glows, its alpha swinging between 0.4 and 1 about twice a
		// second; a selection keeps it fully lit.
		fComboTime += 4f * Time.deltaTime;
		if (fComboTime > 2f) fComboTime -= 2f;
		
		float alpha = 1f;
		if (!bSelected)
		{
			alpha = (fComboTime < 1f) ? 0.4f + 0.6f * fComboTime : 0.4f + 0.6f * (2f - fComboTime);
		}
		_renderer.material.color = new Color(1, 1, 1, alpha);
	}
	
	/// <summary>
	/// Lights the pan for the lane whose front fruit is picked; row is the lane number (1-based).
	/// </summary>
	public void RenderOnSelectedRow(int row)
	{
		nRow = row;
		bSelected = true;
		_renderer.material.color = new Color(1, 1, 1, 1);
		_renderer.enabled = true;
	}
	
	public void RenderOff()
	{
		bSelected = false;
		_renderer.enabled = bComboTime;
	}
	
	public void StartComboTime()
	{
		if (bComboTime) return;
		
		bComboTime = true;
		fComboTime = 0f;
		_renderer.enabled = true;
	}
	
	/// <summary>
	/// Also called at Go before any chain, so it must be harmless when no chain runs.
	/// </summary>
	public void StopComboTime()
	{
		bComboTime = false;
		fComboTime = 0f;
		_renderer.material.color = new Color(1, 1, 1, 1);
		_renderer.enabled = bSelected;
	}
}
