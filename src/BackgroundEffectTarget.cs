using UnityEngine;

/// <summary>
/// The background and fog a trigger zone with the OnChangeBackground message fades to.
/// </summary>
public class BackgroundEffectTarget : MonoBehaviour
{
	public Texture texture;
	public Color fogColor;
	public float fogDensity;
}
