using System.IO;
using UnityEngine;
using Xunit;

public class NetPlayTests
{
	static void Dump(Run run, string name) { File.WriteAllText("/tmp/n89/" + name + ".txt", run.Screen() + "\n" + string.Join("\n", run.Errors)); }

	[Fact]
	public void Explore()
	{
		using (Run run = Run.Veteran())
		{
			run.LogIn();
			run.Click(830, 470);
			run.Until("SC_GameSelect");
			run.Frames(10);
			Dump(run, "gs");
			run.Click(783, 160);
			run.Frames(10);
			Dump(run, "gs2");
			run.Click(50, 340);
			run.Frames(5);
			Dump(run, "gsnet");
			run.Click(850, 335);
			run.Frames(2);
			run.Click(770, 510);
			run.Frames(40);
			Dump(run, "ready");
			run.Click(880, 560);
			run.Until("SC_Game_Net_WaitingRoom");
			run.Frames(20);
			Dump(run, "wait1");
			run.Frames(150);
			Dump(run, "wait2");
			run.Until("SC_Play_Net");
			run.Frames(30);
			Dump(run, "play1");
			run.Frames(200);
			Dump(run, "play2");
			run.Frames(1600);
			Dump(run, "play3");
			run.Frames(200);
			Dump(run, "play4");
			run.Until("SC_Challenge", 600);
			run.Frames(60);
			Dump(run, "ch1");
			File.WriteAllText("/tmp/n89/out.txt", run.Output.ToString());
		}
	}
}
