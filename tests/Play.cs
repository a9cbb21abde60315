using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one running game, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the example host's commands, as a player at its standard input would.
static class Play
{
	public static StringWriter log;

	public static GamePlayManagerScript game { get { return Globals.gamePlayManagerScript; } }

	public static void Title()
	{
		log = new StringWriter();
		Console.SetOut(log);
		Program.Start();
	}

	// From the title to the game, with the WELCOME hint open.
	public static void MainScene()
	{
		Title();
		Do("click 0 0", "wait 0.8");
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Program.Do(command);
	}

	public static WelcomeScript Popup()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(WelcomeScript)).Cast<WelcomeScript>().FirstOrDefault();
	}

	// Runs the game, closing each popup once it is typed out, until done() holds.
	public static void Run(Func<bool> done)
	{
		for (int i = 0; !done(); i++)
		{
			Assert.True(i < 3000, "the game did not get there");
			Do("wait 0.1");
			if (Popup() != null && Popup().finished)
				Do("click -3 -3");
		}
	}

	public static void Close()
	{
		WelcomeScript popup = Popup();
		Run(() => popup == null);
	}

	public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

	public static string Text(string name) { return Get<Text>(name).text; }
}
