using UnityEngine;

/// <summary>
/// Root of the game scene. Enable starts the run; showing lifts Main's fade and input blocker,
/// hiding brings the fade back while the next scene loads.
/// </summary>
public class SceneGame : Scene
{
	public Game game;

	void Awake()
	{
		// Badge progress is read again as saved, each time the game scene loads.
		BadgeManager.Load();
	}

	public override void Enable()
	{
		game.StartGame();
	}

	public override void Show(UIShowHideGroup.UIOnShowHideDelegate onDone)
	{
		Main.HideFade();
		Main.BlockInput = false;
		base.Show(onDone);
	}

	public override void Hide(UIShowHideGroup.UIOnShowHideDelegate onDone)
	{
		Main.ShowFade();
		// Leaving ends the run: the world stops, so nothing is hit while the next scene loads.
		game.moveForward = false;
		base.Hide(onDone);
	}
}
