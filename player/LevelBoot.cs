/*
 * Builds the boot and main scenes in code instead of loading them. Each Register method hands a
 * builder lambda to Application.RegisterLevel, or a factory to Resources.RegisterPrefab, under a
 * name. When the lambda runs, it creates a root GameObject, adds the scene's components and points
 * their fields at one another and at new child objects. Child, LangFont and LangButton are shared
 * helpers, and the game and menu builders of this partial class also use Child.
 */
using UnityEngine;

public static partial class Levels
{
	static partial void RegisterBoot()
	{
		// The fonts are registered as factories, so each request for "Fonts/English" or
		// "Fonts/Chinese" runs LangFont again and yields a fresh object, FontEnglish or
		// FontChinese, that holds a bare UIFont.
		Resources.RegisterPrefab("Fonts/English", () => LangFont("English"));
		Resources.RegisterPrefab("Fonts/Chinese", () => LangFont("Chinese"));
		Application.RegisterLevel("Boot", () =>
		{
			GameObject root = new GameObject("Boot");
			Boot boot = root.AddComponent<Boot>();
			boot.localization = root.AddComponent<LocaleManager>();
			// Both buttons send to the Boot root, so ClickEnglish and ClickChinese are looked up
			// on its components. The second argument is the object name used in paths, and the
			// third is the visible text, passed through unlocalized.
			LangButton(root, "English", "English", boot.gameObject, "ClickEnglish");
			LangButton(root, "Chinese", "中文", boot.gameObject, "ClickChinese");
		});
	}
	
	static partial void RegisterMain()
	{
		Application.RegisterLevel("Main", () =>
		{
			GameObject root = new GameObject("Main");
			Main main = root.AddComponent<Main>();
			
			GameObject camera = Child(root, "Camera");
			camera.tag = "MainCamera";
			// One camera object carries both the rendering Camera and the input UICamera.
			// CameraController is given the UICamera, not the Camera.
			main.mainCamera = camera.AddComponent<Camera>();
			main.inputCamera = camera.AddComponent<UICamera>();
			camera.AddComponent<CameraController>().theCamera = main.inputCamera;
			
			GameObject globe = Child(root, "Globe");
			main.earthShowHide = globe.AddComponent<UIShowHide>();
			main.earth = Child(globe, "Earth");
			main.earth.AddComponent<EarthTextureController>().earthMaterial = new Material(Shader.Find("Earth"));
			
			GameObject fade = Child(root, "Fade");
			// The fade is a one-element array, with a black sprite as its only child.
			main.fadeOutShowHides = new UIShowHide[] { fade.AddComponent<UIShowHide>() };
			Child(fade, "Black").AddComponent<UISprite>().color = Color.black;
			
			GameObject fact = Child(root, "DidYouKnow");
			main.labelDidYouKnow = fact.AddComponent<UILabel>();
			main.labelDidYouKnow.color = Color.white;
			fact.AddComponent<DidYouKnowLocalizer>().didYouKnowPhrases = new string[]
			{
				"did_you_know_1", "did_you_know_2", "did_you_know_3", "did_you_know_4",
				"did_you_know_5", "did_you_know_6", "did_you_know_7", "did_you_know_8",
			};
			
			main.blocker = Child(root, "Blocker").AddComponent<BoxCollider>();
			main.blocker.size = new Vector3(2048, 2048, 1);
			
			Load load = Child(root, "Load").AddComponent<Load>();
			GameObject spinner = Child(load.gameObject, "Spinner");
			load.spinner = spinner.AddComponent<UISprite>();
			load.spinner.spriteName = "spinner";
			spinner.AddComponent<LoadSpinner>();
			Animation spin = spinner.AddComponent<Animation>();
			spin.clip = new AnimationClip { name = "spin", length = 1 };
			spinner.AddComponent<BaseLoadingIndicator>().targetAnimation = spin;
			// The spinner and the background are left inactive once built, so they stay hidden
			// until something activates them.
			spinner.SetActive(false);
			GameObject background = Child(load.gameObject, "Background");
			load.background = background.AddComponent<UISlicedSprite>();
			background.transform.localScale = new Vector3(1024, 768, 1);
			// SpriteScaler scales by the aspect: 0.75 keeps the full size on the 4:3 screen.
			background.AddComponent<SpriteScaler>().scaleMultiplier = 0.75f;
			background.SetActive(false);
			
			// BGM is made with new GameObject rather than Child, so it becomes a separate scene
			// root and not part of Main's hierarchy. Its prefab list is empty.
			GameObject bgm = new GameObject("BGM");
			bgm.AddComponent<BGM>().bgmPrefabs = new GameObject[0];
			GameObject toggle = Child(bgm, "AudioToggle");
			AudioToggle audioToggle = toggle.AddComponent<AudioToggle>();
			audioToggle.audioActiveGameObject = Child(toggle, "On");
			audioToggle.audioActiveGameObject.AddComponent<UISprite>().spriteName = "audio_on";
			audioToggle.audioInactiveGameObject = Child(toggle, "Off");
			audioToggle.audioInactiveGameObject.AddComponent<UISprite>().spriteName = "audio_off";
			// Without this collider the toggle could not be hit. Its click is routed by
			// UIButtonMessage to OnToggle on the toggle object itself.
			toggle.AddComponent<BoxCollider>();
			HideOnPlatform hide = toggle.AddComponent<HideOnPlatform>();
			hide.platform = RuntimePlatform.IPhonePlayer;
			hide.showOnPlatform = false;
			UIButtonMessage message = toggle.AddComponent<UIButtonMessage>();
			message.target = toggle;
			message.functionName = "OnToggle";
		});
	}
	
	/// <summary>
	/// Every builder creates its hierarchy through here, so the names given become the path
	/// segments that Player.Target and Player.PathOf walk.
	/// </summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}
	
	static GameObject LangFont(string language)
	{
		GameObject font = new GameObject("Font" + language);
		font.AddComponent<UIFont>();
		return font;
	}
	
	/// <summary>
	/// The text is set as given. GameButton localizes a key before calling here, while MenuButton
	/// builds its own buttons without a UIButton.
	/// </summary>
	static void LangButton(GameObject parent, string name, string text, GameObject target, string functionName)
	{
		GameObject button = Child(parent, name);
		button.AddComponent<BoxCollider>();
		button.AddComponent<UIButton>();
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		message.target = target;
		message.functionName = functionName;
		Child(button, "Label").AddComponent<UILabel>().text = text;
	}
}
