// Gives each test a fresh world: the engine stand-in reset, the player's levels and prefabs registered once.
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
}
