using UnityEngine;

public class SpriteScaler : MonoBehaviour
{
    public float scaleMultiplier = 1f;

    UISprite sprite;
    Vector3 originalSize;
    float originalAspect = 1f;

    void Start()
    {
        sprite = GetComponent<UISprite>();
        originalSize = sprite.transform.localScale;
    }
	
	// Update is called once per frame
	void LateUpdate ()
    {
        // At the starting aspect of 1 the scale is zero. The sprite only grows as the camera gets
        // wider, and it flips below an aspect of 1.
        sprite.transform.localScale = originalSize * scaleMultiplier * (Camera.main.aspect - originalAspect);
	}
}
