/*
 * Controls scene flow for the persistent main scene: it switches between menu, leaderboard menu
 * and game content, shows a "did you know" fact and the earth during the switch, and offers static
 * helpers that use the one registered instance. LoadScene blocks input and asks the current scene
 * to hide, with Show as the callback. DoShow fades the fact in, waits three seconds, and then
 * DoLoad destructs the old scene and starts the load. OnLoad then waits for the new scene's root
 * component, fades the fact out, and enables and shows the scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Main : MonoBehaviour
{
	public enum SceneToLoad
	{
		Menu,
		MenuLeaderboard,
		Game,
	}
	
	public GameObject	earth;
	public UIShowHide	earthShowHide;
	
	public UIShowHide[] fadeOutShowHides;
	
	public Camera		mainCamera;
	
	public UILabel		labelDidYouKnow;
	
	public BoxCollider	blocker;
	
	public UICamera		inputCamera;
	
	public int 			targetFrameRate = 60;
			
	private static Main	mInstance;
	private SceneMenu	mCurrentSceneMenu;
    private SceneGame   mCurrentSceneGame;

    private string 		mCurrentSceneName;
	private SceneToLoad	mSceneToLoad;
	
	private Color		mLabelDidYouKnowOriginalColor;
	private Color		mLabelDidYouKnowAlphaZeroColor;

    void Awake()
    {
        // The first start is tracked once and turns the extra tutorial on; every later start turns
        // it off.
        if (TransportersSettings.InitialStart)
        {
            Tracking.Track(Tracking.Point.FirstStart);
            TransportersSettings.InitialStart = false;
            TransportersSettings.ShowExtraTutorial = true;
        }
        else
        {
            TransportersSettings.ShowExtraTutorial = false;
        }

        System.DateTime timeNow = System.DateTime.Now;
        System.DateTime timePlayed;

        // An empty value falls back to a fixed, long-past date, so the 30-day check below turns
        // the tutorial on.
        if (TransportersSettings.LastTimePlayed == string.Empty)
        {
            timePlayed = new System.DateTime(2000, 1, 1);
        }
        else
        {
            timePlayed = System.DateTime.Parse(TransportersSettings.LastTimePlayed);
        }

        // For example, a last play 31 days ago gives TotalDays above 30 and shows the tutorial;
        // exactly 30.0 days does not.
        if ((timeNow - timePlayed).TotalDays > 30)
        {
            TransportersSettings.ShowTutorial = true;
        }
        else
        {
            TransportersSettings.ShowTutorial = false;
        }

        // Written with the default ToString and read back with DateTime.Parse; both use the
        // current culture.
        TransportersSettings.LastTimePlayed = timeNow.ToString();
        TransportersSettings.Refresh();
        BlackBox.ResetCheatDetection();

        // A second instance logs an error and then still replaces mInstance.
        if (mInstance != null)
        {
            Debug.LogError("Main.Awake: Only one instance allowed!");
        }

        mInstance = this;

        // Both colors start as the label's color; the copy with alpha 0 is the fade-out target,
        // and the original is the fade-in target.
        mLabelDidYouKnowOriginalColor = labelDidYouKnow.color;
        mLabelDidYouKnowAlphaZeroColor = labelDidYouKnow.color;
        mLabelDidYouKnowAlphaZeroColor.a = 0;

        labelDidYouKnow.color = mLabelDidYouKnowAlphaZeroColor;
        labelDidYouKnow.enabled = false;

        labelDidYouKnow.gameObject.SetActive(false);

        Application.targetFrameRate = targetFrameRate;

        Shader.WarmupAllShaders();
    }
	
	void Start()
	{
		// A scene is loaded only when none is loaded yet and the active level's name equals this
		// object's name; the scene index comes from PlayerPrefs, and the default 0 means Menu.
		if (mCurrentSceneMenu == null && mCurrentSceneGame == null && Application.loadedLevelName == name)
		{
			
			LoadScene((SceneToLoad) PlayerPrefs.GetInt("sceneThatMainShouldLoadOnStart", 0));
		}
		ShowEarth(true);
	}
	
	/// <summary>
	/// The current scene, if there is one, hides first and then calls Show; with no scene, Show
	/// runs at once.
	/// </summary>
	public void LoadScene(SceneToLoad sceneToLoad)
	{
		BlockInput = true;
		mSceneToLoad = sceneToLoad;
        if (mCurrentSceneMenu != null)
        {
            mCurrentSceneMenu.Hide(Show);
        }
        else if (mCurrentSceneGame != null)
        {
            mCurrentSceneGame.Hide(Show);
        }
        else
        {
            Show();
        }		
	}
	
	public void Show()
	{
		StartCoroutine(DoShow());		
	}
	
	private IEnumerator DoShow()
	{
		labelDidYouKnow.enabled = true;
		
		labelDidYouKnow.gameObject.SetActive(true);
		// The fact is picked and faded in over 0.5 seconds before loading starts.
		labelDidYouKnow.gameObject.SendMessage("RandomizeFact");		
		TweenColor.Begin (labelDidYouKnow.gameObject, 0.5f, mLabelDidYouKnowOriginalColor);
		
		// The fact stays on screen for three seconds before the old scene is torn down.
		yield return new WaitForSeconds(3.0f);
		DoLoad();
	}
	
	/// <summary>
	/// The old scene is destructed before the new load starts. The name returned by Load is kept so
	/// OnLoadGrab can find the new root object.
	/// </summary>
	private void DoLoad()
	{
		if (mCurrentSceneMenu != null)
		{
			mCurrentSceneMenu.Destruct();
		}
        else if (mCurrentSceneGame != null)
        {
            mCurrentSceneGame.Destruct();
        }
		
		switch (mSceneToLoad)
		{
			case SceneToLoad.Menu:			mCurrentSceneName = Load.Menu(OnProgress, OnLoad);				break;
			case SceneToLoad.MenuLeaderboard: mCurrentSceneName = Load.MenuLeaderboard (OnProgress, OnLoad);	break;
			case SceneToLoad.Game:			mCurrentSceneName = Load.Game(OnProgress, OnLoad);				break; 
		}
	}
	
	private void OnProgress(float progress)
	{
	}
	
	private void OnLoad()
	{		
		StartCoroutine(OnLoadGrab());			
	}
	
	private IEnumerator OnLoadGrab()
	{
		// The root object is looked up by the scene name returned from Load.
		GameObject topNode = GameObject.Find(mCurrentSceneName);
		if (topNode == null)
		{
			Debug.LogError("Main.OnLoad: Couldn't find gameobject named " + mCurrentSceneName);
		}
			
		// Clearing both references makes the loop below wait for the new scene's components, not
		// the old ones.
		mCurrentSceneMenu = null;
        mCurrentSceneGame = null;
		
		// Checks again every frame; the loop ends only once the name is "Menu" or "Game" and that
		// root object has the matching component.
		while (mCurrentSceneMenu == null && mCurrentSceneGame == null)
		{
			switch (mCurrentSceneName)
			{
				case "Menu":		mCurrentSceneMenu = topNode.GetComponent<SceneMenu>();		break;
                case "Game":        mCurrentSceneGame = topNode.GetComponent<SceneGame>();  break;
			}
				
			yield return null;
		}
		
		StartCoroutine(HideDidYouKnowAndShowScene());
	}
	
	private IEnumerator HideDidYouKnowAndShowScene()
	{
		TweenColor.Begin (labelDidYouKnow.gameObject, 0.5f, mLabelDidYouKnowAlphaZeroColor);			
		earthShowHide.Hide();
		
		// The 0.75-second wait outlasts the 0.5-second color tween before the label is switched
		// off.
		yield return new WaitForSeconds(0.75f);
		labelDidYouKnow.enabled = false;
		
		labelDidYouKnow.gameObject.SetActive(false);
		
		if (mCurrentSceneMenu != null)
		{
			mCurrentSceneMenu.Enable();
		}
        else if (mCurrentSceneGame != null)
        {
            mCurrentSceneGame.Enable();
        }		
		
		// The scene is enabled one frame before it is shown.
		yield return null;
		
		if (mCurrentSceneMenu != null)
		{
			mCurrentSceneMenu.Show(null);
		}
        else if (mCurrentSceneGame != null)
        {
            mCurrentSceneGame.Show(null);
        }									
	}
	
	/// <summary>
	/// The static loaders go through mInstance, so they need the main scene to be loaded first.
	/// </summary>
	public static void LoadMenu()
	{
		if (mInstance == null)
		{
			Debug.LogError("Main.LoadMenu: Main scene not loaded!");
		}
		mInstance.LoadScene(SceneToLoad.Menu);
	}
	
	public static void LoadMenuLeaderboard()
	{
		if (mInstance == null)
		{
			Debug.LogError("Main.LoadMenuLeaderboard: Main scene not loaded!");
		}
		mInstance.LoadScene(SceneToLoad.MenuLeaderboard);		
	}
	
	public static void LoadGame()
	{
		if (mInstance == null)
		{
			Debug.LogError("Main.LoadGame: Main scene not loaded!");
		}
		// Only a game load hides the earth and shows the fade overlays before switching.
		HideEarth();
		ShowFade();
		mInstance.LoadScene(SceneToLoad.Game);		
	}
	
	private static void ConfigureDevelopmentInstance()
	{
		if (mInstance == null)
		{
			return;
		}
	}
	
	/// <summary>
	/// These static setters use mInstance directly, so they need the main scene to be loaded.
	/// </summary>
	public static bool Render { set { mInstance.mainCamera.enabled = value; } }
	
	public static GameObject Earth
	{
		get 
		{
			if (mInstance == null)
			{
				// With no instance, each call creates a new empty "FakeEarth" object.
				return new GameObject("FakeEarth");
			}
			return mInstance.earth; 
		}
	}
	
	public static void HideEarth()
	{
		mInstance.earthShowHide.Hide();
	}
	
	public static void ShowEarth(bool isLoadScreen)
	{		
		// On the load screen the earth goes to (0, -165) with a 0.1-second delay; otherwise it
		// goes to (-398, -307) with a 0.9-second delay.
		mInstance.earthShowHide.transform.localPosition = isLoadScreen ? new Vector3(0, -165, 0) : new Vector3(-398, -307, 0);
		mInstance.earthShowHide.showDelay = isLoadScreen ? 0.1f : 0.9f;
		mInstance.earthShowHide.Show();
	}
	
	public static void HideFade()
	{
		foreach (UIShowHide showHide in mInstance.fadeOutShowHides)
		{
			showHide.Hide();
		}		
	}
	
	public static void ShowFade()
	{
		foreach (UIShowHide showHide in mInstance.fadeOutShowHides)
		{	
			showHide.Show();
		}		
	}
	
	public static Camera Camera
	{
		get
		{
			if (mInstance != null)
			{
				return mInstance.mainCamera; 
			}	
			return null;
		}
	}
	
	public static bool BlockInput 	{ set { mInstance.blocker.enabled = value; } }
	public static bool InputCamera 	{ set { mInstance.inputCamera.enabled = value; } }
	/// <summary>
	/// True only while the most recently loaded scene name is "Game".
	/// </summary>
	public static bool IsGameScene	{ get { return mInstance.mCurrentSceneName == "Game"; } }
}
