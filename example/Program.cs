using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as its engine would: dotnet run --project example [scene] [seconds]. Runs frames
/// at 60 per second of game time; saved data goes to PERSISTENT_DATA_PATH when it is set.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Boot();
		SceneManager.LoadScene(args.Length > 0 ? args[0] : "Intro");
		EngineHost.Run(args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 8);
	}
}
