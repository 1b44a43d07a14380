using System.Collections;
using UnityEngine;

/// <summary>
/// The SetRendererTexture sets the texture of the Material into the texture property.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Manipulators/Renderers/Set Texture")]
public class SetRendererTexture : HelloSequence
{	
	/// <summary>
	/// The renderer to set the texture of
	/// </summary>
	public Renderer targetRenderer;
	
	/// <summary>
	/// True to use the shared Material in the Renderer, which won't be instancing the 
	/// original Material.
	/// </summary>
	/// <remarks>
	/// It won't be instancing the Material, and hence breaking static batching or
	/// incuring extra memory costs. Use this with caution.
	/// </remarks>
	public bool sharedMaterial = false;
	
	/// <summary>
	/// The texture property name in the Renderer to modify. By default this is _MainTex, which
	/// corresponds to the main texture for the material.
	/// </summary>
	public string propertyName = "_MainTex";
	
	/// <summary>
	/// The texture to set into the Renderer's.Material.texture property.
	/// </summary>
	public Texture texture;
	
	/// <summary>
	/// The texture at wake time, which Rewind and SampleStart restore.
	/// </summary>
	private Texture initialTexture;

	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize ()
	{ 
		// Read through targetTexture; when sharedMaterial is off, this access already makes the
		// per-renderer material instance.
		initialTexture = targetTexture;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Restores the sequence to its initial state.
	/// </summary>
	public override void Rewind ()
	{
		targetTexture = initialTexture;
	}
	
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
		// Changing the shared material affects every renderer that uses it.
		targetTexture = texture;

		yield return null;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence ()
	{
	}

	/// <summary>
	/// [Overrides HelloSequence] Called when sequence playback is cancelled.
	/// </summary>
	protected override void CancelSequence ()
	{
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called at the starting time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected override void SampleStart ()
	{
		targetTexture = initialTexture;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called at the ending time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected override void SampleEnd ()
	{
		targetTexture = texture;
	}
	
	/// <summary>
	/// sharedMaterial chooses whether the asset itself or a per-renderer instance is read and
	/// written.
	/// </summary>
	private Texture targetTexture {
		get {
			if (sharedMaterial) {
				return targetRenderer.sharedMaterial.GetTexture (propertyName);
			} else {
				// Renderer.material creates an instance on first use.
				return targetRenderer.material.GetTexture (propertyName);
			}
		}
		set {
			if (sharedMaterial) {
				targetRenderer.sharedMaterial.SetTexture (propertyName, value);
			} else {
				targetRenderer.material.SetTexture (propertyName, value);
			}
		}
	}
}
