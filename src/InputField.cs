/*
 * A text input that checks its contents on every update and shows a tick or, after a delay, an
 * error. OnEnable resets the field and hooks onto UIInput.onUpdated the one validator chosen by
 * validationType. Each validator calls ShowValidates or ShowError, which set the flag that
 * Validates returns to an InputGroup.
 */
using UnityEngine;
using System.Collections;

public class InputField : InputValidate
{
    public UIInput.KeyboardType keyboardType;

    public enum ValidationType
    {
        EMAIL,
        USERNAME,
        PASSWORD,
        PASSWORDREPEAT
    }

    public ValidationType validationType;
    public string defaultText = "USERNAME";

    public string errorMessage = "ERROR!";
    public UIShowHide errorLabel;
    public UIShowHide errorSymbol;
    public UIShowHide validatesSymbol;
    public InputField originalPassword;

    private UIInput mUIInput;
    private UILabel mErrorLabel;
    private bool mValidates = false;

    void Start()
    {
        mErrorLabel = errorLabel.gameObject.GetComponent<UILabel>();
        mErrorLabel.text = errorMessage;
    }

    void OnEnable()
    {
        mUIInput = GetComponent<UIInput>();
        mUIInput.type = keyboardType;
        mUIInput.defaultText = Elrinex_CoopTheGoon.Localization.Globalizer.GetLocalizedPhrase(defaultText);
        mUIInput.text = string.Empty;
        // Sends OnSelect(false) to the input as if it had just lost focus.
        mUIInput.SendMessage("OnSelect", false);

        switch (validationType)
        {
            case ValidationType.EMAIL:
                mUIInput.onUpdated = ValidateEmail;
                break;
            case ValidationType.USERNAME:
                mUIInput.onUpdated = ValidateUsername;
                break;
            case ValidationType.PASSWORD:
                mUIInput.onUpdated = ValidatePassword;
                mUIInput.isPassword = true;
                break;
            case ValidationType.PASSWORDREPEAT:
                mUIInput.onUpdated = ValidatePasswordRepeat;
                mUIInput.isPassword = true;
                break;
            default:
                break;
        }
        // Each enable starts invalid until a validator passes.
        mValidates = false;
    }

    public void ValidateEmail(string currentText)
    {
        if (currentText.Length < 5 || currentText.IndexOf('@') == -1 || currentText.IndexOf('.') == -1)
        {
            ShowError();
        }
        else
        {
            ShowValidates();
        }
    }

    public void ValidateUsername(string currentText)
    {
        // Needs more than three characters, so 'abcd' passes and 'abc' fails; ValidatePassword
        // uses the same rule.
        if (currentText.Length > 3)
        {
            ShowValidates();
        }
        else
        {
            ShowError();
        }
    }

    public void ValidatePassword(string currentText)
    {
        if (currentText.Length > 3)
        {
            ShowValidates();
        }
        else
        {
            ShowError();
        }
    }

    public void ValidatePasswordRepeat(string currentText)
    {
        // Compares against the other field's text property, which reads that field's label rather
        // than UIInput.text.
        if (originalPassword.text == currentText)
        {
            ShowValidates();
        }
        else
        {
            ShowError();
        }
    }


    void ShowValidates()
    {
        mValidates = true;
        StopCoroutine("DoShowError");
        validatesSymbol.Show();
        errorLabel.Hide();
        errorSymbol.Hide();
    }

    void ShowError()
    {
        // Validity drops at once, but the error appears only after 1.5 seconds. Each new failure
        // restarts the wait and a pass cancels it, so the error shows 1.5 seconds after the last
        // failing update.
        mValidates = false;
        StopCoroutine("DoShowError");
        StartCoroutine("DoShowError");
    }

    IEnumerator DoShowError()
    {
        yield return new WaitForSeconds(1.5f);
        validatesSymbol.Hide();
        errorLabel.Show();
        errorSymbol.Show();        
    }

    public override bool Validates
    {
        get
        {
            return mValidates;
        }
    }

    public string text
    {
        get
        {
            string retVal;
            // While the field is being edited its label includes the caret character, so the text
            // is cut at the caret: a label of 'abc' followed by the caret yields 'abc'.
            if (mUIInput.label.text.IndexOf(mUIInput.caratChar) != -1)
            {
                retVal = mUIInput.label.text.Split(new string[] { mUIInput.caratChar }, System.StringSplitOptions.RemoveEmptyEntries)[0];
            }
            else
            {
                retVal = mUIInput.label.text;
            }
            return retVal;
        }
    }
}
