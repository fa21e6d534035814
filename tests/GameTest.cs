/*
 * Base class for xUnit tests run against the host. The constructor registers the scene builders,
 * clears PlayerPrefs and Host.Errors, and redirects the console into a buffer. Dispose restores
 * the console and fails the test if any error was recorded, such as an exception in a tween
 * callback. Parallel runs are disabled because the console and the host's state are shared.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads its scene through Play's scene builders and reads what the game printed.
public abstract class GameTest : IDisposable
{
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		Host.Errors.Clear();
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		// The console is restored before the assertion, so a failing test does not leave output
		// redirected.
		Assert.Empty(Host.Errors);
	}

	protected string Output { get { return output.ToString(); } }

	protected static void Load(string scene, int frames = 1)
	{
		Application.LoadLevel(scene);
		Host.Step(frames);
	}

	protected static void Hold(KeyCode key, int frames)
	{
		Host.Press(key);
		Host.Step(frames);
		Host.Release(key);
	}

	protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	protected static void Click(string objectName, string method, object arg = null) { Host.Find(objectName).SendMessage(method, arg); }
}
