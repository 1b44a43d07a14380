/*
 * Thank-you screen after registration; its continue button calls the main-menu delegate, which
 * must be set first.
 */
using UnityEngine;

public class MenuRegisterThanks : Menu
{
    public ButtonBlue buttonContinue;

	private GotoMenuDelegate mGotoMain;

    /// Native MonoBehaviour ---------------

    public override void Start()
    {
         buttonContinue.OnClicked = OnContinueClicked;
   
        base.Start();
    }

    /// Event Handlers ---------------

    private void OnContinueClicked()
    {
        mGotoMain();
    }

    /// Properties ---------------

    public GotoMenuDelegate GotoMainDelegate
    {
        set { mGotoMain = value; }
    }
}
