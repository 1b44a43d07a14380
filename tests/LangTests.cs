/*
 * Tests for localization and start-up behaviour: choosing Chinese at Boot and having it read back
 * on the next start, English and Chinese phrase files holding the same keys, Main's did-you-know
 * fact and its three-second wait before the menu, tracking of the first start, and the music
 * crossfade. ReadPhrases reads the key=value phrase files copied next to the test binaries, and
 * the expected texts come from them rather than from the game's own lookup, Globalizer.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elrinex_CoopTheGoon.Localization;
using UnityEngine;
using Xunit;

public class LangTests
{
	/// <summary>
	/// Records every logged string in order, so the test can check how many tracking events were
	/// sent and which ones.
	/// </summary>
	class CountingLogger : IGALogger
	{
		public List<string> logged = new List<string>();
		public void log(string data) { logged.Add(data); }
	}
	
	static Dictionary<string, string> ReadPhrases(string language)
	{
		string path = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Resources", "Localization", language + ".txt");
		// Lines without '=' are skipped, and each line splits at its first '=', so "a=b=c" gives
		// key a and value "b=c"; a key that occurs twice makes ToDictionary throw.
		return File.ReadAllLines(path).Where(l => l.Contains("=")).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
	}
	
	[Fact]
	public void ChoosingChineseIsUsedAndRememberedByTheNextStart()
	{
		Harness.NewWorld();
		Application.LoadLevel("Boot");
		Engine.Step();
		Player.Click(Engine.Find("Boot/Chinese"));
		Assert.True(Engine.RunUntil(() => Application.loadedLevelName == "Main"));
		string chinese = ReadPhrases("Chinese")["NewHighScore"];
		Assert.Equal(chinese, Globalizer.GetLocalizedPhrase("NewHighScore"));
		// A key with no phrase comes back unchanged.
		Assert.Equal("no_such_key", Globalizer.GetLocalizedPhrase("no_such_key"));
		// The run's screens are laid out in the chosen language too.
		Application.LoadLevelAdditive("Game");
		Engine.Step();
		// Scenes loaded after the choice get their labels in Chinese too, checked on the
		// tutorial's Next button.
		Assert.Equal(ReadPhrases("Chinese")["button_next"], Engine.Find("Game/HUD/Tutorial01/Next/Label").GetComponent<UILabel>().text);
		
		// The next start reads the language back from PlayerPrefs; without them it is English.
		Application.LoadLevel("Boot");
		Engine.Step();
		Assert.Equal(chinese, Globalizer.GetLocalizedPhrase("NewHighScore"));
		// Engine.Reset leaves no stored language, so the next Boot falls back to English.
		Engine.Reset();
		Application.LoadLevel("Boot");
		Engine.Step();
		Assert.Equal(ReadPhrases("English")["NewHighScore"], Globalizer.GetLocalizedPhrase("NewHighScore"));
	}
	
	[Fact]
	public void BothLanguagesHoldTheSameKeys()
	{
		// The keys are sorted, so line order in the files does not matter; only the set of keys
		// must match.
		Assert.Equal(ReadPhrases("English").Keys.OrderBy(k => k), ReadPhrases("Chinese").Keys.OrderBy(k => k));
	}
	
	[Fact]
	public void MainShowsAFactForThreeSecondsThenLoadsTheMenu()
	{
		Harness.NewWorld();
		Application.LoadLevel("Main");
		Engine.Step();
		GameObject fact = Engine.Find("Main/DidYouKnow");
		// At 2.9 seconds the fact still shows and no Menu exists; 0.2 seconds more passes the
		// 3-second mark, and the menu may then take up to 2 more seconds to appear.
		Engine.RunSeconds(2.9f);
		// The phrase keys are mapped to English text, since a fresh world has no stored language.
		string[] facts = fact.GetComponent<DidYouKnowLocalizer>().didYouKnowPhrases.Select(k => ReadPhrases("English")[k]).ToArray();
		Assert.True(fact.activeInHierarchy);
		Assert.Contains(fact.GetComponent<UILabel>().text, facts);
		Assert.Null(Engine.Find("Menu"));
		Engine.RunSeconds(0.2f);
		Assert.True(Engine.RunUntil(() => Engine.Find("Menu") != null, 2));
	}
	
	[Fact]
	public void FirstStartIsTrackedOnce()
	{
		CountingLogger logger = new CountingLogger();
		Tracking.logger = logger;
		try
		{
			Harness.NewWorld();
			Application.LoadLevel("Main");
			Engine.Step(2);
			Application.LoadLevel("Main");
			Engine.Step(2);
			// Main is loaded twice, but only the first load logs FirstStart.
			Assert.Equal(new[] { "FirstStart" }, logger.logged.ToArray());
		}
		finally
		{
			// Tracking.logger is static, so it is put back even when an assert fails and other
			// tests don't log into this counter.
			Tracking.logger = new GAEmptyLogger();
		}
	}
	
	[Fact]
	public void MusicCrossfadesFromOneClipToAnother()
	{
		Harness.NewWorld();
		AudioClip first = new AudioClip();
		AudioClip second = new AudioClip();
		Music.Crossfade(first, 1);
		Engine.RunSeconds(1.1f);
		Music.Crossfade(second, 1);
		// Halfway through a 1-second crossfade, both sources sit near volume 0.5, allowed between
		// 0.4 and 0.6.
		Engine.RunSeconds(0.5f);
		AudioSource[] sources = Engine.Find("Music").GetComponents<AudioSource>();
		Assert.Equal(2, sources.Length);
		Assert.InRange(sources.Single(s => s.clip == first).volume, 0.4f, 0.6f);
		Assert.InRange(sources.Single(s => s.clip == second).volume, 0.4f, 0.6f);
		Engine.RunSeconds(0.6f);
		// 0.6 seconds later the fade is over and one source is left, playing the second clip at
		// full volume.
		AudioSource source = Engine.Find("Music").GetComponent<AudioSource>();
		Assert.Same(second, source.clip);
		Assert.Equal(1, source.volume);
		Assert.True(source.isPlaying);
	}
}
