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
        // The scale follows the aspect in proportion: at the starting aspect of 1 it is the
        // original size times scaleMultiplier, twice as wide a camera gives twice the size.
        sprite.transform.localScale = originalSize * scaleMultiplier * (Camera.main.aspect / originalAspect);
	}
}
