/*
 * At start, gives every renderer in the scene the shared material, keeps each renderer's own main
 * texture, and attaches Twirly to each one.
 */
using UnityEngine;

public class RuntimeTwirlyfier : MonoBehaviour
{
    public Material material;
    void Start()
    {
        Renderer[] renderers = FindObjectsOfType(typeof(Renderer)) as Renderer[];
        foreach (Renderer r in renderers)
        {
            Texture t = r.material.mainTexture;
            r.material = material;
            r.material.mainTexture = t;

            r.gameObject.AddComponent<Twirly>();
        }
    }
}
