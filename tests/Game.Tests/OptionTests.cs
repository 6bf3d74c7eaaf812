using UnityEngine;
using Xunit;

/// <summary>The option screen (sound, language, nickname, accounts, support) and the help pages.</summary>
public class OptionTests
{
	// From the main menu's Option button to the option screen.
	static void OpenOptions(Run run)
	{
		run.Click(388, 586);
		Assert.True(run.Until("SC_Option"));
		run.Frames(3);
	}

	static AudioSource Music { get { return Script_SoundManager.Instance.gameObject.GetComponents<AudioSource>()[0]; } }

	[Fact]
	public void MusicAndEffectsTurnedOffStayOffOnTheNextStart()
	{
		Run first = Run.Veteran();
		using (first)
		{
			first.LogIn();
			Assert.True(Music.isPlaying);
			OpenOptions(first);
			first.Click(356, 171);
			first.Click(669, 171);
			first.Frames(2);
			string screen = first.Screen();
			Assert.Contains("Button (282,141,148,60) On", screen);
			Assert.Contains("Button (595,141,148,60) On", screen);
			Assert.False(Music.isPlaying);
			Assert.True(Script_SoundManager.Instance.gameObject.GetComponents<AudioSource>()[1].mute);
			first.KeepPrefs = true;
		}
		using (Run second = new Run(first))
		{
			second.LogIn();
			Assert.False(Music.isPlaying);
			Assert.True(Music.mute);
			OpenOptions(second);
			Assert.Contains("Button (282,141,148,60) On", second.Screen());
			// Music on again starts the menu track.
			second.Click(356, 171);
			second.Frames(1);
			Assert.True(Music.isPlaying);
			Assert.Equal("Sound/BGM_Main", Music.clip.name);
			Assert.Contains("Button (282,141,148,60) Off", second.Screen());
			Assert.Empty(second.Errors);
		}
	}

	[Fact]
	public void JapaneseChosenInTheOptionsRenamesTheScreensAndStaysOnTheNextStart()
	{
		Run first = Run.Veteran();
		using (first)
		{
			first.LogIn();
			OpenOptions(first);
			first.Click(356, 361);
			// The language window: ko, en (the current one, a box), ja.
			Assert.Contains("Box (362,284,197,60)", first.Screen());
			first.Click(460, 410);
			first.Frames(3);
			string screen = first.Screen();
			Assert.Contains("Button (282,237,148,60) ヘルプ", screen);
			Assert.Contains("Label (212,449,156,37) ニックネーム", screen);
			string log = first.Output.ToString();
			Assert.Contains("/google/lvmission.php?AppCenterID=T-100001&GoogleID=g-100001&FacebookID=&Lang=2", log);
			Assert.Contains("/google/notice.php?AppCenterID=T-100001&GoogleID=g-100001&Lang=2", log);
			// Back in the main menu its texts come from the Japanese assets too.
			first.Click(816, 520);
			Assert.True(first.Until("SC_MainMenu"));
			first.Frames(3);
			Assert.Contains("Label (330,184,200,38) ベスト", first.Screen());
			Assert.Empty(first.Errors);
			first.KeepPrefs = true;
		}
		using (Run second = new Run(first))
		{
			second.LogIn();
			Assert.Contains("Label (330,184,200,38) ベスト", second.Screen());
			Assert.Contains("&Lang=2", second.Output.ToString());
			OpenOptions(second);
			// Korean from the same window.
			second.Click(356, 361);
			Assert.Contains("Box (362,381,197,60)", second.Screen());
			second.Click(460, 216);
			second.Frames(2);
			Assert.Contains("Button (282,331,148,60) 언어", second.Screen());
			Assert.Equal("ko", PlayerPrefs.GetString("locale"));
			Assert.Empty(second.Errors);
		}
	}
}
