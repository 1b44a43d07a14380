/*
 * Start collects the InputValidate components under this object once. Validates is true only if
 * each of them passes, and it is also true when there are none.
 */
using UnityEngine;


public class InputGroup : MonoBehaviour
{
    InputValidate[] componentsToValidate;

    void Start()
    {
        componentsToValidate = GetComponentsInChildren<InputValidate>();
    }

    public bool Validates
    {
        get
        {
            foreach (InputValidate validate in componentsToValidate)
            {
                if (!validate.Validates)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
