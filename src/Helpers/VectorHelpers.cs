using UnityEngine;

/// <summary>
/// Conversions between the model's vectors and the engine's: the model's X and Y are the world's x and y.
/// </summary>
public static class VectorHelpers
{
    public static Vector3 ToVector3Pos(this BattleGroupModel.Vector2 v, float z = 0f)
    {
        return new Vector3(v.X, v.Y, z);
    }

    public static Vector3 ToVector3Pos(this BattleGroupModel.iVector2 v, float z = 0f)
    {
        return new Vector3(v.X, v.Y, z);
    }

    public static Vector3 ToVector3(this BattleGroupModel.Vector2 v, float z = 0f)
    {
        return v.ToVector3Pos(z);
    }

    public static Vector3 ToVector3(this BattleGroupModel.iVector2 v, float z = 0f)
    {
        return v.ToVector3Pos(z);
    }

    public static BattleGroupModel.Vector2 ToVector2Pos(this Vector3 v)
    {
        return new BattleGroupModel.Vector2(v.x, v.y);
    }
}
