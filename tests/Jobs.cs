using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the game run as a player runs it: the example host's scenes and commands.
/// </summary>
public class Jobs
{
	/// <summary>
	/// Runs the commands and returns what they printed.
	/// </summary>
	static string Run(params string[] commands)
	{
		var output = new StringWriter();
		Console.SetOut(output);
		foreach (var c in commands)
			Program.Command(c);
		return output.ToString();
	}

	/// <summary>
	/// From the splash screen through the menus to the GamePlay scene of that level, before its first frame.
	/// </summary>
	static string Play(int level, params string[] commands)
	{
		Program.Start();
		Run("wait 1.1", "send Canvas BtnPlay", "send LevelSelection PressLevel " + level);
		for (var i = 0; i < 200 && !Run("wait 0.02").Contains("[scene] GamePlay"); i++) { }
		return Run(commands);
	}

	static GameObject Object(string name) => Engine.Objects.First(o => o.name == name && o.activeInHierarchy);

	[Fact]
	public void SplashLoadsTheMainMenuAfterOneSecondAndKeepsTheAdManager()
	{
		Program.Start();
		Assert.DoesNotContain("[scene] MainMenu", Run("wait 0.9"));
		Assert.Contains("[scene] MainMenu", Run("wait 0.2"));
		Assert.NotNull(Object("AdManager").GetComponent<AdManager>());
	}

	[Fact]
	public void HornAndSirenSound()
	{
		var output = Play(1, "wait 0.02", "send GameManager HornPlay", "send GameManager SirenPlay");
		Assert.Contains("[sound] horn\n[sound] siren", output);
	}
}
