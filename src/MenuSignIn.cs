using UnityEngine;

/// <summary>
/// The sign-in form: the login button signs in with the e-mail and password, then goes to main.
/// </summary>
public class MenuSignIn : Menu
{
	public InputGroup       inputGroup;
    public ButtonBlue       buttonLogin;
	public InputField       email;
	public InputField       password;
	
	private GotoMenuDelegate mGotoMain;

	public override void Start()
	{
		base.Start();

		buttonLogin.OnClicked = () => User.Instance.SignInUsingEmail(email.text, password.text, success => mGotoMain());
	}

	/// <summary>
	/// As on the register form, the login button is only enabled while the input group validates.
	/// </summary>
	private void Update()
	{
		buttonLogin.isEnabled = inputGroup.Validates;
	}

	public GotoMenuDelegate GotoMainDelegate
	{
		set { mGotoMain = value; }
	}
}
