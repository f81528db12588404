using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game clean, as the example does, on a saved-data folder of its own.</summary>
public abstract class GameTest : IDisposable
{
	private readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

	protected GameTest() { Start(); }

	/// <summary>Starts the program again over the same saved data.</summary>
	protected void Start()
	{
		EngineHost.Reset(dataPath);
		GameManager.AA = new GameAA();
		Scenes.Boot();
	}

	protected static void Play(string scene, float seconds = 0.1f)
	{
		SceneManager.LoadScene(scene);
		EngineHost.Run(seconds);
	}

	protected static T Find<T>() where T : Component { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>Steps frames until a real-time answer (an HTTP request) has come.</summary>
	protected static void Until(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
		{
			EngineHost.Step(1f / 60);
			Thread.Sleep(10);
		}
	}

	public void Dispose()
	{
		EngineHost.Reset(dataPath);
		if (Directory.Exists(dataPath))
			Directory.Delete(dataPath, true);
	}
}
