using UnityEngine;

/// <summary>
/// Holds fields only; it defines no behaviour of its own.
/// </summary>
public class MenuSignIn : Menu
{
	public InputGroup       inputGroup;
    public ButtonBlue       buttonLogin;
	public InputField       email;
	public InputField       password;
	
	private GotoMenuDelegate mGotoMain;
}
