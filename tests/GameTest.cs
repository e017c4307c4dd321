// Base of the tests: a fresh engine, empty PlayerPrefs, the start's scenes, and the tagged output.
using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
		Engine.Reset();
		PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests.prefs.json");
		PlayerPrefs.Reload();
		PlayerPrefs.DeleteAll();
		Scenes.Register();
	}

	protected void Load(string scene)
	{
		Engine.LoadLevel(scene);
		Engine.Step();
	}

	protected static void Do(string command) { Host.Run(command); }

	/// <summary>What the game printed so far; Forget starts afresh.</summary>
	protected string Output { get { return output.ToString(); } }
	protected void Forget() { output.GetStringBuilder().Clear(); }

	protected static T Find<T>(string name) where T : Component { return Engine.FindAny(name).GetComponent<T>(); }

	public void Dispose()
	{
		Console.SetOut(console);
	}
}
