using System.Collections;

using UnityEngine;

/// <summary>
/// The ChangeUISpriteSequence changes the sprite of an NGui sprite
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Manipulators/NGUI/Change UISprite")]
public class ChangeUISpriteSequence : HelloSequence
{
	/// <summary>
	/// The destination UISprite.
	/// </summary>
	public UISprite targetUISprite;
	
	/// <summary>
	/// The sprite name to set in the UISprite.
	/// </summary>
	public string spriteName;
	
	/// <summary>
	/// [Overrides HelloSequence] Called before the sequence starts playing. Can be used to initialize previous sequence state.
	/// </summary>
	protected override void PreSequence ()
	{
	}

	/// <summary>
	/// [Overrides HelloSequence] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected override IEnumerator SequenceRoutine ()
	{
		// The sprite is resized to its pixel size right after the name changes.
		targetUISprite.spriteName = spriteName;
		targetUISprite.MakePixelPerfect ();
		
		// Hidden for one frame and shown again, so the widget is rebuilt with the new sprite.
		targetUISprite.enabled = false;
		yield return null;
		targetUISprite.enabled = true;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence ()
	{
	}
}
