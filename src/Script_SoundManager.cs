using UnityEngine;

/// <summary>
/// Plays the background music and the effect sounds. Lives on a persistent object; the option
/// screen and StartTitle turn music and effects on or off.
/// </summary>
public class Script_SoundManager : MonoBehaviour
{
	private static Script_SoundManager s_instance = null;
	public static Script_SoundManager Instance
	{
		get { return s_instance; }
	}
	
	AudioSource		sourceBGM;
	AudioSource		sourceEffect;
	
	bool			bOnBGM = true;
	bool			bOnEffect = true;
	
	void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		
		sourceBGM = gameObject.AddComponent<AudioSource>();
		sourceBGM.loop = true;
		sourceEffect = gameObject.AddComponent<AudioSource>();
	}
	
	AudioClip Clip(string name)
	{
		return (AudioClip)Resources.Load("Sound/" + name, typeof(AudioClip));
	}
	
	void PlayBGM(string name)
	{
		sourceBGM.clip = Clip(name);
		sourceBGM.pitch = 1f;
		// With the music turned off the track is only chosen; TurnONBGM does not start it.
		if(bOnBGM)
			sourceBGM.Play();
	}
	
	void PlayEffect(string name)
	{
		if(bOnEffect)
			sourceEffect.PlayOneShot(Clip(name));
	}
	
	// BGM
	public void Play_BGM01()			{ PlayBGM("BGM_Main"); }
	public void Play_BGM_GameSelect()	{ PlayBGM("BGM_GameSelect"); }
	public void Play_BGM_NetWait()		{ PlayBGM("BGM_NetWait"); }
	public void PLay_BGM_GameplaySgl()	{ PlayBGM("BGM_GamePlay"); }
	
	public void StopPlayBGM()
	{
		sourceBGM.Stop();
	}
	
	public void ResetPitch()
	{
		sourceBGM.pitch = 1f;
	}
	
	public void TurnONBGM()
	{
		bOnBGM = true;
		sourceBGM.mute = false;
	}
	
	public void TurnOFFBGM()
	{
		bOnBGM = false;
		sourceBGM.Stop();
		sourceBGM.mute = true;
	}
	
	public void TurnONEffect()
	{
		bOnEffect = true;
		sourceEffect.mute = false;
	}
	
	public void TurnOFFEffect()
	{
		bOnEffect = false;
		sourceEffect.mute = true;
	}
	
	// Effects
	public void Effect_MenuBtn()			{ PlayEffect("Eff_MenuBtn"); }
	public void Effect_PopupWindow()		{ PlayEffect("Eff_PopupWindow"); }
	public void Effect_CompFruits()			{ PlayEffect("Eff_CompFruits"); }
	public void Effect_AwardNRank()			{ PlayEffect("Eff_AwardNRank"); }
	public void Effect_GameOver()			{ PlayEffect("Eff_GameOver"); }
	public void Effect_GameStartGo()		{ PlayEffect("Eff_GameStartGo"); }
	public void Effect_LowerScore()			{ PlayEffect("Eff_LowerScore"); }
	public void Effect_RenewRecord()		{ PlayEffect("Eff_RenewRecord"); }
	public void Effect_RenewRecordAll()		{ PlayEffect("Eff_RenewRecordAll"); }
	public void Effect_Score()				{ PlayEffect("Eff_Score"); }
	public void Effect_SelectFruitPan()		{ PlayEffect("Eff_SelectFruitPan"); }
	public void Effect_SelectJuiceBtn()		{ PlayEffect("Eff_SelectJuiceBtn"); }
	public void Effect_ServingJuice()		{ PlayEffect("Eff_ServingJuice"); }
	public void Effect_ServGood(int type)	{ PlayEffect("Eff_ServGood" + type); }
	public void Effect_ServBad(int type)	{ PlayEffect("Eff_ServBad" + type); }
	
	/// <summary>
	/// The last seconds of a game: the music has been stopped by the caller and the alarm plays.
	/// </summary>
	public void Effect_TimeClose()			{ PlayEffect("Eff_TimeClose"); }
}
