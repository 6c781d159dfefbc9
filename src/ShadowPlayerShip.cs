/*
 * Places a player-ship shadow at the parent's position, offset up and right by Height, along
 * forward by Depth and by a wandering offset, and keeps only the parent's z rotation; it destroys
 * itself on medium quality.
 */
using UnityEngine;

public class ShadowPlayerShip : MonoBehaviour {

	private Vector3 randomPositionOffset;
	private Vector3 randomVelocity;
	
	public float Depth;
	public float Height;

	private void Start () {
		UpdatePosition();
		if (QualityHelper.IsMediumQuality())
		{
			Destroy(gameObject);
		}
	}
	private void Update () {
		UpdateRotationAndPosition();
	}
    private void UpdateRotationAndPosition()
    {
        Vector3 rotation = transform.parent.transform.rotation.eulerAngles;
        // Only rotation about z is kept; the parent's x and y tilts are dropped.
        transform.rotation = Quaternion.Euler(0f, 0f, rotation.z);

        transform.position = transform.parent.position + Vector3.up * Height + Vector3.right * Height + Vector3.forward * Depth + randomPositionOffset;
    }
	/// <summary>
	/// Random walk: velocity gets a random kick of up to 3 per second on x and y, then a pull of 5%
	/// of the offset back toward the centre, then the offset moves by it.
	/// </summary>
	private void UpateRandomPosition(float deltaTime)
	{
		float acceleration = deltaTime * 3f;
		
		randomVelocity += new Vector3(Random.Range(-acceleration, acceleration), Random.Range(-acceleration, acceleration), 0f);
		
		randomVelocity += -randomPositionOffset * 0.05f;
		
		randomPositionOffset += randomVelocity * deltaTime;
		
		int radius = 7;
		// Offsets beyond 7 are clamped onto the radius-7 circle and velocity is cut to a tenth,
		// e.g. (14,0,0) becomes (7,0,0).
		if (randomPositionOffset.magnitude > radius)
		{
			randomVelocity *= 0.1f;
			randomPositionOffset.Normalize();
			randomPositionOffset *= radius;
		}
	}
	private void UpdatePosition()
	{
		if (!transform.parent.gameObject.active)
		{
			return;
		}
		
		transform.position = transform.parent.position + Vector3.up * Height + Vector3.right * Height + Vector3.forward * Depth + randomPositionOffset;
		transform.localRotation = Quaternion.identity;
	}
}
