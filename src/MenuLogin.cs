/*
 * Login menu that sends the user to the register or sign-in menu. The owner injects the navigation
 * delegates through write-only properties. The handlers call those delegates without null checks,
 * so they must be set before any button is clicked.
 */
using UnityEngine;

public class MenuLogin : Menu
{
    public ButtonBlue buttonSignIn;
    public ButtonBlue buttonRegister;

    private GotoMenuDelegate mGotoRegister;
    private GotoMenuDelegate mGotoSignIn;
    private GotoMenuDelegate mGotoMain;

    /// Native MonoBehaviour ---------------

    public override void Start()
    {
        // Handlers are assigned before base.Start runs.
        buttonRegister.OnClicked = OnButtonRegisterPressed;
        buttonSignIn.OnClicked = OnButtonSignInPressed;

        base.Start();
    }

    /// Private ---------------

    private void OnButtonFacebookPressed()
    {
        User.Instance.CreateUsingFacebook(OnUserCreated);
    }

    /// Public ---------------

    public void OnUserCreated(bool success)
    {
        Hello.D.Log("MenuLogin.OnUserCreated: " + success);

        // Goes to the main menu whether or not the user was created; success is only logged.
        mGotoMain();
    }

    /// Event Handlers ---------------

    private void OnButtonRegisterPressed()
    {
        mGotoRegister();
    }

    private void OnButtonSignInPressed()
    {
        mGotoSignIn();
    }

    /// Properties ---------------

    public GotoMenuDelegate GotoRegisterDelegate
    {
        set { mGotoRegister = value; }
    }

    public GotoMenuDelegate GotoSignInDelegate
    {
        set { mGotoSignIn = value; }
    }

    public GotoMenuDelegate GotoMainDelegate
    {
        set { mGotoMain = value; }
    }
}
