// The levels and prefabs a Unity build would load; each area lays out its own in its own file.
public static partial class Levels
{
	public static void RegisterAll()
	{
		RegisterPrefabs();
		RegisterBoot();
		RegisterMain();
		RegisterMenu();
		RegisterGame();
	}

	static partial void RegisterPrefabs();
	static partial void RegisterBoot();
	static partial void RegisterMain();
	static partial void RegisterMenu();
	static partial void RegisterGame();
}
