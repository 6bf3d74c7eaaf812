/*
 * Plays a short ice-breaking frame animation on this object's renderer. BreakIce scales the object
 * and starts playback. Update then steps through frames[0..7] at about 15 per second, then hides
 * the renderer and marks the ice as no longer clickable or alive. DeleteIceEffect destroys the
 * whole GameObject.
 */
using UnityEngine;

public class Script_IceEffect : MonoBehaviour {
	public	Texture2D[] frames;
	
	public	Texture	_mainTexture;
	public	Texture _selTexture;
	
	public bool 	bRun;
	private int		index;
	private float	findex;
	
	public	bool	bClicked;
	public	bool	bEnableClick;
	
	public	int		iRow;
	public	int		iColumn;
	
	public	bool	bLife=true;
	public	bool	IsICE=true;
	
	// Use this for initialization
	void Awake () {
		bEnableClick=true;
		IsICE=true;
		bLife=true;
		bRun=false;
		bClicked=false;
		index=0;
		renderer.material.mainTexture = _mainTexture;
	}

	void Destroy() {
		Resources.UnloadUnusedAssets();
	}
	
	// Update is called once per frame
	void Update () {
		if(bRun)
		{
			// At 15 frames per second, the eight frames take about 0.53 s.
			findex += 15 * Time.deltaTime;
			renderer.enabled=true;
			index = (int)findex;
			
			if(index>7)
			{
				index=0;
				bRun=false;
				bEnableClick=false;
				bLife=false;
				
				renderer.enabled=false;
			}
			else
			{
				renderer.material.mainTexture = frames[index];
			}
		}
	}

	// Scale of Ice change
	public	void	BreakIce(float scl)
	{
		if(bEnableClick) {
			// The scale is doubled on every axis; for example, scl 1.5 gives 3.
			transform.localScale = new Vector3(2*scl, 2*scl, 2*scl);
			bRun=true; bLife=false;
		}
	}
	
	public	void	DeleteIceEffect() {
		DestroyObject (this.gameObject);
	}
}
