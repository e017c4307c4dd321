// Base of the tests: a fresh engine, empty PlayerPrefs, the start's scenes, and the tagged output.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	/// <summary>Every static field of the game as a new start has it, so each test starts the game afresh.</summary>
	static readonly List<(FieldInfo field, object value)> statics = typeof(GameManager).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		.Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains('<'))
		.Select(f => (f, f.GetValue(null))).ToList();

	protected GameTest()
	{
		Console.SetOut(output);
		Engine.Reset();
		foreach (var (field, value) in statics)
		{
			field.SetValue(null, value);
			value?.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(value, null);
		}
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
