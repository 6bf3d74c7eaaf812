/*
 * Drives the option screen and the help pages through a Run by clicking screen points, stepping
 * frames and checking the screen dump, the request log and the player's state. Settings tests use
 * two runs: the first sets KeepPrefs before it is disposed, and a second Run built from it logs in
 * again to show the choice survived a restart. The help tests check which scene each help page's
 * close button or back key returns to, depending on where help was opened.
 */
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

	/// <summary>
	/// Index 0 is taken as the music source; the effects test reads index 1 of the same array, so
	/// both checks depend on that component order.
	/// </summary>
	static AudioSource Music { get { return Script_SoundManager.Instance.gameObject.GetComponents<AudioSource>()[0]; } }

	[Fact]
	public void MusicAndEffectsTurnedOffStayOffOnTheNextStart()
	{
		// Declared outside the using so the disposed run can still seed the second Run below.
		Run first = Run.Veteran();
		using (first)
		{
			first.LogIn();
			Assert.True(Music.isPlaying);
			OpenOptions(first);
			first.Click(356, 171);
			// Music toggle, then effects toggle; a button's label names what the next press does,
			// so both read "On" once switched off.
			first.Click(669, 171);
			first.Frames(2);
			string screen = first.Screen();
			Assert.Contains("Button (282,141,148,60) On", screen);
			Assert.Contains("Button (595,141,148,60) On", screen);
			Assert.False(Music.isPlaying);
			Assert.True(Script_SoundManager.Instance.gameObject.GetComponents<AudioSource>()[1].mute);
			// Set before disposal so the preferences written by the toggles are kept for the next
			// run.
			first.KeepPrefs = true;
		}
		using (Run second = new Run(first))
		{
			second.LogIn();
			Assert.False(Music.isPlaying);
			// After the restart the music is both stopped and muted, not only silent.
			Assert.True(Music.mute);
			OpenOptions(second);
			Assert.Contains("Button (282,141,148,60) On", second.Screen());
			// Music on again starts the menu track.
			second.Click(356, 171);
			second.Frames(1);
			Assert.True(Music.isPlaying);
			Assert.Equal("Sound/BGM_Main", Music.clip.name);
			// The label flips back to "Off" now that music plays.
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
			// Korean, English and Japanese rows sit at y 216, about 314 and 410; the box at y 284
			// spans the English row, and this click picks Japanese.
			first.Click(460, 410);
			first.Frames(3);
			string screen = first.Screen();
			Assert.Contains("Button (282,237,148,60) ヘルプ", screen);
			Assert.Contains("Label (212,449,156,37) ニックネーム", screen);
			string log = first.Output.ToString();
			// The language goes to the server as Lang: 2 for Japanese here, 1 for English and 0
			// for Korean in the other tests.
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
			// Now the box at y 381 spans the Japanese row, the one kept from the first run.
			Assert.Contains("Box (362,381,197,60)", second.Screen());
			second.Click(460, 216);
			second.Frames(2);
			Assert.Contains("Button (282,331,148,60) 언어", second.Screen());
			// Korean is saved under the "locale" key as "ko".
			Assert.Equal("ko", PlayerPrefs.GetString("locale"));
			Assert.Empty(second.Errors);
		}
	}

	// Clears the nickname field ("Tester", the device's name) and types the text into it.
	static void TypeNick(Run run, string text)
	{
		run.Click(470, 467);
		// Six backspaces, one per letter of the device name "Tester", empty the field before the
		// text is typed.
		run.Host.Execute("type \\b\\b\\b\\b\\b\\b" + text);
		run.Frames(1);
	}

	[Fact]
	public void NicknameChangedIsCutToEightLettersSentToTheServerAndKept()
	{
		Run first = Run.Veteran();
		using (first)
		{
			first.LogIn();
			OpenOptions(first);
			// The field takes twelve letters; the change keeps eight.
			TypeNick(first, "JuiceMaster99");
			// Thirteen letters typed and twelve shown: the field stops at twelve.
			Assert.Contains("TextArea (370,449,202,37) JuiceMaster9", first.Screen());
			first.Click(669, 467);
			first.Frames(3);
			// Confirming keeps only the first eight letters, and the NickName parameter carries
			// those eight, encoded and URL-escaped.
			Assert.Contains("TextArea (370,449,202,37) JuiceMas", first.Screen());
			Assert.Contains("GET /google/nickname.php?AppCenterID=T-100001&GoogleID=g-100001&NickName=SnVpY2VNYXM%3D&Lang=1", first.Output.ToString());
			Assert.Equal("JuiceMas", first.Player.NickName);
			Assert.Empty(first.Errors);
			first.KeepPrefs = true;
		}
		using (Run second = new Run(first))
		{
			second.LogIn();
			// The kept name is sent again at the second login.
			Assert.Contains("NickName=SnVpY2VNYXM%3D", second.Output.ToString());
			OpenOptions(second);
			Assert.Contains("TextArea (370,449,202,37) JuiceMas", second.Screen());
		}
	}

	[Fact]
	public void EmptyNicknameIsRefusedByTheServerAndANameLeftByCloseIsNotSent()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			OpenOptions(run);
			TypeNick(run, "");
			run.Click(669, 467);
			run.Frames(3);
			// An empty NickName is still sent; the server keeps "Tester".
			Assert.Contains("NickName=&Lang=1", run.Output.ToString());
			Assert.Equal("Tester", run.Player.NickName);
			// A name typed and left by the close button is kept on the device only.
			TypeNick(run, "Kiwi");
			// The close button, not the change button, leaves with "Kiwi" typed.
			run.Click(816, 520);
			Assert.True(run.Until("SC_MainMenu"));
			// The typed name reaches the local user id and the UserNick preference, while the
			// server's record stays "Tester".
			Assert.Equal("Kiwi", gameManager.instance._MyUserID);
			Assert.Equal("Kiwi", PlayerPrefs.GetString("UserNick"));
			Assert.DoesNotContain("S2l3aQ==", run.Output.ToString());
			Assert.Equal("Tester", run.Player.NickName);
		}
	}

	[Fact]
	public void AccountsWindowSignsOutOfGoogleAndInAndOutOfFacebook()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			OpenOptions(run);
			// The accounts window has the Google row at y 206 and the Facebook row at y 366.
			run.Click(669, 361);
			string screen = run.Screen();
			Assert.Contains("Button (362,206,197,60) Sign Out", screen);
			Assert.Contains("Button (362,366,197,60) Sign In", screen);

			// Google sign-out goes through the Java bridge's signOut and clears the Google id.
			run.Click(460, 236);
			run.Frames(2);
			Assert.Contains("signOut()", run.Host.Java.Calls);
			Assert.Contains("Button (362,206,197,60) Sign In", run.Screen());
			Assert.Equal("", gameManager.instance._IDForGoogle);

			// Facebook: the id is tied to the account through first.php, and the menu is not reloaded.
			run.Click(460, 396);
			run.Frames(5);
			// GoogleID is empty in first.php because Google was signed out just before, so this
			// step's order matters.
			Assert.Contains("GET /google/common/first.php?AppCenterID=T-100001&GoogleID=&FacebookID=100000000000001", run.Output.ToString());
			Assert.Equal("100000000000001", run.Player.FacebookId);
			Assert.Equal("SC_Option", Engine.LoadedScene);
			Assert.Contains("Button (362,366,197,60) Sign Out", run.Screen());
			// A second press on the Facebook row signs out and clears the Facebook id.
			run.Click(460, 396);
			run.Frames(1);
			Assert.Contains("Button (362,366,197,60) Sign In", run.Screen());
			Assert.Equal("", gameManager.instance._IDForFacebook);

			// Google sign-in restores "g-100001" without opening the achievements view.
			run.Click(460, 236);
			run.Frames(2);
			Assert.Contains("Button (362,206,197,60) Sign Out", run.Screen());
			Assert.Equal("g-100001", gameManager.instance._IDForGoogle);
			Assert.DoesNotContain("showAchievements()", run.Host.Java.Calls);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void SupportOpensTheSupportPageForThePlayerInTheChosenLanguage()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			OpenOptions(run);
			// Support opens the page with Lang=1, English at this point.
			run.Click(669, 267);
			Assert.Contains("open http://203.0.113.10:4000/google/cs/main.php?AppCenterID=T-100001&GoogleID=g-100001&Lang=1", run.Output.ToString());
			// After a language change the page is asked for in that language.
			run.Click(356, 361);
			// Language window, then its Korean row; the next Support press asks for Lang=0.
			run.Click(460, 216);
			run.Frames(2);
			run.Click(669, 267);
			Assert.Contains("open http://203.0.113.10:4000/google/cs/main.php?AppCenterID=T-100001&GoogleID=g-100001&Lang=0", run.Output.ToString());
			Assert.Equal("SC_Option", Engine.LoadedScene);
		}
	}

	/// <summary>
	/// The two help arrows' dump entries; a missing left or right arrow marks the first or last
	/// page.
	/// </summary>
	const string HelpLeft = "Button (27,247,64,161)";
	const string HelpRight = "Button (868,247,64,161)";

	[Fact]
	public void HelpFromTheOptionsPagesThroughItsPagesAndClosesBackToTheOptions()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			OpenOptions(run);
			run.Click(356, 267);
			Assert.True(run.Until("SC_HelpPage"));
			run.Frames(1);
			string screen = run.Screen();
			Assert.Contains("Label (285,100,620,48) How to Play", screen);
			Assert.Contains("Label (100,270,340,40) Serve Guests", screen);
			Assert.Contains("Label (94,440,780,80) Match again before the gauge runs out to build a combo.", screen);
			// The first page has no left arrow.
			Assert.DoesNotContain(HelpLeft, screen);
			// Nine right-arrow presses end on the last page, "Lucky Mixer", which has no right
			// arrow.
			for (int i = 0; i < 9; i++)
				run.Click(900, 320);
			run.Frames(1);
			screen = run.Screen();
			Assert.Contains("Label (255,100,650,48) Lucky Mixer", screen);
			Assert.DoesNotContain(HelpRight, screen);
			// One step back lands on "Rewards", and the right arrow shows again.
			run.Click(59, 320);
			run.Frames(1);
			screen = run.Screen();
			Assert.Contains("Label (255,100,650,48) Rewards", screen);
			Assert.Contains(HelpRight, screen);
			// Help opened from the options closes back to them.
			run.Click(910, 590);
			Assert.True(run.Until("SC_Option"));
			// The back key goes the same way.
			run.Frames(3);
			run.Click(356, 267);
			Assert.True(run.Until("SC_HelpPage"));
			// The back key returns to the same scene as the close button.
			run.Host.Execute("back");
			Assert.True(run.Until("SC_Option"));
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void HelpFromTheShopsCharacterOpensTheCharacterPageAndClosesBackToTheCharacters()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			run.Click(270, 590);
			Assert.True(run.Until("SC_Shop"));
			run.Frames(3);
			// Opens the shop's character tab, then the help "?" at (900,255).
			run.Click(46, 330);
			run.Frames(2);
			run.Click(900, 255);
			Assert.True(run.Until("SC_HelpPage"));
			run.Frames(1);
			string screen = run.Screen();
			Assert.Contains("Label (255,100,650,48) Characters", screen);
			Assert.Contains("Use dew or jewels to level up a character.", screen);
			run.Click(910, 590);
			// Closing returns to the shop with its character list, "Berry" shown.
			Assert.True(run.Until("SC_Shop"));
			run.Frames(3);
			Assert.Contains("Label (419,120,200,35) Berry", run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void HelpFromGameSelectsHPPopupShowsTheHPPageAndClosesBackToGameSelect()
	{
		using (Run run = Run.Veteran())
		{
			GameSelectTests.Open(run);
			// Opens the HP popup from game select.
			run.Click(190, 500);
			run.Frames(2);
			// The HP popup's "?" (help code 5).
			run.Click(300, 180);
			Assert.True(run.Until("SC_HelpPage"));
			run.Frames(1);
			Assert.Contains("Label (255,100,650,48) Character HP", run.Screen());
			run.Click(910, 590);
			// Help code 5 closes back to game select, not to the options.
			Assert.True(run.Until("SC_GameSelect"));
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void HelpFromTheMainMenusMixerShowsTheMixerPageAndReturnsToTheOptions()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			// Opens the mixer from the main menu's top corner; its "?" follows.
			run.Click(80, 30);
			run.Frames(2);
			run.Click(150, 200);
			Assert.True(run.Until("SC_HelpPage"));
			run.Frames(1);
			Assert.Contains("Label (255,100,650,48) Lucky Mixer", run.Screen());
			// Only the help codes 4, 5, 7 and 17 lead elsewhere; the mixer's 9 goes to the options.
			run.Host.Execute("back");
			Assert.True(run.Until("SC_Option"));
			Assert.Empty(run.Errors);
		}
	}
}
