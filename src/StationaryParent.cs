/*
 * Moves this object opposite to the player ship's velocity. FixedUpdate advances the stored
 * position, and Update shows that position extrapolated by the time since the last fixed step,
 * except while paused.
 */
using UnityEngine;

public class StationaryParent : MonoBehaviour {

    private GameWorldView gameWorld;

    private Vector3 velocity;
    private Vector3 thisFrame;

	// Use this for initialization
	void Start () {
		gameWorld = GameWorldView.GameWorldStatic;
		thisFrame = transform.position;
    }

    void FixedUpdate()
    {
        if (gameWorld.IsPaused) 
		{
            return;
        }

		thisFrame -= gameWorld.GetPlayerShipVelocity() * Time.fixedDeltaTime;
    }
	
	// Update is called once per frame
	void Update () {
		transform.position = GetLerpedPosition();
	}

    protected Vector3 GetLerpedPosition()
    {
        if (gameWorld.IsPaused)
        {
            return thisFrame;
        }
        return thisFrame - gameWorld.GetPlayerShipVelocity() * gameWorld.timeSinceLastFixedUpdate;
    }
	
	public void AddChild(Transform child, Vector3 position)
    {
        // difference is the current extrapolation offset; adding it puts the child at the
        // requested position relative to the stored, unextrapolated position.
        Vector3 difference = transform.position - thisFrame;

        child.parent = transform;
        child.position = position + difference;
    }
}
