/*
 * Caches the Transform and Rigidbody in Start for subclasses; an override of Start must call
 * base.Start, or both properties stay null.
 */
using UnityEngine;

public class BaseBehaviour : MonoBehaviour {

    // Properties ---------------
    public Transform transform { get; private set; }
    public Rigidbody rigidbody { get; private set; }

    // MonoBehaviour -----------
    // From MonoBehaviour
    protected virtual void Start()
    {
        this.transform = this.GetComponent<Transform>();
        this.rigidbody = this.GetComponent<Rigidbody>();
    }
}
