/*
 * Builds the menu scene and the article marker prefab in code, registering both under names from
 * DataFactory. BuildMenu puts one SceneMenu on the root and adds a child per menu through MenuAdd,
 * storing each menu in a SceneMenu field and wiring its buttons, inputs, labels and lists. The
 * news bubble, top bar and popup are built after the menus. All text goes through MenuLabel, which
 * resolves phrase keys with Globalizer once, at build time.
 */
using UnityEngine;
using System.Collections.Generic;
using Elrinex_CoopTheGoon.Localization;

public static partial class Levels
{
	static partial void RegisterMenu()
	{
		// The marker is registered as a factory, so each request runs BuildArticleMarker and gets
		// a new marker.
		Resources.RegisterPrefab(DataFactory.ARTICLE_PREFAB_NAME, BuildArticleMarker);
		Application.RegisterLevel(DataFactory.SCENE_MENU, BuildMenu);
	}

	static void BuildMenu()
	{
		GameObject root = new GameObject("Menu");
		SceneMenu scene = root.AddComponent<SceneMenu>();

		// Blue buttons are returned and stored as fields. MenuButton returns nothing: it only
		// routes the click by name, so OnButtonLeaderboardClicked and the other handlers are
		// looked up on MenuMain's object.
		MenuMain main = scene.menuMain = MenuAdd<MenuMain>(root);
		main.sceneMenu = scene;
		main.buttonPlayGame = MenuBlue(main, "PlayGame", "button_play");
		MenuButton(main, "Leaderboard", "button_leaderboard", main, "OnButtonLeaderboardClicked");
		MenuButton(main, "Login", "button_login", main, "OnButtonLoginClicked");
		MenuButton(main, "Register", "button_register", main, "OnButtonRegisterClicked");

		MenuLogin login = scene.menuLogin = MenuAdd<MenuLogin>(root);
		login.buttonSignIn = MenuBlue(login, "SignIn", "button_sign_in");
		login.buttonRegister = MenuBlue(login, "Register", "button_register");
		MenuButton(login, "Facebook", "button_facebook", login, "OnButtonFacebookPressed");

		MenuRegister register = scene.menuRegister = MenuAdd<MenuRegister>(root);
		// Name, Email, Password and AcceptTerms sit under the Form InputGroup. Terms, News and the
		// register button sit directly under the register menu.
		register.inputGroup = MenuChild(register, "Form").AddComponent<InputGroup>();
		register.username = MenuInput(register.inputGroup, "Name", InputField.ValidationType.USERNAME, "error_username");
		register.email = MenuInput(register.inputGroup, "Email", InputField.ValidationType.EMAIL, "error_email");
		register.password = MenuInput(register.inputGroup, "Password", InputField.ValidationType.PASSWORD, "error_password");
		// The checkbox is kept in no field, so it is reachable only through the Form hierarchy.
		GameObject terms = MenuChild(register.inputGroup, "AcceptTerms");
		terms.AddComponent<BoxCollider>();
		terms.AddComponent<UICheckbox>();
		terms.AddComponent<InputCheckbox>();
		MenuLabel(terms, "Label", "register_accept_terms");
		MenuButton(register, "Terms", "button_terms", register, "DoTermsAndConditions");
		GameObject newsletter = MenuChild(register, "News");
		newsletter.AddComponent<BoxCollider>();
		register.news = newsletter.AddComponent<UICheckbox>();
		MenuLabel(newsletter, "Label", "register_news");
		register.buttonRegister = MenuBlue(register, "RegisterButton", "button_register");

		MenuRegisterThanks thanks = scene.menuRegisterThanks = MenuAdd<MenuRegisterThanks>(root);
		MenuLabel(thanks.gameObject, "Text", "register_thanks_text");
		thanks.buttonContinue = MenuBlue(thanks, "Continue", "button_continue");

		MenuSignIn signIn = scene.menuSignIn = MenuAdd<MenuSignIn>(root);
		signIn.inputGroup = MenuChild(signIn, "Form").AddComponent<InputGroup>();
		signIn.email = MenuInput(signIn.inputGroup, "Email", InputField.ValidationType.EMAIL, "error_email");
		signIn.password = MenuInput(signIn.inputGroup, "Password", InputField.ValidationType.PASSWORD, "error_password");
		signIn.buttonLogin = MenuBlue(signIn, "LoginButton", "button_sign_in");

		MenuLeaderboard leaderboard = scene.menuLeaderboard = MenuAdd<MenuLeaderboard>(root);
		// Each leaderboard tab field is an array holding a single tab.
		leaderboard.buttonTop10 = new UIButtonHoverSelectedSprite[] { MenuTab(leaderboard, "Top10", "tab_top10") };
		leaderboard.buttonMe4 = new UIButtonHoverSelectedSprite[] { MenuTab(leaderboard, "Me", "tab_me") };
		leaderboard.buttonMeFriends = new UIButtonHoverSelectedSprite[] { MenuTab(leaderboard, "Friends", "tab_friends") };
		leaderboard.buttonPlayGame = MenuBlue(leaderboard, "PlayGame", "button_play");
		MenuButton(leaderboard, "Badges", "button_badges", leaderboard, "OnBadgesClicked");
		MenuButton(leaderboard, "Competition", "button_competition", leaderboard, "OnCompetitionPressed");
		leaderboard.scoresContainer = MenuChild(leaderboard, "Scores").transform;
		leaderboard.scores = new List<Score>();
		// Builds DataFactory.NUM_SCORE_FIELDS rows, named Score0, Score1 and so on. Each row's
		// Position, Name and Points labels start empty because their key is null.
		for (int i = 0; i < DataFactory.NUM_SCORE_FIELDS; i++)
		{
			Score score = MenuChild(leaderboard.scoresContainer.gameObject, "Score" + i).AddComponent<Score>();
			score.showHide = score.gameObject.AddComponent<UIShowHideGroup>();
			score.position = MenuLabel(score.gameObject, "Position", null);
			score.alias = MenuLabel(score.gameObject, "Name", null);
			score.score = MenuLabel(score.gameObject, "Points", null);
			score.meColor = new Color(1.0f, 0.8f, 0.0f);
			leaderboard.scores.Add(score);
		}
		leaderboard.loggedOutMe4Object = MenuLabel(leaderboard.gameObject, "LoggedOutMe", "leaderboard_logged_out").gameObject;
		leaderboard.loggedOutMeFriendsObject = MenuLabel(leaderboard.gameObject, "LoggedOutFriends", "leaderboard_logged_out_facebook").gameObject;

		MenuBadges badges = scene.menuBadges = MenuAdd<MenuBadges>(root);
		MenuBadgeHandler handler = MenuChild(badges, "Grid").AddComponent<MenuBadgeHandler>();
		handler.descLabel = MenuLabel(handler.gameObject, "Count", null);
		handler.completeColor = Color.white;
		handler.incompleteColor = new Color(0.3f, 0.3f, 0.3f);
		// Enum.GetValues returns the badge IDs sorted by underlying value. Each sprite is named
		// after its ID and uses the sprite "badge_" plus that name.
		BadgeID[] ids = (BadgeID[])System.Enum.GetValues(typeof(BadgeID));
		handler.badges = new MenuBadgeInfo[ids.Length];
		for (int i = 0; i < ids.Length; i++)
		{
			UISprite sprite = MenuChild(handler.gameObject, ids[i].ToString()).AddComponent<UISprite>();
			sprite.spriteName = "badge_" + ids[i];
			// Twelve badges per page, with pages 700 apart, four columns 150 apart and three rows
			// 150 down. For i = 7: x = 0 + 3*150 = 450 and y = (7/4)*-150 = -150. For i = 13: x =
			// 700 + 150 = 850 and y = 0.
			sprite.transform.localPosition = new Vector3(i / 12 * 700 + i % 4 * 150, i % 12 / 4 * -150, 0);
			handler.badges[i] = new MenuBadgeInfo { badgeID = ids[i], badgeSprite = sprite };
		}
		// Four pages of twelve, snapped by CenterOnObject; its dot 0 lights only when dragged before the first page.
		handler.gameObject.AddComponent<BoxCollider>();
		CenterOnObject pager = handler.gameObject.AddComponent<CenterOnObject>();
		pager.dragPanel = handler.transform;
		UIDragObject drag = handler.gameObject.AddComponent<UIDragObject>();
		drag.target = handler.transform;
		// A scale of zero on Y and Z discards vertical drag, so the grid slides only along X.
		drag.scale = new Vector3(1, 0, 0);
		// The dot arrays are sized from the pager's own pages value, which is not set here.
		pager.activeSprites = new GameObject[pager.pages];
		pager.inactiveSprites = new GameObject[pager.pages];
		for (int i = 0; i < pager.pages; i++)
		{
			GameObject dot = MenuChild(badges, "Dot" + i);
			// Dots are 30 apart starting at -60, so four pages place them at x = -60, -30, 0 and
			// 30.
			dot.transform.localPosition = new Vector3(i * 30 - 60, -500, 0);
			pager.activeSprites[i] = MenuChild(dot, "On");
			pager.activeSprites[i].AddComponent<UISprite>().spriteName = "dot_on";
			pager.inactiveSprites[i] = MenuChild(dot, "Off");
			pager.inactiveSprites[i].AddComponent<UISprite>().spriteName = "dot_off";
		}

		GameObject news = MenuChild(root, "NewsUI");
		scene.newsUI = news.AddComponent<UIShowHide>();
		GameObject bubbleObject = MenuChild(news, "ArticleBubble");
		// The bubble sprite starts transparent. Its index, header and body labels each get their
		// own UIShowHide next to the group show/hide.
		MenuHidden(bubbleObject.AddComponent<UISprite>());
		// The bubble is stored on MenuMain, not on SceneMenu. Its Read More and Close buttons send
		// to the bubble object.
		ArticleBubble bubble = main.articleBubble = bubbleObject.AddComponent<ArticleBubble>();
		bubble.bubbleShowHide = bubbleObject.AddComponent<UIShowHideGroup>();
		bubble.index = MenuLabel(bubbleObject, "Index", null);
		bubble.indexShowHide = bubble.index.gameObject.AddComponent<UIShowHide>();
		bubble.header = MenuLabel(bubbleObject, "Header", null);
		bubble.headerShowHide = bubble.header.gameObject.AddComponent<UIShowHide>();
		bubble.body = MenuLabel(bubbleObject, "Body", null);
		bubble.bodyShowHide = bubble.body.gameObject.AddComponent<UIShowHide>();
		MenuButton(bubble, "ReadMore", "button_read_more", bubble, "OnReadMorePressed");
		MenuButton(bubble, "Close", "button_close", bubble, "OnClosePressed");
		MenuChild(root, "ArticleBubbleManager").AddComponent<ArticleBubbleManager>();

		TopBar topBar = scene.topBar = MenuChild(root, "TopBar").AddComponent<TopBar>();
		topBar.anchor = topBar.gameObject.AddComponent<UIAnchor>();
		topBar.stretch = topBar.gameObject.AddComponent<UIStretch>();
		topBar.showHide = topBar.gameObject.AddComponent<UIShowHide>();
		topBar.labelCurrentMenu = MenuLabel(topBar.gameObject, "Label", null);
		GameObject close = MenuChild(topBar, "Close");
		close.AddComponent<BoxCollider>();
		topBar.buttonClose = close.AddComponent<UIButtonHoverSprite>();
		topBar.buttonClose.target = close.AddComponent<UISprite>();
		// The chained assignment makes "close" both the current sprite and the normal sprite.
		topBar.buttonClose.normalSprite = topBar.buttonClose.target.spriteName = "close";
		topBar.buttonClose.hoverSprite = "close_hover";

		Popup popup = MenuChild(root, "Popup").AddComponent<Popup>();
		popup.window = MenuChild(popup, "Window");
		popup.message = MenuLabel(popup.window, "Message", null);
		MenuButton(popup.window, "OK", "button_ok", popup, "OnOkClicked");
		// Only the window is deactivated. The Popup component on its parent stays active.
		popup.window.SetActive(false);
	}

	/// <summary>
	/// The marker's sprite and index label start transparent and are shown or hidden through their
	/// UIShowHide components. The line and its end point are separate children of the root, outside
	/// FrontBack.
	/// </summary>
	static GameObject BuildArticleMarker()
	{
		GameObject root = new GameObject(DataFactory.ARTICLE_PREFAB_NAME);
		root.AddComponent<BoxCollider>();
		ArticleBubbleMarker marker = root.AddComponent<ArticleBubbleMarker>();
		marker.frontBack = MenuChild(root, "FrontBack").transform;
		GameObject sprite = MenuChild(marker.frontBack.gameObject, "Sprite");
		MenuHidden(sprite.AddComponent<UISprite>()).spriteName = "marker";
		marker.showHideSprite = sprite.AddComponent<UIShowHide>();
		marker.indexLabel = MenuHidden(MenuLabel(marker.frontBack.gameObject, "Index", null));
		marker.showHideText = marker.indexLabel.gameObject.AddComponent<UIShowHide>();
		marker.line = MenuChild(root, "Line").AddComponent<LineRenderer>();
		marker.lineEnd = MenuChild(root, "LineEnd").transform;
		return root;
	}

	/// <summary>
	/// A menu with the camera limits that Menu.Start looks for, named after its class as the top
	/// bar's phrase keys are.
	/// </summary>
	static T MenuAdd<T>(GameObject root) where T : Menu
	{
		// For example, MenuAdd<MenuLogin> makes a child named "MenuLogin". Its two limits
		// reference each other before the menu component itself is added last.
		GameObject go = MenuChild(root, typeof(T).Name);
		CameraUpperLeftLimit upperLeft = MenuChild(go, "UpperLeft").AddComponent<CameraUpperLeftLimit>();
		upperLeft.lowerRightLimit = MenuChild(go, "LowerRight").AddComponent<CameraLowerRightLimit>();
		upperLeft.lowerRightLimit.upperLeftLimit = upperLeft;
		return go.AddComponent<T>();
	}

	static GameObject MenuChild(Component parent, string name)
	{
		// Both overloads only forward to Child, so the Component form names its parent by the
		// component's GameObject.
		return MenuChild(parent.gameObject, name);
	}

	static GameObject MenuChild(GameObject parent, string name)
	{
		return Child(parent, name);
	}

	static T MenuHidden<T>(T widget) where T : UIWidget
	{
		// Only the alpha hides the widget: it stays enabled with white RGB. The widget is returned
		// with its own type, so calls can wrap labels and sprites.
		widget.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		return widget;
	}

	static UILabel MenuLabel(GameObject parent, string name, string key)
	{
		UILabel label = MenuChild(parent, name).AddComponent<UILabel>();
		// A null key gives an empty label. Any other key becomes the phrase for the language
		// current at build time.
		label.text = key == null ? "" : Globalizer.GetLocalizedPhrase(key);
		return label;
	}

	static void MenuButton(Component parent, string name, string key, Component target, string functionName)
	{
		MenuButton(parent.gameObject, name, key, target, functionName);
	}

	static void MenuButton(GameObject parent, string name, string key, Component target, string functionName)
	{
		GameObject button = MenuChild(parent, name);
		button.AddComponent<BoxCollider>();
		UIButtonMessage message = button.AddComponent<UIButtonMessage>();
		// The message targets the component's GameObject, so the named method is looked up on that
		// object's components.
		message.target = target.gameObject;
		message.functionName = functionName;
		MenuLabel(button, "Label", key);
	}

	/// <summary>
	/// Unlike MenuButton, this adds no collider and no UIButtonMessage. It returns the ButtonBlue
	/// so the menu can keep it in a field.
	/// </summary>
	static ButtonBlue MenuBlue(Component parent, string name, string key)
	{
		GameObject button = MenuChild(parent, name);
		button.AddComponent<UIButton>();
		MenuLabel(button, "Label", key);
		return button.AddComponent<ButtonBlue>();
	}

	static UIButtonHoverSelectedSprite MenuTab(Component parent, string name, string key)
	{
		GameObject tab = MenuChild(parent, name);
		tab.AddComponent<BoxCollider>();
		UIButtonHoverSelectedSprite button = tab.AddComponent<UIButtonHoverSelectedSprite>();
		button.target = tab.AddComponent<UISprite>();
		button.normalSprite = "tab";
		button.hoverSprite = "tab_hover";
		button.selectedSprite = "tab_selected";
		MenuLabel(tab, "Label", key);
		return button;
	}

	/// <summary>
	/// A form field: its label, and the error and valid marks that start hidden.
	/// </summary>
	static InputField MenuInput(Component form, string name, InputField.ValidationType validationType, string errorKey)
	{
		GameObject go = MenuChild(form, name);
		go.AddComponent<BoxCollider>();
		UIInput input = go.AddComponent<UIInput>();
		input.label = MenuLabel(go, "Label", null);
		InputField field = go.AddComponent<InputField>();
		field.validationType = validationType;
		// The default text is the validation type's enum name, for example "EMAIL". Only EMAIL
		// fields get the email keyboard.
		field.defaultText = validationType.ToString();
		field.keyboardType = validationType == InputField.ValidationType.EMAIL ? UIInput.KeyboardType.EmailAddress : UIInput.KeyboardType.Default;
		field.errorMessage = Globalizer.GetLocalizedPhrase(errorKey);
		// The error label, error symbol and valid symbol each start transparent and are controlled
		// by their own UIShowHide. The error message text is resolved once, at build time.
		field.errorLabel = MenuHidden(MenuLabel(go, "Error", null)).gameObject.AddComponent<UIShowHide>();
		GameObject errorSymbol = MenuChild(go, "ErrorSymbol");
		MenuHidden(errorSymbol.AddComponent<UISprite>()).spriteName = "error";
		field.errorSymbol = errorSymbol.AddComponent<UIShowHide>();
		GameObject validSymbol = MenuChild(go, "ValidSymbol");
		MenuHidden(validSymbol.AddComponent<UISprite>()).spriteName = "valid";
		field.validatesSymbol = validSymbol.AddComponent<UIShowHide>();
		return field;
	}
}
