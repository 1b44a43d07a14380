using UnityEngine;

/// <summary>
/// Marks a dialog panel of a menu.
/// </summary>
public class Dialog : MonoBehaviour
{
}
