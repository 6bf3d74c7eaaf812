using UnityEngine;

/// <summary>
/// Pineapple attack that steps through six frames of a strip every two seconds, then releases the
/// attack on the active play screen.
/// </summary>
public class Script_PineAttackMain : MonoBehaviour {

	//		†—°ð ëﬁºØ-¡∂§–§— Ë§èÀ MeshFilterø° †—Ω…÷È ¿ÃŒ◊ MeshRendererŒ‹ ∏Ω“ 
	private MeshFilter _meshFilter = default(MeshFilter);
	private MeshRenderer _meshRenderer = default(MeshRenderer);
	private Mesh _mesh = default(Mesh);
	
	//–µ ¡∂§–§—Ë§èÀ ¿œ…≈ ¡∂§–§—Π–ËÎ –ﬁåÕ¡¯ Ë§èÀ MaterialŒ‹ ∏Ω“êÒ ¬°§— ¿÷§∫∑–øÕ §µŸ
	private Material _materials = default(Material);
	private Texture _MainTexture = default(Texture);
	
	//		≠Ò◊°§ﬁπµüÍÀª€ „§ÿ§Õ„≥§ÿ§∆„ŒŒ§◊∑Ù„¬§∆§„◊˘§ﬁ§Õ 
	private int statusPine = -1;			//		¡∂§–§— ▀®∂‰Ù……°§Ω§πŸ
	private float fTime = 0.0f;				//		ôˆƒß ∑–°ÕŸÖ¡ø
	
	//		ïÒÊ€™˙◊˚„” °Ú∑¡§Í§‚„ˇ„≥ 
	private Script_PineAttackBack childBackEff = default(Script_PineAttackBack);	//		Ë§Œ≥°ÕŸ§∆°¯
	
	//		 ‘§ŒŸÿŸ®⁄°Ú±ú„ˇ„≥Œ§⁄ï¸√Ë
	private Vector3 vPosAir = Vector3.zero;		//		Ë§Œ„ˇ„≥Œ§⁄ï¸√Ë
	private Vector3 vPosNow = Vector3.zero;		//		≥—∞ÃŒ» Œ§⁄ï¸√Ë

	void Awake()	//		† ã±“§Á .★∏
	{
		
		//èÎφÕ°ø GameObject±ú ‡§π–ËÎ §π«‹ §Âú⁄ What's
		_meshFilter = gameObject.AddComponent<MeshFilter>();
		_meshRenderer = gameObject.AddComponent<MeshRenderer>();
			
		//¡∂§–§—ÌÏÌﬁ ≈ˆÀˆ≈ˆÀˆ§Õ
		_materials = new Material(Shader.Find("Unlit/Transparent"));
			
		//∫Œ§ÚÃà§ÎΩ√∂◊∑◊§Ú§‹§Í§‚„≥§ÿ§∆„≥§ˆ°ΩΩ
		Vector2 offsets = new Vector2(0.16666667f, 1.0f);
		// The 1/6 scale shows one of six cells; each status offset below is a multiple of 1/6.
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
		_MainTexture = (Texture)Resources.Load("NetComp/PineSet");
		_materials.mainTexture = _MainTexture;
		
		//Vertices ⁄ß±∂âŸ„ˇ ßÕâŸ						//ÀÿÃ˘÷Ë§ÿ§—§âŸ in Unity iPhone  ↑ßÀÿ»§∫ŸÀ
		_mesh.vertices = new Vector3[] 
		{ 
			new Vector3(-5, 5, 0), 
			new Vector3(5, 5, 0), 
			new Vector3(-5, -5, 0), 
			new Vector3(5, -5, 0) 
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
		
		// Requires a child named PineBackEff holding Script_PineAttackBack; otherwise Awake
		// throws.
		childBackEff = transform.FindChild("PineBackEff").GetComponent<Script_PineAttackBack>();
		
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
		
		// statusPine stays at -1 until StatusPineAttack(0) or ProgressPineappleStatus starts the
		// sequence.
		if (statusPine > -1)
		{
			
			//ZlektÌÍMpcControl
			fTime += Time.deltaTime;
			// Each stage lasts two seconds before the next status is applied.
			if (fTime > 2)
			{
				statusPine++;
				fTime = 0.0f;
				StatusPineAttack(statusPine);
				Debug.Log("status="+statusPine);
			}
			
		}
		
	}//END_Update

	public void SetPinePosition(Vector3 vPos, Vector3 vScl)
	{
	
		//Ë§Œ„ˇ„≥Œ§⁄°ò∫£Œ§⁄Œ§⁄ï¸√Ë°ùÀÿÃ˘
		vPosNow = new Vector3(vPos.x, vPos.y, vPos.z - 0.1f);
		// The piece starts 1.5 units above its place and drops back onto it; both points sit 0.1
		// nearer the camera than the given position.
		vPosAir = new Vector3(vPos.x, vPos.y + 1.5f, vPos.z - 0.1f);
		
		// Drawn 20 percent larger than the cell scale it is given.
		Vector3 vSclBig = new Vector3(vScl.x * 1.2f, vScl.y * 1.2f, vScl.z * 1.2f);
		
		//≥—∞ÃŒ» Œ§⁄Œ‹ Transform°Û.localPosition
		transform.localPosition = vPosNow;
		transform.localScale = vSclBig;
		
	}//END_SetPinePosition(void)
	
	public void StatusPineAttack(int status)
	{
		
		switch(status)
		{
		case 0:		//Ó◊∑÷·’·€
			
			// Status 0 shows cell 4 of 6 (4/6 = 0.667) and drops the piece in.
			Vector2 offsets = new Vector2(0.6666667f, 0.0f);
			_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", offsets);
			
			gameObject.transform.localPosition = vPosAir;
			
			//«œÿ—§∑ imageŒ‹ Ë§ŒÚ• ´√”≥°§°ª¡∑˝§ÚÑãÃ”§‰¿‰ﬁŒœ≈œŒœ§◊∑Ù§π§Î¨⁄ç⁄
			iTween.MoveTo(this.gameObject, iTween.Hash("position",vPosNow,"easetype",iTween.EaseType.easeOutElastic,"time",0.5f));
			
			fTime = 0.0f;
			// Setting statusPine here starts the Update timer even when the call comes from
			// outside.
			statusPine = status;
			break;
		case 1:
			
			// Statuses 1 to 4 show cells 0 to 3 and pulse the backdrop with frames 0 to 3.
			offsets = new Vector2(0.0f, 0.0f);
			_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", offsets);
			
			//œ√ŒÛ§π§Î °∂°ÕŸŒ»§ÚÑãÃ”
			childBackEff.ApplyBackEffect(0);
			
			break;
		case 2:
			
			offsets = new Vector2(0.16666667f, 0.0f);
			_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", offsets);
			
			//œ√ŒÛ§π§Î °∂°ÕŸŒ»§ÚÑãÃ”
			childBackEff.ApplyBackEffect(1);
			
			break;
		case 3:
			
			offsets = new Vector2(0.33333334f, 0.0f);
			_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", offsets);
			
			//œ√ŒÛ§π§Î °∂°ÕŸŒ»§ÚÑãÃ”
			childBackEff.ApplyBackEffect(2);
			
			break;
		case 4:
			
			offsets = new Vector2(0.5f, 0.0f);
			_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", offsets);
			
			//œ√ŒÛ§π§Î °∂°ÕŸŒ»§ÚÑãÃ”
			childBackEff.ApplyBackEffect(3);
			
			break;
		case 5:
			
			// Status 5 shows cell 5; fTime = 1 shortens this stage to one second.
			offsets = new Vector2(0.8333333f, 0.0f);
			_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", offsets);
			
			//œ√ŒÛ§π§Î °∂°ÕŸŒ»§ÚÑãÃ”
			childBackEff.ApplyBackEffect(status);
			
			//°üºß§§æ˝⁄ß∆◊∑“ÚŸ	Œ§ﬂ§π§Œ≈ˆÀˆ≈ˆÀˆ§ÕΩÚ°ùΩÔ ritÂe§ŒÀ§≥¿±«»§ÿ§∆ ììÛ◊ç
			//ΩÚ°ùΩÔrite£ th £@£` /y§± fl ' §π§Î§≥§»°ùΩÔrit£ ±—°Ú°ÚΩÚÃâ§Ú ie»§ﬂ§π§Œ§Œ´¡´¡∑¡Ó¢ïÏ°ù§π§Œ§œ„”—°££ìà§ˆ§Ó·˝∑¡°ΩΩ
			//󴱤ÚΩÚÃâ§Ú ie»§™§π§Œ§œº◊∑÷Ô¢∑°ÒΩÚÃâ§ﬂπ§¯®⁄§∫§Œ§œ‰Ã §π§Î§Œ§œÀ˘´¡§Õ§Ÿ if(Æ∑) °Ú°Ú§ˆ◊π§Î§π§Î§Œ§œÀ˘´¡§Õ
			fTime = 1.0f;
			break;
		// Status 6 ends the attack: play the sound, tell the play screen for the current level and
		// mode, then destroy this object.
		case 6:
			
			//∂√ﬂ“°§‹∑≥°ør«»§»¯¯⁄Ã§ÚœÚ…‹
			Script_SoundManager.Instance.Effect_CompFruits();
			
			//Ë§Œ„˝Σ„”ÃÓ¢—∂·
			if((gameManager.instance._GameLevel == 1) || (gameManager.instance._GameLevel == 3))			//1°¢3§Ú‡§ﬂÕˆaØÕœ…≥Ó÷Ë°¶13°Ø2°”
			{
				// Levels 1 and 3 share the Lv13 screens; every other level goes to the Lv24
				// screens below.
				if(gameManager.instance._IsMulGameMode)										//—–¡´
				{
					// Each branch needs its camera object by this exact name and its script; if
					// either is missing the call throws.
					GameObject.Find("Camera_Play_Net").GetComponent<Script_Play_NetLv13>().ReleasePineAttack();
				}
				else																		//£π§ÕÛCUÀ
				{
					GameObject.Find("Camera_PlaySgl").GetComponent<Script_Play_SglLv1>().ReleasePineAttack();
				}
			}
			else																		//2°¢4§Ú‡§ﬂÕˆaØÕœ…≥Ó÷Ë°¶24°Ø2°”
			{
				if(gameManager.instance._IsMulGameMode)										//—–¡´
				{
					GameObject.Find("Camera_Play24").GetComponent<Script_Play_NetLv24>().ReleasePineAttack();
				}
				else																		//£π§ÕÛCUÀ
				{
					GameObject.Find("Camera_PlaySgl24").GetComponent<Script_Play_SglLv24>().ReleasePineAttack();
				}
			}
			enabled = false;
			DestroyObject(this.gameObject);
			break;
		// Statuses above 6 run the same release as status 6, only while still enabled, so a late
		// call does not release twice.
		default:
			
			//IÓ÷⁄§Ÿ ±“⁄÷Ë≥⁄∂·◊ÀÃ˘ Á√°¿§Í§ÿû§√¢≥⁄
			//Ë§Œ„˝Σ„”ÃÓ¢—∂·
			if((status > 6) && enabled)
			{
				//∂√ﬂ“°§‹∑≥°ør«»§»¯¯⁄Ã§ÚœÚ…‹
				Script_SoundManager.Instance.Effect_CompFruits();
				
				//Ë§Œ„˝Σ„”ÃÓ¢—∂·
				if((gameManager.instance._GameLevel == 1) || (gameManager.instance._GameLevel == 3))			//1°¢3§Ú‡§ﬂÕˆaØÕœ…≥Ó÷Ë°¶13°Ø2°”
				{
					if(gameManager.instance._IsMulGameMode)										//—–¡´
					{
						GameObject.Find("Camera_Play_Net").GetComponent<Script_Play_NetLv13>().ReleasePineAttack();
					}
					else																		//£π§ÕÛCUÀ
					{
						GameObject.Find("Camera_PlaySgl").GetComponent<Script_Play_SglLv1>().ReleasePineAttack();
					}
				}
				else																		//2°¢4§Ú‡§ﬂÕˆaØÕœ…≥Ó÷Ë°¶24°Ø2°”
				{
					if(gameManager.instance._IsMulGameMode)										//—–¡´
					{
						GameObject.Find("Camera_Play24").GetComponent<Script_Play_NetLv24>().ReleasePineAttack();
					}
					else																		//£π§ÕÛCUÀ
					{
						GameObject.Find("Camera_PlaySgl24").GetComponent<Script_Play_SglLv24>().ReleasePineAttack();
					}
				}
				enabled = false;
				DestroyObject(this.gameObject);
			}
			break;
			
		}
		
	}//END_StatusPineAtaack
	
	/// <summary>
	/// Steps to the next status at once and restarts the two second timer.
	/// </summary>
	public void ProgressPineappleStatus()
	{
		statusPine ++;
		fTime = 0.0f;		//’∆s±“§Ω
		StatusPineAttack(statusPine);
	}
	
}
