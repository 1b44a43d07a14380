using UnityEngine;
using System.Collections;

/// <summary>
/// Fades the fog to a new colour and density and crossfades the background texture: the new one
/// shows on the front renderer as it fades in, then moves to the back one.
/// </summary>
public class BackgroundEffects : MonoBehaviour
{
	public Renderer back;
	public Renderer front;
	public float duration = 2f;

	private Texture targetTexture;
	private Color targetFogColor;
	private float targetFogDensity;

	public void FadeTo(Texture texture, Color fogColor, float fogDensity)
	{
		targetTexture = texture;
		targetFogColor = fogColor;
		targetFogDensity = fogDensity;
		StopCoroutine("FadeRoutine");
		StartCoroutine("FadeRoutine");
	}

	private IEnumerator FadeRoutine()
	{
		Color startFogColor = RenderSettings.fogColor;
		float startFogDensity = RenderSettings.fogDensity;
		front.material.mainTexture = targetTexture;
		float t = 0;
		while(t < 1)
		{
			t = Mathf.Min(1, t + Time.deltaTime / duration);
			RenderSettings.fogColor = Color.Lerp(startFogColor, targetFogColor, t);
			RenderSettings.fogDensity = Mathf.Lerp(startFogDensity, targetFogDensity, t);
			SetAlpha(front, t);
			yield return null;
		}
		back.material.mainTexture = targetTexture;
		SetAlpha(front, 0);
	}

	private static void SetAlpha(Renderer renderer, float alpha)
	{
		Color color = renderer.material.color;
		color.a = alpha;
		renderer.material.color = color;
	}
}
