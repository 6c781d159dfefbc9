/*
 * Draws a software mouse cursor: each frame it maps the mouse into world space, hides the system
 * cursor and takes the regular or selected material from the game world.
 */
using UnityEngine;

public class MouseCursor : MonoBehaviour {
    private float ratio;
    private GameWorldView gameWorld;
    public Material Regular;
    public Material Selected;
    private SetRenderQueue renderQueue;

    // Use this for initialization
    void Start ()
    {
        this.gameWorld = GameWorldView.GameWorldStatic;
        this.renderQueue = this.GetComponent<SetRenderQueue>();
        
        Screen.showCursor = false;
    }
	
	// Update is called once per frame
	void Update () {
        // World units per pixel: an orthographic size of 320 on a 640-pixel-high screen gives 1,
        // so the centre pixel maps to x=0, y=0.
        ratio = Camera.main.orthographicSize / (Screen.height * 0.5f);

        Vector3 inputPos = Input.mousePosition;

        transform.position = new Vector3(ratio * (inputPos.x - Screen.width / 2f), ratio * (inputPos.y - Screen.height / 2f), -490);

        var isScreenMouse = (inputPos.x < 0 || inputPos.y < 0 || inputPos.x > Screen.width || inputPos.y > Screen.height);

        bool showCursor = false;

        // The cursor is hidden while the left button is held (unless paused), while the mouse is
        // off-screen and while the UI debug flag is set.
        this.renderer.enabled = (!Input.GetMouseButton(0) || gameWorld.IsPaused) && !gameWorld.DEBUG_UIDisabled && !isScreenMouse && !showCursor;
        Screen.showCursor = showCursor;

        ClipCursorToScreen();

        this.renderer.material = gameWorld.ShowSelectionCursor() ? this.Selected : this.Regular;


        // The SetRenderQueue component is optional.
        if (renderQueue != null)
        {
            renderQueue.UpdateRenderQueue();
        }
    }

    private void ClipCursorToScreen()
    {
    }
}
