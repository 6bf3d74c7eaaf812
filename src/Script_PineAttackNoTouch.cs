using UnityEngine;

/// <summary>
/// "Don't touch" warning that shows for half a second and then hides itself.
/// </summary>
public class Script_PineAttackNoTouch : MonoBehaviour {

	//		†—°ð ëﬁºØ-¡∂§–§— Ë§èÀ MeshFilterø° †—Ω…÷È ¿ÃŒ◊ MeshRendererŒ‹ ∏Ω“ 
	private MeshFilter _meshFilter = default(MeshFilter);
	private MeshRenderer _meshRenderer = default(MeshRenderer);
	private Mesh _mesh = default(Mesh);
	
	//–µ ¡∂§–§—Ë§èÀ ¿œ…≈ ¡∂§–§—Π–ËÎ –ﬁåÕ¡¯ Ë§èÀ MaterialŒ‹ ∏Ω“êÒ ¬°§— ¿÷§∫∑–øÕ §µŸ
	private Material _materials = default(Material);
	private Texture _MainTexture = default(Texture);
	
	//		ÔÛüÒ•™•ſ
	private float fTimeShow = 0.0f;
	
	//		ÔÛüÒÍÏÌéùª◊Á˘—”é˝
	private bool bShow = false;
	
	void Awake()	//		† ã±“§Á .★ ㄒ⁄
	{
	
		//èÎφÕ°ø GameObject±ú ‡§π–ËÎ §π«‹ §Âú⁄
		_meshFilter = gameObject.AddComponent<MeshFilter>();
		_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		
		//¡∂§–§—ÌÏÌﬁ ≈ˆÀˆ≈ˆÀˆ§Õ
		_materials = new Material(Shader.Find("Unlit/Transparent"));
			
		//∫Œ§ÚÃà§ÎΩ√∂◊∑◊§Ú§‹§Í§‚„≥§ÿ§∆„≥§ˆ°ΩΩ
		Vector2 offsets = new Vector2(1.0f, 1.0f);
		// Scale 1 shows the whole texture, with no strip cells.
		_materials.SetTextureScale("_MainTex", offsets);
		
		//¿Ÿÿè MeshÌÏÌﬁ ≠¬§·ÿ¸ ≠¬§ÿ§—§âŸ
		_mesh = _meshFilter.mesh;
		
		//Ìð°ÀÛ⁄ _meshFilter ∑◊ª… _mesh Û⁄ ¿ÃŒ◊◊£§‹
		if (_mesh != null)
		{
			_mesh.Clear();	//§ﬂ§π§Œ≈ˆÀˆ≈ˆÀˆ§Õ  ć┌
		}
		else
		{
			_mesh = new Mesh();	//—°ij ø⁄ß– ßŒŸ Ƚ ∑ÒÎŸÖ“§—Ÿ
			_meshFilter.mesh = _mesh;
		}
		
		//≥—∞ÃŒ» Meterial_meshRendere±ú _meshñ°íÕŸ° 
		_MainTexture = (Texture)Resources.Load("NetComp/Pinenotouch");
		_materials.mainTexture = _MainTexture;
		
		//Vertices ⁄ß±∂âŸ„ˇ ßÕâŸ						//ÀÿÃ˘÷Ë§ÿ§—§âŸ in Unity iPhone  ↑ßÀÿ»§∫ŸÀ
		//		œ˙§‚„π§‘§“§«§π§⁄-_-;		
		_mesh.vertices = new Vector3[] 
		{ 
			new Vector3(2.0f, 2.0f, -0.02f), 
			new Vector3(5.5f, 2f, -0.02f), 
			new Vector3(2f, -3f, -0.02f), 
			new Vector3(5.5f, -3f, -0.02f) 
		};
		
		//Material ¿Ÿÿè shaderŒ‹ Gameobject±ú §—§ÿ¡ÿ SetTexture °·ëﬁ≈â§·٧—§·Ùß— ªÁ†öƒ√ ¿÷§∫Ÿ
		_meshRenderer.sharedMaterial = _materials;
		
		//Texture ìÙºú¬Ë¬£§∫Ÿ ⁄ß± UV⁄ß±◊ÿªÏ in ¬ˆâŸ„˛„” ¿ÃŒ◊ in ÃÓ¢—πÀÿ»§∫ŸÀ .☆
		_mesh.uv = new Vector2[] 
		{ 
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(0, 0), 
			new Vector2(1, 0)
		};
		
		//Triangles ¥Ÿ°‘§·§¡‡§ŸŒ‹ ⁄ß± in √¡√¢ßÀÿ»§∫ŸÀ .☆
		_mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
		
		//¬˙¬È „” ﬁ°∂≈Û ′ﬁßπ«» §π«‹ e°§·˛ ⁄ß±Œ‹ §—§ÿ¡‹ §ÿπˆ¡Ëª— ﬂ “ÚŸ .☆
		_mesh.RecalculateNormals();

		//ÏÏÔÚêﬂΩÚ OFF π–
		_meshRenderer.enabled = false;
		
		//scriptŒœ OFF π–
		enabled = false;
		
	}//END_AWAKE(void)
	
	/// <summary>
	/// Named Destroy, not OnDestroy, so Unity never calls it by itself.
	/// </summary>
	void Destroy()
	{
		//Do equipment independent clearing in a resource
		Resources.UnloadUnusedAssets();
	}
	
	void Update()
	{
		if(bShow)
		{
			fTimeShow += Time.deltaTime;
			// After 0.5 seconds the renderer and the script both turn off until the next call.
			if(fTimeShow > 0.5f)
			{
				bShow = false;
				_meshRenderer.enabled = false;
				enabled = false;
			}
		}
	}
	
	
	/// <summary>
	/// Calling again while shown restarts the half second from zero.
	/// </summary>
	public void ShowNoTouch()
	{
		bShow = true;
		fTimeShow = 0;
		
		//		ÏÏÔÚêﬂΩÚ ON
		_meshRenderer.enabled = true;
		
		
		//scriptŒœ ON
		enabled = true;
	}
}
