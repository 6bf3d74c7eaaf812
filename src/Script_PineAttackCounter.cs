using UnityEngine;

/// <summary>
/// One digit of the countdown; digitPos picks the left, middle or right slot and must be set before
/// Awake runs.
/// </summary>
public class Script_PineAttackCounter : MonoBehaviour {

	//		†—°ð ëﬁºØ-¡∂§–§— Ë§èÀ MeshFilterø° †—Ω…÷È ¿ÃŒ◊ MeshRendererŒ‹ ∏Ω“ 
	private MeshFilter _meshFilter = default(MeshFilter);
	private MeshRenderer _meshRenderer = default(MeshRenderer);
	private Mesh _mesh = default(Mesh);
	
	//–µ ¡∂§–§—Ë§èÀ ¿œ…≈ ¡∂§–§—Π–ËÎ –ﬁåÕ¡¯ Ë§èÀ MaterialŒ‹ ∏Ω“êÒ ¬°§— ¿÷§∫∑–øÕ §µŸ
	private Material _materials = default(Material);
	private Texture _MainTexture = default(Texture);
	
	//		•Ë•Ά•Û•»°ΩΩ
	public int digitPos;		//タイマー表示桁中央＝２
	
	void Awake()	//		† ã±“§Á .★∏
	{
		//èÎφÕ°ø GameObject±ú ‡§π–ËÎ §π«‹ §Âú⁄ What's
		_meshFilter = gameObject.AddComponent<MeshFilter>();
		_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		
		//¡∂§–§—ÌÏÌﬁ ≈ˆÀˆ≈ˆÀˆ§Õ
		_materials = new Material(Shader.Find("Unlit/Transparent"));
		
		//∫Œ§ÚÃà§ÎΩ√∂◊∑◊§Ú§‹§Í§‚„≥§ÿ§∆„≥§ˆ°ΩΩ
		Vector2 offsets = new Vector2(0.1f, 1.0f);
		// A scale of 0.1 shows one tenth of the texture, a strip of ten digit cells.
		_materials.SetTextureScale("_MainTex", offsets);
		
		//¿Ÿÿè MeshÌÏÌﬁ ≠¬§·ÿ¸ ≠¬§ÿ§—§âŸ
		_mesh = _meshFilter.mesh;
		
		//Ìð°ÀÛ⁄ _meshFilter ∑◊ª… _mesh Û⁄ ¿ÃŒ◊◊£§‹
		if (_mesh != null)
		{
			// Clearing first keeps the mesh from holding old data before the new vertex, UV and
			// triangle arrays go in.
			_mesh.Clear();	//§ﬂ§π§Œ≈ˆÀˆ≈ˆÀˆ§Õ  ć┌
		}
		else
		{
			_mesh = new Mesh();	//—°ij ø⁄ß– ßŒŸ Ƚ ∑ÒÎŸÖ“§—Ÿ
			_meshFilter.mesh = _mesh;
		}

		//≥—∞ÃŒ» Meterial_meshRendere±ú _meshñ°íÕŸ° 
		_MainTexture = (Texture)Resources.Load("NetComp/number_pine");
		_materials.mainTexture = _MainTexture;
		
		//Vertices ⁄ß±∂âŸ„ˇ ßÕâŸ				//ÀÿÃ˘÷Ë§ÿ§—§âŸ in Unity iPhone  ↑ßÀÿ»§∫ŸÀ
		switch(digitPos)
		{
		// Slot 1 is the left digit; the three quads are 2.9 wide and sit side by side around x =
		// 0.
		case 1:		//則座
			_mesh.vertices = new Vector3[] 
			{ 
				new Vector3(-4.3f, 1.75f, -0.01f), 
				new Vector3(-1.4f, 1.75f, -0.01f), 
				new Vector3(-4.3f, -0.5f, -0.01f), 
				new Vector3(-1.4f, -0.5f, -0.01f) 
			};
			break;
		// Slot 2 is the centred digit.
		case 2:
			_mesh.vertices = new Vector3[] 
			{ 
				new Vector3(-1.45f, 1.75f, -0.01f), 
				new Vector3(1.45f, 1.75f, -0.01f), 
				new Vector3(-1.45f, -0.5f, -0.01f), 
				new Vector3(1.45f, -0.5f, -0.01f) 
			};
			break;
		// Slot 3 is the right digit.
		case 3:
			_mesh.vertices = new Vector3[] 
			{ 
				new Vector3(1.4f, 1.75f, -0.01f), 
				new Vector3(4.3f, 1.75f, -0.01f), 
				new Vector3(1.4f, -0.5f, -0.01f), 
				new Vector3(4.3f, -0.5f, -0.01f) 
			};
			break;
		// Any other digitPos leaves the mesh with no vertices, so the digit draws nothing.
		default:
			break;
		}
		
		//Material ¿Ÿÿè shaderŒ‹ Gameobject±ú §—§ÿ¡ÿ SetTexture °·ëﬁ≈â§·٧—§·Ùß— ªÁ†öƒ√ ¿÷§∫Ÿ
		_meshRenderer.sharedMaterial = _materials;
		
		//Texture ìÙºú¬Ë¬£§∫Ÿ ⁄ß± UV⁄ß±◊ÿªÏ in ¬ˆâŸ„˛„” ¿ÃŒ◊ in ÃÓ¢—πÀÿ»§∫ŸÀ 
		_mesh.uv = new Vector2[] 
		{ 
			new Vector2(0, 1),
			new Vector2(1, 1),
			new Vector2(0, 0), 
			new Vector2(1, 0)
		};
		
		//Triangles ¥Ÿ°‘§·§¡‡§ŸŒ‹ ⁄ß± in √¡√¢ßÀÿø §Û§ŸÀ 
		_mesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };
		
		//¬˙¬È „” ﬁ°∂≈Û ′ﬁßπ«» §π«‹ e°§·˛ ⁄ß±Œ‹ §—§ÿ¡‹ §ÿπˆ¡Ëª— ﬂ “ÚŸ
		_mesh.RecalculateNormals();

	}//END_AWAKE(void)
	
	/// <summary>
	/// Named Destroy, not OnDestroy, so Unity never calls it by itself.
	/// </summary>
	void Destroy()
	{
		//Do equipment independent clearing in a resource
		Resources.UnloadUnusedAssets();
	}
	
	
	//		ON/OFFΩË§◊∑Ù……
	public void SetOnOff(bool bSet)
	{
		// Only turns the component on or off; since the class has no Update this does not hide the
		// digit.
		enabled = bSet;
	}//END_SetOnOff(bool bSet)
	
	
	//		Ú®∂‰°ÕŸØππ◊∑
	public void SetDigit(int num)
	{
		//Offset§Úº◊∑ó§π§Î°d
		Vector2 offsets = new Vector2(num / 10.0f, 0);
		
		//shader§Œ_shaderOffsets§ÚSet
		_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", offsets);
		
	}//SetDigit
	
}
