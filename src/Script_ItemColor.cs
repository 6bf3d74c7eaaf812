/*
 * Builds a hidden textured quad in Start; StartEffectUsingItem shows it and Update slides it down
 * each frame, and once it has fallen far enough it spawns two star effects, plays a sound, hides
 * itself and resets for the next use.
 */
using UnityEngine;

public class Script_ItemColor : MonoBehaviour 
{
	public GameObject _Effectstar;
	private MeshFilter _meshFilter;
	private MeshRenderer _meshRenderer;
	private Mesh _mesh;
	
	public Material PAN1;
	
	private float fPosition = 0.0f;
	
	private bool bStartItemEff = false;
	// Use this for initialization
	void Start () 
	{
		_meshFilter = gameObject.AddComponent<MeshFilter>();
		_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		_mesh = _meshFilter.mesh;
		
		if(_mesh != null)
		{
			_mesh.Clear();
		}
		else
		{
			_mesh = new Mesh();
			_meshFilter.mesh = _mesh;
		}
		
		// A 32 by 10 quad at z = -3, with vertices in the order top-left, top-right, bottom-left,
		// bottom-right, matching the uv and triangle order below.
		_mesh.vertices = new Vector3[] {
			new Vector3(-16 , 5.0f, -3.0f),
			new Vector3(16, 5.0f, -3.0f),
			new Vector3(-16, -5.0f, -3.0f),
			new Vector3(16, -5.0f, -3.0f)
		};
		
		_meshRenderer.material = PAN1;
		
		_mesh.uv = new Vector2[]  {
			//Front3
			new Vector2(0f, 1f),
			new Vector2(1f, 1f),
			new Vector2(0f, 0f),
			new Vector2(1f, 0f)
		};
		
		_mesh.triangles = new int[] {
			//Front3
			0, 1, 2,
			2, 1, 3
		};
		
		_mesh.RecalculateNormals();
		
		
		_meshRenderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(bStartItemEff == true)
		{
			// At 25 units per second the -22 limit is passed after about 0.88 s, when the quad
			// sits near y = -12.
			fPosition -= 25.0f * Time.deltaTime;
			transform.localPosition = new Vector3(0.0f, 10.0f + fPosition, 0.0f);
			
			if(fPosition < -22.0f)
			{
				ExplosionEffect();
				_meshRenderer.enabled = false;
				bStartItemEff = false;
				
				fPosition = 0.0f;
			}
		}
		
	}
	
	/// <summary>
	/// Start must have run first, because the renderer is only created there.
	/// </summary>
	public void StartEffectUsingItem()
	{
		// alpha on
		_meshRenderer.enabled = true;
		transform.localPosition = new Vector3(0.0f, 5.0f, 0.0f);
		bStartItemEff = true;
	}
	
	private void ExplosionEffect()
	{
		Vector3 starPos_01 = new Vector3(-3.0f, 3f, -2.5f);
		Vector3 starPos_02 = new Vector3(2.0f, -1f, -2.5f);
		// The first star goes to (2, -1) and the second, scaled by 1.5, to (-3, 3); the prefab
		// must carry a Script_FruitComEff.
		GameObject eff_Star_01 = (GameObject)Instantiate(_Effectstar, starPos_02, _Effectstar.transform.rotation);
		GameObject eff_Star_02 = (GameObject)Instantiate(_Effectstar, starPos_01, _Effectstar.transform.rotation);
		eff_Star_02.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		
		eff_Star_01.GetComponent<Script_FruitComEff>().bRun = true;
		eff_Star_02.GetComponent<Script_FruitComEff>().bRun = true;
		
		Script_SoundManager.Instance.Effect_CompFruits();
	}
}
