/*
 * A menu that adds nothing to the base Menu behavior.
 */
using UnityEngine;

public class MenuGame : Menu
{
}
