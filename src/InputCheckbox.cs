/*
 * Validates only while the sibling UICheckbox is ticked; a missing checkbox logs an error and
 * counts as invalid.
 */
using UnityEngine;

public class InputCheckbox : InputValidate
{
    private UICheckbox checkbox;

    void Start()
    {
        checkbox = GetComponent<UICheckbox>();
    }

    public override bool Validates
    {
        get
        {
            if (checkbox != null)
            {
                return checkbox.isChecked;
            }
            Debug.LogError("InputCheckbox.get.Validates: missing UICheckbox component, please add!");
            return false;
        }
    }
}
