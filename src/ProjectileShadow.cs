/*
 * Keeps a shadow offset diagonally from a target transform each frame, using the parent aircraft
 * view's Height as the distance.
 */
using UnityEngine;

public class ProjectileShadow : MonoBehaviour
{
    private PlayerProjectileAircraftView parent;
    public Transform parentGameObject;

    void Start()
    {
        // This runs before parent is looked up, so the first placement uses the default height of
        // 25.
        UpdatePosition();
        this.parent = this.transform.parent.gameObject.GetComponent<PlayerProjectileAircraftView>();
    }

    void Update()
    {
        UpdatePosition();
    }

    private void UpdatePosition()
    {      
        if(parentGameObject == null)
        {
            return;
        }

        var height = 25.0f;
        if (this.parent != null)
        {
            height = parent.Height;
        }

        // Example: height 25 places the shadow 25 up, 25 right and 5 forward of the target.
        transform.position = parentGameObject.position + Vector3.up * height + Vector3.right * height + Vector3.forward * 5f;
    }
}
