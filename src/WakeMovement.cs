/*
 * Animates a ship's wake by fading its alpha and scrolling its texture. Each frame, the world's
 * player-ship speed is adjusted by how fast this object moved along or against the parent's
 * facing. The wake fades out over 2 s when the parent is dead or nearly still, and fades in over 5
 * s otherwise. While the game is unpaused, the texture offset advances by Speed × velocity × 1.6
 * per second.
 */
using UnityEngine;

public class WakeMovement : MonoBehaviour
{
    public float Speed;
    public PlayerCraftView parent;
	private GameWorldView gameWorld;

    private float alpha;
    private float currentVelocity;
    private float textureOffset;

	private Vector3 lastFramePos;

    private void Start()
    {
		gameWorld = GameWorldView.GameWorldStatic;

        // Make sure that this shows the correct velocity. 
        currentVelocity = gameWorld.GetPlayerShipVelocity().magnitude;
		lastFramePos = transform.position;

		if (parent.Model.DisableWake)
		{
			gameObject.active = false;
			return;
		}
    }

    private void Update()
    {
		if (parent.Model == null)
		{
			return;
		}

		float shipVelocity = gameWorld.GetPlayerShipVelocity().magnitude;

		Vector3 deltaPos = transform.position - lastFramePos;
		lastFramePos = transform.position;

		shipVelocity = UpdateVelocityForMovement(shipVelocity, deltaPos);

		if (parent.IsDead || shipVelocity < 0.01f)
        {
            alpha = Mathf.MoveTowards(alpha, 0, Time.deltaTime / 2);
        }
        else
        {
            alpha = Mathf.MoveTowards(alpha, 1, Time.deltaTime / 5);
        }

		renderer.enabled = alpha > 0 && parent.Model.Disabled == false;
		Color color = renderer.material.color;
        color.a = alpha;
        renderer.material.color = color;

        if (gameWorld.IsPaused)
        {
            return;
        }

        currentVelocity = shipVelocity;

        textureOffset -= Speed * currentVelocity * 1.6f * Time.deltaTime;

        renderer.material.mainTextureOffset = new Vector2(textureOffset, 0);
    }

	private float UpdateVelocityForMovement(float shipVelocity, Vector3 deltaPos)
	{
		if (deltaPos.sqrMagnitude == 0)
		{
			return shipVelocity;
		}

		Vector3 forward = parent.transform.right;

		// ang is 1 when moving straight along the parent's right vector, 0 sideways and -1
		// backwards; for example, 2 units in 0.1 s straight ahead adds 20 to the speed.
		float ang = (90 - Vector3.Angle(forward, deltaPos)) / 90f;

		float angDiff = ang * deltaPos.magnitude / Time.deltaTime;

		shipVelocity += angDiff;

		return shipVelocity;
	}
}
