/*
 * Camera behaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class OverlayCamera : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
