using UnityEngine;

//		±ìè§°è My Code

public class Script_PineAttackBack : MonoBehaviour {

	//		†—°ð ëﬁºØ-¡∂§–§— Ë§èÀ MeshFilterø° †—Ω…÷È ¿ÃŒ◊ MeshRendererŒ‹ ∏Ω“ 


		

	private MeshFilter _meshFilter = default(MeshFilter);
	private MeshRenderer _meshRenderer = default(MeshRenderer);
	private Mesh _mesh = default(Mesh);
	
	//–µ ¡∂§–§—Ë§èÀ ¿œ…≈ ¡∂§–§—Π–ËÎ –ﬁåÕ¡¯ Ë§èÀ MaterialŒ‹ ∏Ω“êÒ ¬°§— ¿÷§∫∑–øÕ §µŸ
	public Material _materials = default(Material);
	private Texture _MainTexture = default(Texture);
	
	//		ôˆƒß ∑–°ÕŸÖ¡ø
	private float fTime = 1.2f;
	
	//		ï˙°Ú ≈Û∑–°ÕŸÖ¡ø
	private Vector3 sclTwoTime = Vector3.zero;

	void Awake()	//		† ã±“§Á .★∏
	{
		
		//èÎφÕ°ø GameObject±ú ‡§π–ËÎ §π«‹ §Âú⁄ What's 	//ûÿºº ¿ÃŒ◊ÿ Ç˜¡∑ Componentÿø °Á∑⁄§°¡Ü？ ºˆ ûÿ§‹ê‚§—§—§âŸ ∑£ßÀÿ»§∫Ÿ   
		_meshFilter = gameObject.AddComponent<MeshFilter>();
		_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		
		//¿Ÿÿè MeshˆË§±Ã ≠¬§·ÿ¸ ≠¬§ÿ§—§âŸ in §µŸ ≠¬§⁄§ŸÕ§∫Ÿ
		_mesh = _meshFilter.mesh;
		
		//Û⁄ _meshFilter ∑◊ª… _mesh Û⁄ ¿ÃŒ◊◊£§‹ ...
		if (_mesh != null)
		{
			_mesh.Clear();	//ûÿÊÿàº ºˆ§∫Ÿ .★☆
		}
		else
		{
			_mesh = new Mesh();	//—°ij ø⁄ß– ßŒŸ Ƚ ∑ÒÎŸÖ“§—Ÿ .☆
			_meshFilter.mesh = _mesh;
		}
		
		//Vertices ⁄ß±∂âŸ„ˇ ßÕâŸ						//ÀÿÃ˘÷Ë§ÿ§—§âŸ in Unity iPhone  ↑ßÀÿ»§∫ŸÀ  
		_mesh.vertices = new Vector3[] 
		{ 
			new Vector3(-5, 5, 0.01f), 
			new Vector3(5, 5, 0.01f), 
			new Vector3(-5, -5, 0.01f), 
			new Vector3(5, -5, 0.01f) 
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
		
		
		//		ï˙°Ú ≈Û∑–°ÕŸÖ¡ø
		sclTwoTime = new Vector3(1.4f, 1.4f, 1.4f);
		
		
		// Starts disabled so Update does nothing until ApplyBackEffect turns the fade on.
		enabled = false;
		
	}
	
	/// <summary>
	/// The enabled check is redundant, since Unity only calls Update on enabled components.
	/// </summary>
	void Update()
	{
		//		 ÀÿÃ˘π“Ÿ÷‰ ·ÿßÕùÿΟπÀ„
		if (enabled)
		{
		
			//ZlektÌÍM§ ppcØxƒ° ∆‘§Âú⁄
			fTime -= Time.deltaTime;
			// Alpha tracks the remaining time, so the backdrop fades from opaque to clear over
			// about one second; values above 1 at the start read as fully opaque.
			_meshRenderer.material.color = new Color( 1.0f, 1.0f, 1.0f, fTime);
		
			//		 ÃÓ∑⁄§Ÿ ø§ö”„˝
			if (fTime < 0) {
			
				// Scale is reset only when the fade ends, so the next pulse grows again from 1 to
				// 1.4.
				transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				
				enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Named Destroy, not OnDestroy, so Unity never calls it by itself.
	/// </summary>
	void Destroy()
	{
		//Do equipment independent clearing in a resource
		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Shows cell status of a strip of six on the shared material, e.g. status 3 gives offset 0.5,
	/// then restarts the fade and the elastic grow.
	/// </summary>
	public void ApplyBackEffect(int status)
	{
		
		enabled = true;
		
		//ZlektÌÍM§ ppcØxƒ° ∆‘§Âú⁄
		fTime = 1.2f;	
		
		//		±∂«œÿ—§∑ —¡œÚπÃç™Œ‹ ‰Ã þß˚ Ú “ãß«ÿπÃç„ 32*128 Á√¿œ §‰™°±Œƒ¸ Y∑§ÿΩÀ≈Û…˜ Ã§§—§ÿ§·˛‹Ÿ¨⁄ç⁄ 
		Vector2 offsets = new Vector2((float)status / 6.0f, 0);
		// This writes to the material held in _materials, which every instance using it shares.
		_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", offsets);
		
		// The 1.2 second tween matches the 1.2 second fade set just above.
		iTween.ScaleTo(this.gameObject, iTween.Hash( "scale", sclTwoTime, "easetype", iTween.EaseType.easeOutElastic, "time", 1.2f));
					
	}
	
}
