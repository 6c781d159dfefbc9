/*
 * Places an aiming marker over a followed enemy's launch position every frame. Start registers the
 * marker in the shared GameWorldView's HelpPointers list and picks click-style (PC) materials on
 * non-mobile platforms unless DEBUG_ALLOWUNLOCK is set. It then finds the Arrow, ArrowFlipped and
 * TargetPointer children and runs Update once. Update switches to "shoot again" materials once the
 * enemy is damaged, and switches from arrow to circle after a second or on levels other than 1. It
 * unregisters and destroys the marker after 1.5 or 3 seconds unless the world always shows the aim
 * helper for that enemy type.
 */
using System.Collections.Generic;
using BattleGroupModel;
using UnityEngine;

public class HelpPointer : MonoBehaviour 
{
    /// <summary>
    /// Must be assigned before Start runs; a null or dead enemy makes the next Update unregister
    /// and destroy the pointer.
    /// </summary>
    public IEnemy FollowEnemy;
    /// <summary>
    /// Supplies the render offset added to the model position; it is not null-checked, so it must
    /// be set whenever FollowEnemy is.
    /// </summary>
    public IGameObjectView FollowEnemyView;

    private GameWorldView gameWorld;
    private float startTime;
    private GameObject arrowChild;
    private GameObject arrowFlippedChild;
    private GameObject circleChild;
    /// <summary>
    /// True only on level 1; on other levels the arrows give way to the circle on the first Update
    /// that reaches the timing checks.
    /// </summary>
    private bool showShoot;

    public Material ShootAgainMaterial;
    public Material ShootAgainFlippedMaterial;
    public Material ShootPCMaterial;
    public Material ShootFlippedPCMaterial;
    public Material ShootAgainPCMaterial;
    public Material ShootAgainFlippedPCMaterial;

    public bool ShowUntilDestroyed { get; set; }
    private bool showClick;

    // Use this for initialization
    void Start () 
    {
        // PC materials are used on every platform except iPhone and Android.
        showClick = Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android;

        if (StartButton.DEBUG_ALLOWUNLOCK)
        {
            showClick = false;
        }

        gameWorld = GameWorldView.GameWorldStatic;
        gameWorld.HelpPointers.Add(this);

        this.startTime = Time.time;

        // FindChild returns null when a child is missing, so .gameObject would throw; the prefab
        // needs all three children.
        this.arrowChild = transform.FindChild("Arrow").gameObject;
        this.arrowFlippedChild = transform.FindChild("ArrowFlipped").gameObject;
        this.circleChild = transform.FindChild("TargetPointer").gameObject;

        this.showShoot = gameWorld.CurrentLevel == 1;

        if (showClick)
        {
            this.arrowChild.renderer.material = ShootPCMaterial;
            this.arrowFlippedChild.renderer.material = ShootFlippedPCMaterial;

            // The render queue is reapplied after each material swap; the component is optional,
            // hence the null checks.
            var arrowSetRenderQueue = arrowChild.GetComponent<SetRenderQueue>();
            if (arrowSetRenderQueue != null)
            {
                arrowSetRenderQueue.UpdateRenderQueue();
            }

            var arrowFlippedSetRenderQueue = arrowFlippedChild.GetComponent<SetRenderQueue>();
            if (arrowFlippedSetRenderQueue != null)
            {
                arrowFlippedSetRenderQueue.UpdateRenderQueue();
            }
        }

        // Running Update here positions the pointer, or destroys it, before it is first drawn at
        // its prefab position.
        this.Update();
    }

    void Update () 
    {
        // The pointer is removed from the world's list before destruction, so the list holds no
        // destroyed pointers; disabled debug UI also triggers this.
        if (FollowEnemy == null || FollowEnemy.IsDead || gameWorld.DEBUG_UIDisabled)
        {
            gameWorld.HelpPointers.Remove(this);
            Destroy(this.arrowChild);
            Destroy(this.arrowFlippedChild);
            Destroy(this.circleChild);
            Destroy(this.gameObject);
            return;
        }

        // With no launch position for the current weapon the timing checks are skipped, but
        // startTime still ages, so removal can follow as soon as a position appears.
        var launchPosition = FollowEnemy.GetLaunchPosition(gameWorld.currentWeapon);
        if (!launchPosition.HasValue)
        {
            return;
        }

        Vector3 offset = FollowEnemyView.GetPositionDifference();

        transform.position = VectorHelpers.ToVector3Pos(launchPosition.Value, -300) + offset;

        // Once the flipped arrow is shown, no branch here re-enables the regular arrow.
        if (transform.position.y < -200)
        {
            arrowChild.renderer.enabled = false;
            arrowFlippedChild.renderer.enabled = true;
        }

        // While the enemy stays damaged these materials are reassigned every frame, using the PC
        // variants when showClick is set.
        if (!FollowEnemy.AtFullHealth)
        {
            arrowChild.renderer.material = showClick ? ShootAgainPCMaterial : ShootAgainMaterial;
            arrowFlippedChild.renderer.material = showClick ? ShootAgainFlippedPCMaterial : ShootAgainFlippedMaterial;

            var arrowSetRenderQueue = arrowChild.GetComponent<SetRenderQueue>();
            if (arrowSetRenderQueue != null)
            {
                arrowSetRenderQueue.UpdateRenderQueue();
            }

            var arrowFlippedSetRenderQueue = arrowFlippedChild.GetComponent<SetRenderQueue>();
            if (arrowFlippedSetRenderQueue != null)
            {
                arrowFlippedSetRenderQueue.UpdateRenderQueue();
            }
        }

        // Don't do ShowUntilDestroyed here because showing the radar ring is desirable
        // in this case, as the player will have trouble seeing what ships are on screen
        // when paused because the splash menu will be covering most of the level.
        if (ShowUntilDestroyed || gameWorld.IsPaused)
        {
            return;
        }

        // Example: for a nearly still enemy (squared speed under 0.1), at 1.2 s the arrows hide
        // and the circle shows, and at 1.6 s the pointer is destroyed; a moving enemy keeps it
        // until 3 s.
        var timePassedSinceStart = Time.time - this.startTime;
        var alwaysShow = gameWorld.AlwaysShowAimHelper(FollowEnemy.GameObjectType);

        if (timePassedSinceStart > 1.0f || alwaysShow || !showShoot)
        {
            // turn off silo pointers after a period of time or when ship is off screen
            arrowChild.renderer.enabled = false;
            arrowFlippedChild.renderer.enabled = false;
            circleChild.renderer.enabled = true;
        }

        var showArrowTime = FollowEnemy.Velocity.MagnitudeSquared() < 0.1f 
            ? 1.5f 
            : 3.0f;

        // When the aim helper is always shown, time never removes the pointer; only death of the
        // enemy or disabled UI does.
        if (timePassedSinceStart > showArrowTime && !alwaysShow)
        {
            gameWorld.HelpPointers.Remove(this);
            Destroy(this.gameObject);
        }
    }
}
