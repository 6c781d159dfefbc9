/*
 * Spawns one finger help pointer for the enemy craft or missile set on this component. Update
 * waits until an enemy model exists, then applies its ShowAimpointHelperTime. A value of zero
 * shows nothing unless the world always shows aim help for that enemy type, and the absolute value
 * sets a delay in game time from Start. A negative value also waits while any help pointers exist
 * and keeps the pointer until the enemy is destroyed. The pointer is placed from the enemy's
 * launch position for the current weapon.
 */
using BattleGroupModel;
using UnityEngine;

public class ShowHelpFinger : MonoBehaviour
{
    public GameObject FingerHelper;

    private float creationTime;
    private bool shown;
    public EnemyCraftView enemyCraft;
    public EnemyMissileView enemyMissile;

    private GameWorldView gameWorld;

    void Start()
    {
        gameWorld = GameWorldView.GameWorldStatic;
        creationTime = gameWorld.GameTime;
    }

    void Update()
    {
        var enemyModel = GetEnemy();
        if (enemyModel == null)
            return;

        var alwaysShow = gameWorld.AlwaysShowAimHelper(enemyModel.GameObjectType);

        if (shown)
            return;

        if (!alwaysShow && enemyModel.ShowAimpointHelperTime == 0.0f)
            return;

        // Example: a ShowAimpointHelperTime of -2 waits 2 s of game time after Start, the same as
        // +2.
        if (!alwaysShow && (gameWorld.GameTime - creationTime < Mathf.Abs(enemyModel.ShowAimpointHelperTime)))
            return;

        // This check has no alwaysShow exception, so negative times defer to existing pointers
        // even when aim help is always shown.
        if (enemyModel.ShowAimpointHelperTime < 0.0f && gameWorld.HelpPointers.Count > 0)
            return;

        var offsetPos = GetOffsetPosition();

        // With no launch position for the current weapon, nothing spawns this frame and the checks
        // run again on the next Update.
        if (!offsetPos.HasValue)
            return;

        var fingerHelpObject = (GameObject)Instantiate(FingerHelper, offsetPos.Value, Quaternion.identity);

        var helpPointer = fingerHelpObject.GetComponent<HelpPointer>();
        helpPointer.FollowEnemy = enemyModel;
        helpPointer.FollowEnemyView = GetEnemyView();
        helpPointer.ShowUntilDestroyed = enemyModel.ShowAimpointHelperTime < 0.0f;
        // Setting shown stops any further spawn from this component.
        shown = true;
    }

    private Vector3? GetOffsetPosition()
    {
        var enemyObject = GetEnemy();

        if (enemyObject == null)
            return transform.position;

        var launch = enemyObject.GetLaunchPosition(gameWorld.currentWeapon);

        return !launch.HasValue ? (Vector3?)null : launch.Value.ToVector3Pos(-300.0f);
    }

    private IEnemy GetEnemy()
    {
        // The missile wins when both references are set; GetEnemyView uses the same order, so the
        // model and the view always come from the same enemy.
        if (enemyCraft == null && enemyMissile == null)
            return null;

        if (enemyMissile != null)
            return enemyMissile.Model;
        
        if (enemyCraft != null)
            return enemyCraft.Model;

        return null;
    }

    private IGameObjectView GetEnemyView()
    {
        if (enemyCraft == null && enemyMissile == null)
            return null;

        if (enemyMissile != null)
            return enemyMissile;

        if (enemyCraft != null)
            return enemyCraft;

        return null;
    }
}
