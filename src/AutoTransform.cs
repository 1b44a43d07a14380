using UnityEngine;

public class AutoTransform : MonoBehaviour {
	
	public float transformation;
	
	// Update is called once per frame
	void Update () {
		// Swings the global shader value between 0 and 1 about 1.6 times a second; the
		// transformation field is not used.
		Shader.SetGlobalFloat("_Transformation", (Mathf.Sin(Time.time*10) * 0.5f) + 0.5f );
	}
}
