using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The program's start: the title, the terms, sign-in and the login that lands in the main menu.</summary>
public class LoginTests
{
	// The two accept buttons of the terms popup, on a 960x640 screen.
	static void AcceptTerms(Run run)
	{
		run.Click(480, 300);
		run.Click(480, 570);
	}

	[Fact]
	public void NewPlayerAcceptsTheTermsAndLandsInTheMainMenuWithTheServersValues()
	{
		using (Run run = new Run())
		{
			PlayerState player = run.Host.Server.Player(run.Host.Java.AppCenterId);
			player.Jewels = 37;
			player.Coins = 1234;
			player.Apples = 3;
			player.Level = 4;
			run.Frames(40);
			Assert.Contains("I agree to the terms of service", run.Screen());
			// The login waits for the terms.
			Assert.DoesNotContain("first.php", run.Output.ToString());

			AcceptTerms(run);
			run.Frames(60);
			Assert.Equal("SC_Mainmenu", Engine.LoadedScene);
			string log = run.Output.ToString();
			Assert.Contains("GET /google/common/first.php?AppCenterID=T-100001&GoogleID=g-100001", log);
			Assert.Contains("GET /google/main.php?AppCenterID=T-100001", log);
			Assert.Contains("GET /google/nickname.php?", log);
			List<int> numbers = run.Numbers("cntNum");
			Assert.Contains(37, numbers);
			Assert.Contains(1234, numbers);
			Assert.Contains(3, numbers);
			Assert.Equal(4, gameManager.instance._MyLv);
			Assert.Empty(run.Errors);
		}
	}

	[Fact]
	public void TermsAcceptedOnceAreNotAskedOnTheNextStart()
	{
		Run first = new Run();
		using (first)
		{
			first.Frames(40);
			AcceptTerms(first);
			first.Frames(10);
			first.KeepPrefs = true;
		}
		using (Run second = new Run(first))
		{
			second.Frames(40);
			Assert.DoesNotContain("I agree to the terms of service", second.Screen());
			Assert.Contains("first.php", second.Output.ToString());
		}
	}

	[Fact]
	public void RefusedLoginShowsTheLoginErrorAndStaysOnTheTitle()
	{
		using (Run run = new Run())
		{
			run.Host.Server.Player(run.Host.Java.AppCenterId).LoginRefused = true;
			run.Frames(40);
			AcceptTerms(run);
			run.Frames(90);
			Assert.Equal("SC_Title", Engine.LoadedScene);
			Assert.DoesNotContain("main.php", run.Output.ToString());
			Assert.Contains(LoginFailedText, run.Screen());
			// Refused once: the login is not retried until the popup's OK.
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(run.Output.ToString(), "first.php"));
		}
	}

	[Fact]
	public void NoServerShowsTheRetryPopup()
	{
		using (Run run = new Run())
		{
			run.Host.Server.Dispose();
			run.Frames(40);
			AcceptTerms(run);
			run.Frames(90);
			Assert.Equal("SC_Title", Engine.LoadedScene);
			Assert.Contains(LoginFailedText, run.Screen());
		}
	}

	[Fact]
	public void AnErrorPageInPlaceOfTheLoginReplyShowsTheLoginError()
	{
		using (Run run = new Run())
		using (HttpListener page = new HttpListener())
		{
			// A server that answers every request with an HTML error page.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			string address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			page.Prefixes.Add("http://" + address + "/");
			page.Start();
			new Thread(() =>
			{
				byte[] body = Encoding.UTF8.GetBytes("<html><body>Internal Server Error</body></html>");
				try
				{
					while (true)
					{
						HttpListenerContext context = page.GetContext();
						context.Response.OutputStream.Write(body, 0, body.Length);
						context.Response.Close();
					}
				}
				catch (Exception) { }
			}) { IsBackground = true }.Start();
			Environment.SetEnvironmentVariable("GAME_SERVER", address);

			run.Frames(40);
			AcceptTerms(run);
			run.Frames(90);
			Assert.Equal("SC_Title", Engine.LoadedScene);
			Assert.Contains(LoginFailedText, run.Screen());
			Assert.Empty(run.Errors);
		}
	}

	// PopXML_en PopPause msg 3: the title's login-failed popup, whose OK tries again.
	const string LoginFailedText = "Could not log in. Please try again.";
}
