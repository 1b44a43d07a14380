using UnityEngine;
using System.Collections;

/// <summary>
/// Fades a full-screen widget to black and back. It runs on real time, so it also fades while the
/// game is paused.
/// </summary>
public class Blackout : MonoBehaviour
{
	public UIWidget widget;
	public float duration = 0.3f;

	public Coroutine Fade(bool toBlack)
	{
		return StartCoroutine(FadeRoutine(toBlack ? 1.0f : 0.0f));
	}

	private IEnumerator FadeRoutine(float alpha)
	{
		widget.enabled = true;
		Color color = widget.color;
		float from = color.a;
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + duration)
		{
			color.a = Mathf.Lerp(from, alpha, (Time.realtimeSinceStartup - start) / duration);
			widget.color = color;
			yield return null;
		}
		color.a = alpha;
		widget.color = color;
		// A clear widget is switched off, so it hides nothing.
		widget.enabled = alpha > 0.0f;
	}
}
