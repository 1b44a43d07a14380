// Gives each test a fresh world (the engine stand-in reset, the player's levels and prefabs registered once), and the steps several tests share.
using UnityEngine;

public static class Harness
{
	static bool sRegistered;

	public static void NewWorld()
	{
		Engine.Reset();
		if (!sRegistered)
		{
			sRegistered = true;
			Levels.RegisterAll();
		}
	}

	public static bool Shown(string path)
	{
		GameObject go = Engine.Find(path);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// A fresh world at the Main level, which loads the Game level; on a first start it waits at the tutorial.
	/// </summary>
	public static Game StartGameLevel()
	{
		NewWorld();
		Application.LoadLevelAdditive("Main");
		Engine.Step(2);
		Main.LoadGame();
		Xunit.Assert.True(Engine.RunUntil(() => Shown("Game/HUD/Tutorial01"), 30));
		return Object.FindObjectOfType(typeof(Game)) as Game;
	}

	public static bool SignedUp(string email, string name, string password)
	{
		bool? created = null;
		User.Instance.CreateUsingEmail(email, name, password, false, ok => created = ok);
		Engine.RunUntil(() => created != null);
		return created == true;
	}
}
