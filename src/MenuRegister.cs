/*
 * Registration form. The register button is enabled only while the input group validates. A click
 * creates an e-mail account, and the result goes to the thanks menu on success or back to the main
 * menu on failure. The owner sets both navigation delegates, which are called without null checks.
 */
using UnityEngine;
using Elrinex_CoopTheGoon.Localization;

public class MenuRegister : Menu
{
	public InputGroup       inputGroup;
    public ButtonBlue       buttonRegister;
	public InputField       username;
	public InputField       email;
	public InputField       password;
    public UICheckbox       news;
	
	private GotoMenuDelegate mGotoRegisterThanks;
    private GotoMenuDelegate mGotoMain;
	
	/// Native MonoBehaviour ---------------
	
	public override void Start()
	{
		base.Start();

        buttonRegister.OnClicked = OnRegisterClicked;
	}

	private void Update()
    {
		// Re-evaluated every frame, so the button follows edits to the fields immediately.
		buttonRegister.isEnabled = inputGroup.Validates;
	}

    public void OnRegisterClicked()
    {
        // The fourth argument is the news checkbox: the newsletter opt-in.
        User.Instance.CreateUsingEmail(email.text,
                                       username.text,
                                       password.text,
                                       news.isChecked,
                                       OnRegister);
    }
	
   /// Event Handlers ---------------

   private void OnRegister(bool success)
   {
       Debug.Log("MenuRegister.OnRegister: " + success);

        if (success)
        {
            mGotoRegisterThanks();
        }
        else
        {
            mGotoMain();
        }
   }

   private void DoTermsAndConditions()
   {
       // The URL comes from the localized phrase "TermsAndConditions", so it can differ by
       // language.
       Application.OpenURL(Globalizer.GetLocalizedPhrase("TermsAndConditions"));
   }
   
   /// Properties ---------------
   
   public GotoMenuDelegate GotoRegisterThanksDelegate
   {
	  set { mGotoRegisterThanks = value; }
   }
   
   public GotoMenuDelegate GotoMainDelegate
   {
	  set { mGotoMain = value; }
   }
}
