/*
 * Draws two fixed-size wire rectangles, red and then yellow, centred on the main camera's position
 * as scene-view gizmos.
 */
using UnityEngine;

public class CameraSize : MonoBehaviour {

    void OnDrawGizmos()
    {
        Camera cam = Camera.main;

        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(cam.transform.position, new Vector3(960, 640, 0));

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(cam.transform.position, new Vector3(906, 679.5f, 0));
    }
}
