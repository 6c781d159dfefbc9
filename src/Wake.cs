/*
 * Points the player craft's wake particles opposite the ship's velocity each frame, keeping the
 * speeds recorded at Start. Emission stops when the craft is dead, not moving or disabled. The
 * whole object is deactivated at Start if the model disables wakes.
 */
using UnityEngine;

public class Wake : MonoBehaviour 
{
    private ParticleEmitter wakeEmitter;    
    private GameWorldView gameWorld;
    /// <summary>
    /// Must be set before Start, which reads Parent.Model without a null check.
    /// </summary>
    public PlayerCraftView Parent;
    private float initialVelocity;
    private float initialForce;
    private ParticleAnimator animator;
   
    void Start() 
    {
        if (Parent.Model.DisableWake)
        {
            this.gameObject.active = false;
            return;
        }

        this.wakeEmitter = this.particleEmitter;
        this.gameWorld = GameWorldView.GameWorldStatic;
        
        this.animator = wakeEmitter.GetComponent<ParticleAnimator>();
        // Only the magnitudes are kept; Update re-aims both values along the current direction.
        this.initialVelocity = this.wakeEmitter.worldVelocity.magnitude;
        this.initialForce = this.animator.force.magnitude;
    }

    void Update()
    {
        if (Parent.Model == null)
        {
            return;
        }

        if (Parent.IsDead)
        {   
            this.wakeEmitter.emit = false;
            return;
        }

        // A zero velocity normalizes to zero, which zeroes both values; emission is also turned
        // off below in that case.
        var velocity = -gameWorld.GetPlayerShipVelocity();
        velocity.Normalize();

        // The 0.75 factor makes particles leave slower than the emitter's original setting.
        this.wakeEmitter.worldVelocity = velocity * this.initialVelocity * 0.75f;
        this.animator.force = velocity * this.initialForce;

        wakeEmitter.emit = gameWorld.GetPlayerShipVelocity().magnitude != 0 && !Parent.Model.Disabled;
    }
}
