/*
 * Scene loader and loading spinner reached through static methods on the last Load whose Awake
 * ran. Menu, MenuLeaderboard and Game store a menu entry point where relevant, start an additive
 * level load on that instance and return a scene name; the optional OnLoad callback runs once
 * Unity reports loading finished. ShowSpinner and HideSpinner fade the spinner and its background
 * in and out, keeping Main.BlockInput set while it shows.
 */
using UnityEngine;
using System.Collections;

public class Load : MonoBehaviour
{
	public UISprite spinner;
	public UISlicedSprite background;
	
	private Color mTransparent = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	
	static Load mInstance;
	
	public delegate void OnProgress(float progress);
	public delegate void OnLoad();
	
	// Iniatialize -------------------
	void Awake()
	{
		// Every static method goes through this reference, so calling one before any Load has
		// woken throws a NullReferenceException.
		mInstance = this;

        // Overwrites any stored entry point with the main-menu value whenever a Load wakes.
        PlayerPrefs.SetString(DataFactory.MENU_ENTRY_POINT, DataFactory.MENU_ENTRY_POINT_MAIN);
	}
	
	// Public ------------------------
	public static string Menu(OnProgress OnProgressDelegate = null, OnLoad OnLoadDelegate = null)
	{
        PlayerPrefs.SetString(DataFactory.MENU_ENTRY_POINT, DataFactory.MENU_ENTRY_POINT_MAIN);

        if (IsIpad)
            mInstance.StartCoroutine(mInstance.LoadAdditiveAsync(DataFactory.SCENE_MENU, OnProgressDelegate, OnLoadDelegate));
		else
            mInstance.StartCoroutine(mInstance.LoadAdditiveAsync(DataFactory.SCENE_MENU_IPHONE, OnProgressDelegate, OnLoadDelegate));

        return DataFactory.SCENE_MENU;
	}

    public static string MenuLeaderboard(OnProgress OnProgressDelegate = null, OnLoad OnLoadDelegate = null)
    {
        PlayerPrefs.SetString(DataFactory.MENU_ENTRY_POINT, DataFactory.MENU_ENTRY_POINT_LEADERBOARD);

        if (IsIpad)
            mInstance.StartCoroutine(mInstance.LoadAdditiveAsync(DataFactory.SCENE_MENU, OnProgressDelegate, OnLoadDelegate));
        else
            mInstance.StartCoroutine(mInstance.LoadAdditiveAsync(DataFactory.SCENE_MENU_IPHONE, OnProgressDelegate, OnLoadDelegate));

        return DataFactory.SCENE_MENU;
    }
	
	public static string Game(OnProgress OnProgressDelegate = null, OnLoad OnLoadDelegate = null)
	{
        mInstance.StartCoroutine(mInstance.LoadAdditiveAsync(DataFactory.SCENE_GAME, OnProgressDelegate, OnLoadDelegate));

        return DataFactory.SCENE_GAME;
	}
	
	// Private -----------------------
	private IEnumerator LoadAdditiveAsync (string levelName, OnProgress OnProgressDelegate, OnLoad OnLoadDelegate)
	{
		Application.LoadLevelAdditive (levelName);

		// Polls once per frame until Application.isLoadingLevel clears, then fires OnLoad if one
		// was given.
		while(Application.isLoadingLevel)
		{
			yield return null;
		}
        
		if(OnLoadDelegate != null)
			OnLoadDelegate();
	}
	
	private static bool IsIpad { get { if(Application.isEditor) return true; return true; } }

	// -------------------------------
	// Spinner
	// -------------------------------
	public static void ShowSpinner()
	{
        Main.BlockInput = true;
		
		mInstance.spinner.gameObject.SetActiveRecursively(true);
		mInstance.background.gameObject.SetActiveRecursively(true);
		
		// Both start fully transparent and tween to white over 0.5 s, giving a half-second
		// fade-in.
		mInstance.spinner.color = mInstance.mTransparent;
		mInstance.background.color = mInstance.mTransparent;
		TweenColor.Begin(mInstance.spinner.gameObject, 0.5f, Color.white); 
		TweenColor.Begin(mInstance.background.gameObject, 0.5f, Color.white); 
	}
	
	public static void HideSpinner()
	{	
		// Only hides while the spinner is active, so a call on an already hidden spinner starts no
		// fade.
		if(mInstance.spinner.gameObject.active)
			mInstance.StartCoroutine(mInstance.DoHideSpinner());
	}
	
	private IEnumerator DoHideSpinner()
	{
		TweenColor.Begin(spinner.gameObject, 0.5f, mTransparent); 
		TweenColor.Begin(background.gameObject, 0.5f, mTransparent); 
		
		// The wait matches the 0.5 s fade-out, so the objects are deactivated and input unblocked
		// only after they turn invisible.
		yield return new WaitForSeconds(0.5f);
		
		spinner.gameObject.SetActiveRecursively(false);
		background.gameObject.SetActiveRecursively(false);
        Main.BlockInput = false;
    }
}
