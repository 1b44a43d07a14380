/*
 * Fills a UILabel with a random phrase from didYouKnowPhrases, localized through Globalizer once
 * it reports ready.
 */
using UnityEngine;
using Elrinex_CoopTheGoon.Localization;

public class DidYouKnowLocalizer : MonoBehaviour 
{
	public string[] didYouKnowPhrases;
	private UILabel label;

	// Use this for initialization
	void Awake () 
	{
		label = GetComponent<UILabel>();
		label.SetFont();
	}
	
	void OnEnable()
	{
	}
	
	private void RandomizeFact()
	{
		Globalizer.OnLocalized += Localize;

		if(Globalizer.isReady)
			Globalizer.OnLocalized();
	}
	
	/// <summary>
	/// Unsubscribes first so one subscription sets the label once; an empty phrase array leaves the
	/// text unchanged.
	/// </summary>
	private void Localize()
	{
		Globalizer.OnLocalized -= Localize;
		if(didYouKnowPhrases.Length>0)
			label.text = Globalizer.GetLocalizedPhrase(didYouKnowPhrases[Random.Range(0, didYouKnowPhrases.Length)]);
	}
}
