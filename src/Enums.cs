/*
 * Shared game-wide types: enums for Game Center buttons, hit sounds, main-menu audio clips, rating
 * kinds and render layers, a delegate taking a GameObject, and small interfaces exposing a
 * disabled flag, a height and a position difference.
 */
using UnityEngine;

public enum GameCenterButtonType
{
    None, 
    Leaderboard,
    Achievements,
    Test,
}

public enum HitType
{
    NoSound,
    Explosion,
    HitExplsion,
    Direct,
    MissedTarget,
    Masonry,
    Splash
}

/// <summary>
/// ShipSelectButton plays ShipPrimarySelect or ShipSecondarySelect through
/// MainMenuAudioHelper.PlayClip on every click, whether or not that button is disabled.
/// </summary>
public enum MainMenuClip
{
    None,
    AboutEnter,
    GenericExit,
    GenericTap,
    Intro,
    LoadingText,
    MapEnter,
    MapExit,
    MedalsEnter,
    MoreContentEnter,
    ShipEnter,
    ShipExit,
    ShipPrimarySelect,
    ShipSecondarySelect,
    ShipSelectOk,
    Start
}


public enum RatingType
{
    Fun,
    Difficulty,
}

public enum RenderLayer
{
    None,
    Sea,
    Shadow,
    Ships,
    EnemyShips,
    StationaryObject,
    EnemyLand,
    EnemyAircraft, 
    Missiles,
    EnemyTorpedos,
    Debris,
    PlayerProjectileAircraft,
    Plane,
    TorpedoBubble,
}

public delegate void SetMovingObjectDelegate(GameObject obj);

public interface IRandomOffsetParent
{
    bool Disabled { get; }
}

public interface IParentWithHeight
{
    float Height { get; }
}

public interface IGameObjectView
{
    Vector3 GetPositionDifference();
}
