/*
 * Scrolls a credits object upward at Speed units per second from just below the screen. Once it
 * has passed its children's combined height, it wraps back below the screen; Begin restarts the
 * scroll and End stops it.
 */
using UnityEngine;

public class CreditsMovement : MonoBehaviour {
    public float Speed;

    private bool move;
    private Vector3 startPos;
    private Bounds totalBounds;

    // Use this for initialization
    void Start () {
        // ResetPos runs before startPos is captured, so Begin always restarts from below the
        // bottom edge.
        ResetPos();

        this.startPos = this.transform.position;

        // A default Bounds starts at the origin, so the box also covers the origin; only children
        // and grandchildren are measured.
        totalBounds = new Bounds();
        foreach (Transform child in this.transform)
        {
            totalBounds.Encapsulate(child.renderer.bounds);

            foreach (Transform grandchild in child)
            {
                totalBounds.Encapsulate(grandchild.renderer.bounds);
            }

        }
    }

    public void Begin()
    {
        this.transform.position = this.startPos;
        this.move = true;
    }
    public void End()
    {
        this.move = false;
    }

    // Update is called once per frame
    void Update () {
        if (!move)
            return;

        this.transform.position += Vector3.up * Time.deltaTime * Speed;

        float cameraHeight = Camera.main.orthographicSize;

        // With a bounds height of 2000 and an orthographic size of 320, it wraps once y passes
        // 1920 and goes back to -320.
        if (this.transform.position.y > totalBounds.size.y + cameraHeight - 400)
        {
            ResetPos();
        }
    }

    private void ResetPos()
    {
        float cameraHeight = Camera.main.orthographicSize;

        Vector3 pos = this.transform.position;

        pos.y = -cameraHeight;
        this.transform.position = pos;
    }
}
