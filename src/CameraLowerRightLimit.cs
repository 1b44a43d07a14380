/*
 * Marks the lower-right camera corner and points back to its upper-left partner.
 */
using UnityEngine;

public class CameraLowerRightLimit : MonoBehaviour
{
    public CameraUpperLeftLimit upperLeftLimit;
}
