/*
 * Before each camera renders the object, passes that camera's model-view matrix and its inverse to
 * the object's material.
 */
using UnityEngine;

public class Twirly : MonoBehaviour
{
    void OnWillRenderObject()
    {
        Camera cam = Camera.current;

        Matrix4x4 MV = cam.worldToCameraMatrix * renderer.localToWorldMatrix;

        renderer.material.SetMatrix("_MV", MV);
        renderer.material.SetMatrix("_IMV", MV.inverse);
    }
}
