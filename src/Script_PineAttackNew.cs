using UnityEngine;

/// <summary>
/// Newer pineapple attack with a three digit countdown from 100; at 0 it shows the miss burst and
/// releases the attack.
/// </summary>
public class Script_PineAttackNew : MonoBehaviour {

	//		†—°ð ëﬁºØ-¡∂§–§— Ë§èÀ MeshFilterø° †—Ω…÷È ¿ÃŒ◊ MeshRendererŒ‹ ∏Ω“ 
	private MeshFilter _meshFilter = default(MeshFilter);
	private MeshRenderer _meshRenderer = default(MeshRenderer);
	private Mesh _mesh = default(Mesh);
	
	//–µ ¡∂§–§—Ë§èÀ ¿œ…≈ ¡∂§–§—Π–ËÎ –ﬁåÕ¡¯ Ë§èÀ MaterialŒ‹ ∏Ω“êÒ ¬°§— ¿÷§∫∑–øÕ §µŸ
	private Material _materials = default(Material);
	private Texture _MainTexture = default(Texture);
	
	//		Script_PineAttackCounter ÷·¡≠Œ‹ ìùªÒ„”Ô™¡ﬂ-.II.-
	private Script_PineAttackCounter _digit_100 = default(Script_PineAttackCounter);			//		Ò®∂‰ œ√Œ€∞Õ∞∆
	private Script_PineAttackCounter _digit_10 = default(Script_PineAttackCounter);			//		Ò®∂‰ œ√Œ€∞
	private Script_PineAttackCounter _digit_1 = default(Script_PineAttackCounter);			//		Ò®∂‰ œ√Œ€
	private Script_PineAttackNoTouch _noTouch = default(Script_PineAttackNoTouch);			//		ÔÛüÒÍÏÌéùª◊Á„”Ô™¡ﬂ
	
	//		≠Ò◊°§ﬁπµüÍÀª€ „§ÿ§Õ„≥§ÿ§∆„ŒŒ§◊∑Ù„¬§∆§„◊˘§ﬁ§Õ 
	private int statusPine = -1;			//		¡∂§–§— ▀®∂‰´¡∑¡ pcÈÎ
	private float fTime = 0.0f;				//		ôˆƒß ∑–°ÕŸÖ¡ø
	
	
	//		Ú®∂‰°ÕŸÖ¡ø
	private float fTimeDigit = 0.0f;
	
	//		Ú®∂‰π◊∑ 3§ÕÌÈ÷Ë (íﬁ╢§Œ‘︾)
	private int nHund = 1;
	private int nTen = 0;
	private int nOne = 0;
	
	
	//		ÏÏÔÚŒﬂ§∞°ÕŸÖ¡ø
	public GameObject _effectMiss = default(GameObject);
	private GameObject BombMiss = default(GameObject);
	private Vector2 textureMainOffset = Vector2.zero;
	
	
	//		ãÛí÷ï¸√Ë§ﬁπµüÍÀª§Œ◊˘§ﬁ§Õ 
	private Vector3 vPosAir = Vector3.zero;		//		Ë§Œ„ˇ„≥Œ§⁄ï¸√Ë
	private Vector3 vPosNow = Vector3.zero;		//		≥—∞ÃŒ» Œ§⁄ï¸√Ë
	private int nAliveTime = 100;				//		囲º◊÷˜Ë§°ÕŸÖ¡ø§ﬁπµüÍÀª§Œ§¬§ / 100°ôßÁ
	
	//		îÒΩË§œ "_digit_100", "_digit_10", "_digit_1", "_noTouch"§Ú∆⁄°Ú±ú„ˇ„≥§§Œ§«√÷ß–û
	//		•Õ•ÁÑ_digit - 100 - ÃÓæ≥§Ú ʧÄÂe£ 3 £@£'«°£◊₤ − æ§ƒÀ  £3£¬£±Õ´ ’€«€´£¥ £3£¬£±Õ´§Ú¥£§≥Ú‡§ﬁÕˆaØAS£Ø±ú§Œ§Ù§__digit_10-10°§
	
	void Awake()	//		† ã±“§Á .★∏
	{
		//èÎφÕ°ø GameObject±ú ‡§π–ËÎ §π«‹ §Âú⁄ What's
		_meshFilter = gameObject.AddComponent<MeshFilter>();
		_meshRenderer = gameObject.AddComponent<MeshRenderer>();
		
		//¡∂§–§—ÌÏÌﬁ ≈ˆÀˆ≈ˆÀˆ§Õ
		_materials = new Material(Shader.Find("Unlit/Transparent"));
			
		//∫Œ§ÚÃà§ÎΩ√∂◊∑◊§Ú§‹§Í§‚„≥§ÿ§∆„≥§ˆ°ΩΩ
		Vector2 offsets = new Vector2(0.33333334f, 1.0f);
		// Scale 1/3 shows one of three cells: offset 0 is the base frame, 1/3 the alternate, 2/3
		// the flash.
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
		_MainTexture = (Texture)Resources.Load("NetComp/PineSetNew");
		_materials.mainTexture = _MainTexture;
		
		//Vertices ⁄ß±∂âŸ„ˇ ßÕâŸ						//ÀÿÃ˘÷Ë§ÿ§—§âŸ in Unity iPhone  ↑ßÀÿ»§∫ŸÀ
		_mesh.vertices = new Vector3[] 
		{ 
			new Vector3(-5, 7, 0), 
			new Vector3(5, 7, 0), 
			new Vector3(-5, -3, 0), 
			new Vector3(5, -3, 0) 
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
		
		//		Ò®∂‰ œ√Œ€∞Õ∞∆•‘•Í•¢
		_digit_100 = transform.FindChild("PineCount1").GetComponent<Script_PineAttackCounter>();
		_digit_10 = transform.FindChild("PineCount2").GetComponent<Script_PineAttackCounter>();
		_digit_1 = transform.FindChild("PineCount3").GetComponent<Script_PineAttackCounter>();
		_noTouch = transform.FindChild("NoTouch").GetComponent<Script_PineAttackNoTouch>();
		
		
		//		ÏÏÔÚŒﬂ§∞°ÕŸÖ¡øÆ‰≈˘§Œ•ﬂ•∂•§°
		InitMissBomb();
	}
	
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
		
		// statusPine is -1 until started, 100 while counting normally and 1 while the piece is
		// jolted.
		if (statusPine > -1)
		{
			//		Ú®∂‰™œ√ §—Ó‰…§Ï
			if(statusPine == 100)
			{
				
				//SPEEDØØ
				fTimeDigit += 10.0f * Time.deltaTime;
				
				//ZlektÌÍMpcControl
				fTime += Time.deltaTime;
				// Shows the alternate frame between 2 and 2.5 seconds of every 2.5 second cycle.
				if (fTime > 2.5f)
				{
					fTime = 0.0f;
					textureMainOffset  = new Vector2(0.0f, 0.0f);
					_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureMainOffset);
				}
				else if(fTime > 2.0f)
				{
					textureMainOffset  = new Vector2(0.33333334f, 0.0f);
					_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureMainOffset);
				}
				
				// Below 15 the frame switches between base and flash on each whole count, as a
				// warning.
				if(nAliveTime < 15)
				{
					if((int)fTimeDigit % 2 == 0)
					{
						textureMainOffset  = new Vector2(0.0f, 0.0f);
						_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureMainOffset);
					}
					else
					{
						textureMainOffset  = new Vector2(0.6666667f, 0.0f);
						_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureMainOffset);
					}
				}
			}
			else if(statusPine == 1)
			{
				//SPEEDØØ
				fTimeDigit += 60.0f * Time.deltaTime;
				
				fTime += 10.0f * Time.deltaTime;
				// fTime runs ten times faster here, so the frame switches about every 0.1 second.
				if((int)fTime % 2 == 0)
				{
					textureMainOffset  = new Vector2(0.0f, 0.0f);
					_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureMainOffset);
				}
				else
				{
					textureMainOffset  = new Vector2(0.6666667f, 0.0f);
					_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", textureMainOffset);
				}
				
			}
			
			
			//300°ÕŸMp⁄§…ﬂÀÈ
			if(fTimeDigit > 100.0f)
			{
				fTimeDigit = 100.0f;
				// StatusPineAttack(2) destroys the object, but the rest of this frame still runs
				// and sets the digits to 0.
				StatusPineAttack(2);
			}
			
			
			//ûÿÃ˘÷Ë≤‹§◊
			nAliveTime = 100 - (int)fTimeDigit;
			
			// Splits the count into digits, e.g. 57 gives 0, 5 and 7; 100 gives 1, 0, 0.
			nHund = nAliveTime / 100;
			nTen = (nAliveTime % 100) / 10;
			nOne = nAliveTime % 10;
			
			_digit_100.SetDigit(nHund);
			_digit_10.SetDigit(nTen);
			_digit_1.SetDigit(nOne);
				
		}
		
	}//END_Update

	
	public void SetPinePosition(Vector3 vPos, Vector3 vScl)
	{
		//Ë§Œ„ˇ„≥Œ§⁄°ò∫£Œ§⁄Œ§⁄ï¸√Ë°ùÀÿÃ˘
		vPosNow = new Vector3(vPos.x, vPos.y, vPos.z - 0.1f);
		// The piece starts 1.5 units above its place and drops back onto it, 0.1 nearer the
		// camera.
		vPosAir = new Vector3(vPos.x, vPos.y + 1.5f, vPos.z - 0.1f);
		
		// Drawn 20 percent larger than the cell scale it is given.
		Vector3 vSclBig = new Vector3(vScl.x * 1.2f, vScl.y * 1.2f, vScl.z * 1.2f);
		
		//≥—∞ÃŒ» Œ§⁄Œ‹ Transform°Û.localPosition
		transform.localPosition = vPosNow;
		transform.localScale = vSclBig;
		
	}//END_SetPinePosition(void)
	
	
	//		iTween.MoveTo§ŒæÂpscÈÎÚÀÙ╖§Î __π—Õ╩_
	void goBackToOrigin()
	{
		statusPine = 100;
		iTween.MoveTo(gameObject, iTween.Hash("position",vPosNow,"easetype",iTween.EaseType.easeOutElastic));
	}


	public void StatusPineAttack(int status)
	{
		switch(status)
		{
		case 0:
			
			//		Ú®∂‰π◊∑ON
			_digit_100.SetOnOff(true);
			_digit_10.SetOnOff(true);
			_digit_1.SetOnOff(true);
			
			//Ò®∂‰œ√Œ€
			Vector2 offsets = new Vector2(0.0f, 0.0f);
			_meshRenderer.sharedMaterial.SetTextureOffset("_MainTex", offsets);
			
			// Jumps up first so the tween drops the piece onto the board.
			gameObject.transform.localPosition = vPosAir;
			
			//«œÿ—§∑ imageŒ‹ Ë§ŒÚ• ´√”≥°§°ª¡∑˝§ÚÑãÃ”§¯-
			iTween.MoveTo(this.gameObject, iTween.Hash("position",vPosNow,"easetype",iTween.EaseType.easeOutElastic,"time",0.5f));
			
			fTime = 0f;
			
			//		囲º◊÷˜Ë§°ÕŸÖ¡ø§ﬁπµüÍÀª§¬
			nAliveTime = 100;
			
			// Normal counting begins here, not at 0; Update has no case for 0.
			statusPine = 100;
			break;
			
		case 1:
			
			//		°§·ÔÍÀª◊Á§ÚÑãÃ”°§
			vPosNow = transform.localPosition;
			// Bounces 0.5 up and down; goBackToOrigin then restores status 100.
			iTween.MoveTo(this.gameObject,
				iTween.Hash("y",vPosNow.y + 0.5f,"easetype", 
				iTween.EaseType.spring, "looptype",iTween.LoopType.pingPong,
				"time",0.5f,"oncompletetarget",this.gameObject,"oncomplete","goBackToOrigin"));
			
			break;
		case 2:
			
			//∂√ﬂ“°§‹∑≥°ør«»§»¯¯⁄Ã§ÚœÚ…‹
			Script_SoundManager.Instance.Effect_CompFruits();
			
			//û☆ߺœ√§π§Î°÷
			//		Ú®∂‰π◊∑OFF
			_digit_100.SetOnOff(false);
			_digit_10.SetOnOff(false);
			_digit_1.SetOnOff(false);

			// The burst must be shown before the object is destroyed, as it lives outside this
			// object.
			EffctMissBomb();
			
			// Levels 1 and 3 use the Lv13 screens, others the Lv24 screens; each camera must exist
			// by this name or the call throws.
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
			break;
		default:
			break;
		}

	}//END_StatusPineAtaack
	
	
	//		ÏÏÔÚŒﬂ§∞°ÕŸÖ¡øÆ‰≈˘§Œ•ﬂ•∂≈ˆÀˆ≈ˆÀˆ§Õ
	private void InitMissBomb()
	{
		//		≥—∞ÃŒ» Œ§⁄§—§π§ﬁΩÁåÒ§Œ§Œ§≥§πÌÏÌﬁ
		Vector3 vPos;
		
		// The miss burst is made once at start so at the end it only needs moving and starting; it
		// needs _effectMiss set beforehand.
		vPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z);
		
		BombMiss = (GameObject)Instantiate(_effectMiss, vPos, _effectMiss.transform.rotation);
		
	}//END_InitMissBomb
	
	
	//		ÏÏÔÚŒﬂ§∞°ÕŸÖ¡øÆ‰≈˘§ÚÑãÃ”§π§Î
	private void EffctMissBomb()
	{
		
		//		│Ù§Î―°°êUi¡≥°§ﬁπµüÍÀª§ÚΩ÷°£
		Vector3 pPos = new Vector3(transform.localPosition.x, transform.localPosition.y, transform.localPosition.z - 0.5f);
		BombMiss.transform.localPosition = pPos;
		
		//∂√ﬂ“¬Ê≤ ëæôsØØÈ÷… —°¨·ﬂÕˆaô∫¯
		BombMiss.GetComponent<Script_FruitBombMissEff>().StartEffect();
	
	}//END_EffctMissBomb
	
	
	public void ProgressPineappleStatus()
	{
		// Each call sets status 1 and restarts the jolt; it does not count up.
		statusPine = 1;		//’∆˙± Ω
		StatusPineAttack(statusPine);
	}
	
	
	
	//		îÙù÷ ´√‘ôÀ°ÕŸ
	public void ShowNoTouch()
	{
		//		¬–„”ÃÓ¢—§Úùﬁ¶Ë¥÷
		_noTouch.ShowNoTouch();
	}
	
}
