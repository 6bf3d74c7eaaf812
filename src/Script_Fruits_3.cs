/*
 * Controls one fruit tile: on wake it picks one of three fruit kinds at random, loads that kind's
 * five textures and then swaps the material texture between normal, selected, grey and doubled
 * looks. Update jitters the tile around oldPos while bVibrate is set, and ends a grey event after
 * timeGrey seconds. Other code sets bClicked and bEnableClick and then calls
 * ChangeTextureSelected. BurnningTexture and RestoreBurnning switch the doubled look on and off
 * and drive the child "burntime" effect. The flags bGreyEvent, bClicked, _bChangeTexture_clicked
 * and bFeverDouble together decide which texture is shown.
 */
using System;
using UnityEngine;
public class Script_Fruits_3 : MonoBehaviour
{
	[SerializeField]private Texture _MainTexture;
	
	[SerializeField]private Texture _ClickTexture;
	
	[SerializeField]private Texture _GreyTexture;
	
	[SerializeField]private Texture _DoubleTexture;
	
	[SerializeField]private Texture _ClickDoubleTexture;
	/// <summary>
	/// Random.Range with int bounds excludes the maximum, so Awake only ever sets 0, 1 or 2.
	/// </summary>
	public int _Type_Fruit;
	public bool bLife = true;
	
	public Vector3 targetPos = Vector3.zero;
	
	public Vector3 targetScl = Vector3.zero;
	
	/// <summary>
	/// Rest position for the vibration; AniVibrate offsets from this value each frame, so it must
	/// be set before bVibrate is turned on.
	/// </summary>
	public Vector3 oldPos = Vector3.zero;
	public bool bClicked;
	
	/// <summary>
	/// True while the selected texture is shown; ChangeTextureSelected flips it on one call and
	/// clears it on the next.
	/// </summary>
	[SerializeField]private bool _bChangeTexture_clicked;
	public int iRow;
	public int iColumn;
	public bool bEnableClick;
	public bool bVibrate;
	
	/// <summary>
	/// Frames since the last snap back to oldPos; wraps after 20.
	/// </summary>
	[SerializeField]private int cntVibrate;
	public bool IsICE;
	public bool bGreyEvent;
	
	[SerializeField]private float timefactorGrey;
	
	/// <summary>
	/// Awake overwrites this with 7, so an inspector value has no effect.
	/// </summary>
	[SerializeField]private float timeGrey = 3f;
	/// <summary>
	/// Set by BurnningTexture and cleared by RestoreBurnning; while true, ChangeTextureSelected
	/// uses the x2 textures and skips the grey check.
	/// </summary>
	private bool bFeverDouble;
	private void Awake()
	{
		this.IsICE = false;
		this.timeGrey = 7f;
		this.timefactorGrey = 0f;
		this._Type_Fruit = UnityEngine.Random.Range(0, 3);
		switch (this._Type_Fruit)
		{
		case 0:
			this._MainTexture = (Texture)Resources.Load("Fruits/fruit_normal_berry");
			this._ClickTexture = (Texture)Resources.Load("Fruits/fruit_select_berry");
			this._GreyTexture = (Texture)Resources.Load("Fruits/fruit_gray_berry");
			this._DoubleTexture = (Texture)Resources.Load("Fruits/fruit_normal_berryx2");
			this._ClickDoubleTexture = (Texture)Resources.Load("Fruits/fruit_select_berryx2");
			break;
		case 1:
			this._MainTexture = (Texture)Resources.Load("Fruits/fruit_normal_orange");
			this._ClickTexture = (Texture)Resources.Load("Fruits/fruit_select_orange");
			this._GreyTexture = (Texture)Resources.Load("Fruits/fruit_gray_orange");
			this._DoubleTexture = (Texture)Resources.Load("Fruits/fruit_normal_orangex2");
			this._ClickDoubleTexture = (Texture)Resources.Load("Fruits/fruit_select_orangex2");
			break;
		case 2:
			this._MainTexture = (Texture)Resources.Load("Fruits/fruit_normal_blueberry");
			this._ClickTexture = (Texture)Resources.Load("Fruits/fruit_select_blueberry");
			this._GreyTexture = (Texture)Resources.Load("Fruits/fruit_gray_blueberry");
			this._DoubleTexture = (Texture)Resources.Load("Fruits/fruit_normal_blueberryx2");
			this._ClickDoubleTexture = (Texture)Resources.Load("Fruits/fruit_select_blueberryx2");
			break;
		}
		// bGreyEvent is public, so it may already be true when Awake runs; in that case the tile
		// starts grey.
		if (this.bGreyEvent)
		{
			base.renderer.material.mainTexture = this._GreyTexture;
		}
		else
		{
			base.renderer.material.mainTexture = this._MainTexture;
		}
	}
	private void Update()
	{
		this.AniVibrate(this.bVibrate);
		if (!this.bGreyEvent)
		{
			return;
		}
		// Accumulates seconds while grey; at 60 fps the event ends after roughly 420 frames with
		// timeGrey at 7.
		this.timefactorGrey += Time.deltaTime;
		if (this.timefactorGrey >= this.timeGrey)
		{
			this.timefactorGrey = 0f;
			// The flag must be cleared first, because RestoreColorTexture only repaints when
			// bGreyEvent is false.
			this.bGreyEvent = false;
			this.RestoreColorTexture();
		}
	}
	
	private void AniVibrate(bool bVib)
	{
		if (!bVib)
		{
			return;
		}
		// One offset is added to both x and y, so the tile shakes along a diagonal within ±0.05 of
		// oldPos, and z stays fixed.
		float num = UnityEngine.Random.Range(-0.05f, 0.05f);
		this.cntVibrate++;
		if (this.cntVibrate > 20)
		{
			base.transform.localPosition = this.oldPos;
			this.cntVibrate = 0;
		}
		base.transform.localPosition = new Vector3(this.oldPos.x + num, this.oldPos.y + num, this.oldPos.z);
	}
	/// <summary>
	/// Works as a two-call toggle: the first call with bClicked and bEnableClick shows the selected
	/// texture, and the second restores the normal or grey look and clears bClicked. If bClicked or
	/// bEnableClick is false, nothing happens.
	/// </summary>
	public void ChangeTextureSelected()
	{
		if (!this.bFeverDouble)
		{
			if (this.bClicked && !this._bChangeTexture_clicked && this.bEnableClick)
			{
				base.renderer.material.mainTexture = this._ClickTexture;
				this._bChangeTexture_clicked = true;
			}
			else if (this.bClicked && this._bChangeTexture_clicked && this.bEnableClick)
			{
				if (this.bGreyEvent)
				{
					base.renderer.material.mainTexture = this._GreyTexture;
				}
				else
				{
					base.renderer.material.mainTexture = this._MainTexture;
				}
				this._bChangeTexture_clicked = false;
				this.bClicked = false;
			}
		}
		else if (this.bClicked && !this._bChangeTexture_clicked && this.bEnableClick)
		{
			base.renderer.material.mainTexture = this._ClickDoubleTexture;
			this._bChangeTexture_clicked = true;
		}
		else if (this.bClicked && this._bChangeTexture_clicked && this.bEnableClick)
		{
			base.renderer.material.mainTexture = this._DoubleTexture;
			this._bChangeTexture_clicked = false;
			this.bClicked = false;
		}
	}
	
	/// <summary>
	/// Starts the grey countdown in Update. timefactorGrey is not reset here, so the timer
	/// continues from its current value. A selected tile keeps its selected texture.
	/// </summary>
	public void ChangeGreyTexture()
	{
		this.bGreyEvent = true;
		base.renderer.material.mainTexture = this._GreyTexture;
		if (this.bClicked)
		{
			base.renderer.material.mainTexture = this._ClickTexture;
		}
	}
	private void RestoreColorTexture()
	{
		if (!this.bGreyEvent)
		{
			if (this.bClicked)
			{
				base.renderer.material.mainTexture = this._ClickTexture;
			}
			else
			{
				base.renderer.material.mainTexture = this._MainTexture;
			}
		}
	}
	
	/// <summary>
	/// Cancels a running grey event early and zeroes the timer, so the next ChangeGreyTexture gets
	/// the full duration.
	/// </summary>
	public void RestoreColor()
	{
		if (!this.bGreyEvent)
		{
			return;
		}
		if (this.bClicked)
		{
			base.renderer.material.mainTexture = this._ClickTexture;
		}
		else
		{
			base.renderer.material.mainTexture = this._MainTexture;
		}
		this.bGreyEvent = false;
		this.timefactorGrey = 0f;
	}
	public void BurnningTexture()
	{
		this.bFeverDouble = true;
		base.renderer.material.mainTexture = this._DoubleTexture;
		// Expects a child named "burntime" that carries Script_FruitEffBurn.
		base.transform.FindChild("burntime").GetComponent<Script_FruitEffBurn>().SetOnBurnTime();
	}
	/// <summary>
	/// Restarts the burn effect without changing the texture or the doubled flag.
	/// </summary>
	public void BurnningTexture2()
	{
		base.transform.FindChild("burntime").GetComponent<Script_FruitEffBurn>().SetOnBurnTime();
	}
	public void RestoreBurnning()
	{
		this.bFeverDouble = false;
		// Resets to the main texture no matter what the selected or grey state is.
		base.renderer.material.mainTexture = this._MainTexture;
		base.transform.FindChild("burntime").GetComponent<Script_FruitEffBurn>().SetOffBurn();
	}
}
