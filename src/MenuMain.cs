/*
 * Main menu. It spins the globe from drag input with decaying inertia, shows and hides the news UI
 * with the menu, attaches loaded article markers to the globe, and forwards button clicks to
 * navigation delegates set by its owner. OnDrag records the latest drag delta, and FixedUpdate
 * applies it to the globe's y angle. When no drag arrived during a step, FixedUpdate scales the
 * delta down by the inertia factor first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuMain : Menu
{
    public enum AffectEarth
    {
        NO,
        YES
    }
        
    public ButtonBlue buttonPlayGame;
    public ArticleBubble articleBubble;
    public Dialog playGameConfirmation;
    public SceneMenu sceneMenu;

    private GotoMenuDelegate mPlayGameDelegate;
    private GotoMenuDelegate mGotoGameDelegate;
    private GotoMenuDelegate mGotoLeaderboardDelegate;
    private GotoMenuDelegate mGotoLoginDelegate;
    private GotoMenuDelegate mGotoRegisterDelegate;
    private bool mDidDrag;
    private bool mDidLoadArticles;
    private Vector2 mLastDelta = new Vector2();
    
    /// Native MonoBehaviour ---------------
    
    public override void Start()
	{
		base.Start();

        buttonPlayGame      .OnClicked = OnButtonPlayGameClicked;
	}

    private void FixedUpdate()
    {
        // Without a drag this step, the delta decays geometrically: a delta d becomes d·f, then
        // d·f², and so on, for the factor f.
        if (!mDidDrag)
        {
            mLastDelta *= DataFactory.EART_ROTATION_INERTIA;
        }

        // Cleared every step, so inertia resumes as soon as OnDrag stops firing.
        mDidDrag = false;

        /// update earth rotations
        Vector3 euler = Main.Earth.transform.localEulerAngles;
        // Only the horizontal drag component is used; a positive x delta lowers the y angle.
        euler.y -= mLastDelta.x;
        Main.Earth.transform.localEulerAngles = euler;
    }

    private void OnPress(bool isPressed)
    {
        // Passes the press state on to the Earth object as a "DidDrag" message.
        Main.Earth.SendMessage("DidDrag", isPressed);
    }

    private void OnDrag(Vector2 delta)
    {
        // When several drags arrive between fixed steps, only the last delta is kept.
        mLastDelta = delta;
        mDidDrag = true;
    }
    
	/// public ---------------
	
    public override void Show()
    {
        Show(AffectEarth.YES);
    }
	
    public void Show(AffectEarth affectEarth)
    {
        base.Show();

        Main.HideEarth();
        sceneMenu.newsUI.Show();
    }

    public override void Hide(UIShowHideGroup.UIOnShowHideDelegate OnHideDelegate)
    {
        Hide(OnHideDelegate, AffectEarth.YES);
    }

	public void Hide(UIShowHideGroup.UIOnShowHideDelegate OnHideDelegate, AffectEarth affectEarth)
	{
		base.Hide(OnHideDelegate);

        Main.HideEarth();
        sceneMenu.newsUI.Hide();
	}

    public void OnLoadBatch(List<ArticleBubbleMarker> bubbles)
    {
        for (int i = 0; i < bubbles.Count; i++)
        {
            // The marker's parent setter reapplies its stored local position and scale under the
            // Earth transform.
            bubbles[i].parent = Main.Earth.transform;
            // Registers each marker for destruction with the "Menu" scene.
            Scene.AddToScenesDestroyList("Menu", bubbles[i].gameObject);
        }
    }

	/// Event Handlers ---------------

	public void OnButtonPlayGameClicked()
	{
        // Each button handler logs a warning instead of throwing when its delegate has not been
        // set.
        if (mPlayGameDelegate != null)
		    mPlayGameDelegate();
        else
            Debug.LogWarning("MenuMain.OnButtonXXXClicked: missing delegate");
	}

	public void OnButtonGameClicked()
	{
        if (mGotoGameDelegate != null)
		    mGotoGameDelegate();
        else
            Debug.LogWarning("MenuMain.OnButtonXXXClicked: missing delegate");
	}
	
	public void OnButtonLeaderboardClicked()
	{
        if (mGotoLeaderboardDelegate != null)
		    mGotoLeaderboardDelegate();
        else
            Debug.LogWarning("MenuMain.OnButtonXXXClicked: missing delegate");
	}

	public void OnButtonLoginClicked()
	{
        if (mGotoLoginDelegate != null)
		    mGotoLoginDelegate();
        else
            Debug.LogWarning("MenuMain.OnButtonXXXClicked: missing delegate");
	}

	public void OnButtonRegisterClicked()
	{
        if (mGotoRegisterDelegate != null)
		    mGotoRegisterDelegate();
        else
            Debug.LogWarning("MenuMain.OnButtonXXXClicked: missing delegate");
	}
	
	/// Properties ---------------
	
	public GotoMenuDelegate PlayGameDelegate
	{
		set { mPlayGameDelegate = value; }
	}
	
	public GotoMenuDelegate GotoGameDelegate
	{
		set { mGotoGameDelegate = value; }
	}
	
	public GotoMenuDelegate GotoLeaderboardDelegate
	{
		set { mGotoLeaderboardDelegate = value; }
	}
	
	public GotoMenuDelegate GotoLoginDelegate
	{
		set { mGotoLoginDelegate = value; }
	}
	
	public GotoMenuDelegate GotoRegisterDelegate
	{
		set { mGotoRegisterDelegate = value; }
	}
}
