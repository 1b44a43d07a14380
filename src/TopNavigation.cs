/*
 * Empty Start and Update; the component has no behavior of its own.
 */
using UnityEngine;

public class TopNavigation : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
