/*
 * Marks the upper-left camera corner; CameraController also reads the linked lower-right marker.
 */
using UnityEngine;

public class CameraUpperLeftLimit : MonoBehaviour
{
    public CameraLowerRightLimit lowerRightLimit;
}
