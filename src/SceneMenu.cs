using UnityEngine;
using Elrinex_CoopTheGoon.Localization;

/// <summary>
/// Root of the menu scene ("Menu"): connects the menus to each other and shows one at a time, with
/// the top bar on every menu but the main one.
/// </summary>
public class SceneMenu : Scene
{
	public MenuMain menuMain;
	public MenuLeaderboard menuLeaderboard;
	public MenuLogin menuLogin;
	public MenuRegister menuRegister;
	public MenuRegisterThanks menuRegisterThanks;
	public MenuSignIn menuSignIn;
	public MenuBadges menuBadges;
	public UIShowHide newsUI;
	public TopBar topBar;

	private Menu mCurrentMenu;
	private Menu mNextMenu;

	void Start()
	{
		menuMain.PlayGameDelegate = PlayGame;
		menuMain.GotoGameDelegate = PlayGame;
		menuMain.GotoLeaderboardDelegate = GotoLeaderboard;
		menuMain.GotoLoginDelegate = GotoLogin;
		menuMain.GotoRegisterDelegate = GotoRegister;
		menuLeaderboard.PlayGameDelegate = PlayGame;
		menuLeaderboard.GotoBadgesDelegate = GotoBadges;
		menuLogin.GotoRegisterDelegate = GotoRegister;
		menuLogin.GotoSignInDelegate = GotoSignIn;
		menuLogin.GotoMainDelegate = GotoMain;
		menuRegister.GotoRegisterThanksDelegate = GotoRegisterThanks;
		menuRegister.GotoMainDelegate = GotoMain;
		menuRegisterThanks.GotoMainDelegate = GotoMain;
		menuSignIn.GotoMainDelegate = GotoMain;
		topBar.OnClick = GotoMain;
	}

	public override void Enable()
	{
		topBar.uiCamera = Main.Camera;
		newsUI.HideImmediate();
		Backend.Instance.PerformCached();
		ArticleBubbleManager.LoadBatch(menuMain.OnLoadBatch);
	}

	/// <summary>
	/// Opens on the leaderboard when Load was asked for it, else on the main menu.
	/// </summary>
	public override void Show(UIShowHideGroup.UIOnShowHideDelegate onDone)
	{
		if (PlayerPrefs.GetString(DataFactory.MENU_ENTRY_POINT) == DataFactory.MENU_ENTRY_POINT_LEADERBOARD)
		{
			GotoMenu(menuLeaderboard);
		}
		else
		{
			GotoMenu(menuMain);
		}
		base.Show(onDone);
	}

	public override void Hide(UIShowHideGroup.UIOnShowHideDelegate onDone)
	{
		topBar.Hide();
		if (mCurrentMenu != null)
		{
			mCurrentMenu.Hide(onDone);
		}
		else
		{
			base.Hide(onDone);
		}
	}

	public override void Destruct()
	{
		CameraController.ResetFallthrough();
		base.Destruct();
	}

	/// <summary>
	/// The shown menu and the top bar fade out first; the next menu, with the top bar naming it,
	/// is shown when they are gone.
	/// </summary>
	private void GotoMenu(Menu menu)
	{
		mNextMenu = menu;
		topBar.Hide();
		if (mCurrentMenu != null)
		{
			mCurrentMenu.Hide(ShowNextMenu);
		}
		else
		{
			ShowNextMenu();
		}
	}

	private void ShowNextMenu()
	{
		mCurrentMenu = mNextMenu;
		if (mCurrentMenu != menuMain)
		{
			topBar.label = Globalizer.GetLocalizedPhrase(mCurrentMenu.menuName);
			topBar.Show();
		}
		CameraController.SetFallthroughTo(mCurrentMenu.gameObject);
		mCurrentMenu.Show();
	}

	private void PlayGame()
	{
		Main.LoadGame();
	}

	private void GotoMain()
	{
		GotoMenu(menuMain);
	}

	private void GotoLeaderboard()
	{
		GotoMenu(menuLeaderboard);
	}

	private void GotoLogin()
	{
		GotoMenu(menuLogin);
	}

	private void GotoRegister()
	{
		GotoMenu(menuRegister);
	}

	private void GotoRegisterThanks()
	{
		GotoMenu(menuRegisterThanks);
	}

	private void GotoSignIn()
	{
		GotoMenu(menuSignIn);
	}

	private void GotoBadges()
	{
		GotoMenu(menuBadges);
	}
}
