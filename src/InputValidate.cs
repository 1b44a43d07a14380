/*
 * Base for form inputs that report whether their current value passes.
 */
using UnityEngine;

public abstract class InputValidate : MonoBehaviour
{
    public abstract bool Validates
    {
        get;
    }
}
