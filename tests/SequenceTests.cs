/*
 * Builds small HelloSequence trees in code and checks how each kind plays. Chains run their
 * children one after another in name order. A plain sequence runs its children together. Random
 * and incremental sequences play one child. The tests also cover stopping, sampling of start and
 * end states, and waiting for a message or a click. The first test captures console output to
 * check an encryption round trip. Time advances only through Engine.Step and Engine.RunSeconds, so
 * every timing below is in simulated seconds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SequenceTests
{
	// Children first, then the parent wakes with its fields set and collects them, as a scene's would.
	static T Make<T>(string name, Action<T> setup, params HelloSequence[] children) where T : HelloSequence
	{
		// The GameObject is inactive while children are parented and the component is added. This
		// holds back the component's Awake until setup has filled its fields; SetActive(true) then
		// wakes it.
		GameObject go = new GameObject(name);
		go.SetActive(false);
		foreach (HelloSequence child in children)
			child.transform.parent = go.transform;
		T sequence = go.AddComponent<T>();
		if (setup != null)
			setup(sequence);
		go.SetActive(true);
		return sequence;
	}

	static DelaySequence Delay(string name, float seconds)
	{
		return Make<DelaySequence>(name, s => s.delay = seconds);
	}

	[Fact]
	public void EncryptionRoundTripGivesTheOriginalBack()
	{
		Harness.NewWorld();
		// Console output is redirected into a StringWriter and restored in finally, even if the
		// step throws. Splitting on both '\n' and '\r', with empty entries removed, copes with
		// either line ending.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try
		{
			new GameObject("Crypto").AddComponent<HelloEncryptionTest>();
			Engine.Step();
		}
		finally
		{
			Console.SetOut(console);
		}
		string[] lines = log.ToString().Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
		// Exactly three lines are expected: the plain "originalstring", an encrypted form that
		// differs from it, and a decrypted form equal to it.
		Assert.Equal(3, lines.Length);
		Assert.Equal("originalstring", lines[0]);
		Assert.NotEqual(lines[0], lines[1]);
		Assert.Equal(lines[0], lines[2]);
	}

	[Fact]
	public void ChainPlaysInNameOrderAndReportsItsLength()
	{
		Harness.NewWorld();
		// The children are passed as second, then first. The chain still plays "1" before "2", so
		// the order comes from names, not argument order. Its length is 1 + 2 = 3.
		DelaySequence second = Delay("2", 2), first = Delay("1", 1);
		ChainSequence chain = Make<ChainSequence>("Chain", null, second, first);
		Assert.Equal(3, chain.length);
		bool done = false;
		chain.Play(() => done = true);
		// Timeline: at 0.5 s only "1" plays; at 1.5 s only "2" plays; at 2.9 s the callback has
		// not fired; at 3.1 s it has and the chain is idle.
		Engine.RunSeconds(0.5f);
		Assert.True(first.isPlaying && !second.isPlaying);
		Engine.RunSeconds(1);
		Assert.True(!first.isPlaying && second.isPlaying);
		Engine.RunSeconds(1.4f);
		Assert.False(done);
		Engine.RunSeconds(0.2f);
		Assert.True(done && !chain.isPlaying);

		// A plain sequence starts its children together, so it lasts as long as its longest child.
		HelloSequence together = Make<HelloSequence>("Together", null, Delay("a", 1), Delay("b", 2));
		Assert.Equal(2, Make<ChainSequence>("Outer", null, together).length);
		// A chain inside a chain counts its children once.
		Assert.Equal(3, Make<ChainSequence>("OuterChain", null, chain).length);
	}

	[Fact]
	public void RandomAndIncrementalPlayOneChild()
	{
		Harness.NewWorld();
		DelaySequence[] three = { Delay("a", 1), Delay("b", 1), Delay("c", 1) };
		// Exactly one of the three children is playing one step after Play.
		Make<RandomSequence>("Random", null, three).Play();
		Engine.Step();
		Assert.Equal(1, three.Count(s => s.isPlaying));

		DelaySequence a = Delay("a", 0.5f), b = Delay("b", 0.5f);
		// The children are passed as b, a, but a plays first. Each Play moves on to the next child
		// and wraps after the last: a, then b, then a again. The id is a fresh Guid for every run.
		IncrementalSequence incremental = Make<IncrementalSequence>("Incremental", s => s.id = Guid.NewGuid().ToString(), b, a);
		incremental.Play();
		Engine.Step();
		Assert.True(a.isPlaying && !b.isPlaying);
		Engine.RunSeconds(0.55f);
		incremental.Play();
		Engine.Step();
		Assert.True(!a.isPlaying && b.isPlaying);
		Engine.RunSeconds(1.5f);
		incremental.Play();
		Engine.Step();
		Assert.True(a.isPlaying && !b.isPlaying);
	}

	[Fact]
	public void StopCancelsTheChainAndItsPlayingChild()
	{
		Harness.NewWorld();
		DelaySequence first = Delay("1", 1), second = Delay("2", 1);
		ChainSequence chain = Make<ChainSequence>("Chain", null, first, second);
		bool done = false;
		chain.Play(() => done = true);
		Engine.RunSeconds(0.5f);
		// Stopping half a second in fires the completion callback, stops the running first child,
		// and never starts the second, even two seconds later.
		chain.Stop();
		Engine.Step(2);
		Assert.True(done && !chain.isPlaying && !first.isPlaying);
		Engine.RunSeconds(2);
		Assert.False(second.isPlaying);
	}

	[Fact]
	public void SamplingAppliesTheStartAndEndStates()
	{
		Harness.NewWorld();
		GameObject shown = new GameObject("Shown"), hidden = new GameObject("Hidden");
		ActivateObjectsSequence activate = Make<ActivateObjectsSequence>("1", s => s.objectsToActivate = new[] { shown });
		DeactivateObjectsSequence deactivate = Make<DeactivateObjectsSequence>("2", s => s.objectsToDeactivate = new[] { hidden });
		GameObject mover = new GameObject("Mover");
		SetPositionSequence move = Make<SetPositionSequence>("3", s => { s.target = mover.transform; s.position = new Vector3(1, 2, 3); });
		ChainSequence chain = Make<ChainSequence>("Chain", null, activate, deactivate, move);
		// Building the chain leaves "Shown" inactive. SampleEnd applies the end states,
		// SampleStart restores the start states, and five steps of Play reach the end states and
		// move "Mover" to (1, 2, 3).
		Assert.False(shown.activeSelf);
		chain.SampleEndRecursively();
		Assert.True(shown.activeSelf && !hidden.activeSelf);
		chain.SampleStartRecursively();
		Assert.True(!shown.activeSelf && hidden.activeSelf);
		chain.Play();
		Engine.Step(5);
		Assert.True(shown.activeSelf && !hidden.activeSelf);
		Assert.Equal(new Vector3(1, 2, 3), mover.transform.position);
	}

	[Fact]
	public void WaitSequencesEndOnTheirMessageOrAClick()
	{
		Harness.NewWorld();
		WaitForMessageSequence wait = Make<WaitForMessageSequence>("Wait", s => s.message = "Go");
		wait.Play();
		Engine.Step(3);
		// A message other than "Go" leaves the wait playing; only the matching message ends it.
		wait.SendMessage("StopWaitingForMessage", "Other");
		Engine.Step(3);
		Assert.True(wait.isPlaying);
		wait.SendMessage("StopWaitingForMessage", "Go");
		Engine.Step();
		Assert.False(wait.isPlaying);

		WaitForClickSequence click = Make<WaitForClickSequence>("Click", null);
		click.Play();
		Engine.Step(3);
		Assert.True(click.isPlaying);
		// Pressing the mouse button at the origin ends the click wait within two steps.
		Input.SetMouse(Vector3.zero, true);
		Engine.Step(2);
		Assert.False(click.isPlaying);
	}
}
