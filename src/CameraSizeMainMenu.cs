/*
 * Each frame sets the main camera's orthographic size so that 960 units span the screen width, but
 * only on a 1024×768 screen; it also draws the framing rectangles as gizmos.
 */
using UnityEngine;

public class CameraSizeMainMenu : MonoBehaviour {

    void Update()
    {
        KeepWidthAt960();
    }

    private void KeepWidthAt960()
    {
        // On 1024×768 the ratio is 1.333 and the height is 960/1.333 = 720, so the orthographic
        // size becomes 360; other resolutions leave the size untouched.
        float ratio = (float)Screen.width / (float)Screen.height;
        float height = 960 / ratio;

        if (Screen.width == 1024 && Screen.height == 768)
        {
            Camera.main.orthographicSize = height / 2;
        }
    }

    void OnDrawGizmos()
    {
        Camera cam = Camera.main;

        Gizmos.color = Color.red;
        Gizmos.DrawWireCube(cam.transform.position, new Vector3(960, 640, 0));

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireCube(cam.transform.position, new Vector3(960, 720, 0));
    }
}
