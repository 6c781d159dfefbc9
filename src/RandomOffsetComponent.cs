/*
 * Produces a wandering position and rotation offset for a parent. Each update moves the current
 * values toward random targets at fixed speeds, and picks a new target once the current value is
 * within one step. AddDamage pushes the position offset directly, and it then moves back toward
 * its target.
 */
using UnityEngine;

public class RandomOffsetComponent
{
    private Vector3 positionOffset = Vector3.zero;
    private float orientationOffset = 0.0f;

    public Vector3 currentPositionOffset = Vector3.zero;
    public float currentOrientationOffset = 0.0f;

    public float moveSpeed = 1.0f;
    /// <summary>
    /// Position targets lie within ±offsetSize in x and y, and rotation targets within
    /// ±rotationSize.
    /// </summary>
    public float offsetSize = 5.0f;

    public float rotateSpeed = 0.5f;
    public float rotationSize = 2;

    private IRandomOffsetParent parent;

    public RandomOffsetComponent(IRandomOffsetParent parent)
    {
        this.parent = parent;
    }

    public void Update(float deltaTime)
    {
        // While the parent is disabled, both offsets hold their values.
        if (parent.Disabled)
        {
            return;
        }

        // Position steps use Unity's Time.deltaTime, while rotation steps use the deltaTime
        // argument.
        float moveStep = this.moveSpeed * Time.deltaTime;
        float rotationStep = this.rotateSpeed * deltaTime;

        // Example: moveSpeed 1 at 0.02 s gives a 0.02 step; once within 0.02 of the target, a new
        // target is picked before moving.
        if ((this.positionOffset - this.currentPositionOffset).magnitude < moveStep)
        {
            this.positionOffset = new Vector3(
                Random.Range(-this.offsetSize, this.offsetSize),
                Random.Range(-this.offsetSize, this.offsetSize),
                0);
        }

        if (Mathf.Abs(this.orientationOffset - this.currentOrientationOffset) < rotationStep)
        {
            this.orientationOffset = Random.Range(-this.rotationSize, this.rotationSize);
        }

        this.currentPositionOffset = Vector3.MoveTowards(
            this.currentPositionOffset,
            this.positionOffset,
            moveStep);

        this.currentOrientationOffset = Mathf.MoveTowards(
            this.currentOrientationOffset,
            this.orientationOffset,
            rotationStep);
    }

    internal void AddDamage(Vector3 vec3)
    {
        this.currentPositionOffset += vec3;
    }
}
