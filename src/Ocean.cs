/*
 * Scrolls the ocean material so the water appears to pass under the player's ship. On quality
 * other than medium it also drifts two bump-map layers. Start picks one of four materials from the
 * quality level and from whether the level is Level2 or Level8, then refreshes the render queue.
 * Update advances the main texture offset from the player ship's velocity, scaled by the object's
 * size, and freezes it while paused; the bump drift keeps advancing during pause.
 */
using UnityEngine;
using BattleGroup.Helpers;
using BattleGroupModel;
using Vector2 = UnityEngine.Vector2;

public class Ocean : MonoBehaviour
{
    public Material SimpleOcean;
    public Material iPadOcean;
    public Material SimpleOcean2;
    public Material iPadOcean2;

    private GameWorldView gameWorld;

    private float xOffset;
    private float yOffset;

    /// <summary>
    /// Scales of 1 make the bump maps follow the main texture's offsets one to one.
    /// </summary>
    private Vector2 bumpMapScale = new Vector2(1.0f, 1.0f);
    private Vector2 bumpMap2Scale = new Vector2(1.0f, 1.0f);

    // High quality
    private float bumpYoffset;
    private float bumpYoffset2;
    public float speed;
    public float scale;
    public Vector3 sunDirection;

    void Start()
    {
        this.gameWorld = GameWorldView.GameWorldStatic;

        var levelName = PlayerPrefHelper.LevelName;
        // Level2 and Level8 use the alternate material of each quality pair.
        bool isSpecialLevel = levelName == "Level2" || levelName == "Level8";

        if (QualityHelper.IsMediumQuality())
        {
            this.renderer.material = isSpecialLevel
                ? this.SimpleOcean2
                : this.SimpleOcean;
        }
        else
        {
            renderer.material = isSpecialLevel
                ? this.iPadOcean2
                : this.iPadOcean;
        }

        // The object must carry a SetRenderQueue component, since the result is used without a
        // null check.
        var setRenderQueue = GetComponent<SetRenderQueue>();
        setRenderQueue.UpdateRenderQueue();
    }

    void Update()
    {
        UpdatePosition();
            
        // Medium quality scrolls only the main texture.
        if (QualityHelper.IsMediumQuality())
        {
            return;
        }

        // The first layer is shifted by a fixed 0.34 in x and creeps upward; the second drifts the
        // other way.
        renderer.material.SetTextureOffset(
            "_BumpMap",
            new Vector2(
                this.xOffset * this.bumpMapScale.x + 0.34f,
                this.yOffset * this.bumpMapScale.y + this.bumpYoffset));

        renderer.material.SetTextureOffset(
            "_BumpMap2",
            new Vector2(
                this.xOffset * this.bumpMap2Scale.x,
                this.yOffset * this.bumpMap2Scale.y + this.bumpYoffset2));

        // Example: bumpYoffset gains 0.002 per second, while bumpYoffset2 loses 0.004 per second,
        // twice as fast in the opposite direction.
        float inv = 0.002f;
        bumpYoffset += inv * Time.deltaTime;
        bumpYoffset2 -= (inv + 0.002f) * Time.deltaTime;
    }

    private void UpdateWaterColors()
    {
        // Shades each vertex grey by the dot product of sunDirection and its normal; the mesh
        // needs at least as many normals as colors.
        Color[] colors = this.GetComponent<MeshFilter>().mesh.colors;
        Vector3[] normals = this.GetComponent<MeshFilter>().mesh.normals;

        for (int i = 0; i < colors.Length; i++)
        {
            var value = Vector3.Dot(this.sunDirection, normals[i]);
            colors[i] = new Color(value, value, value);
        }

        this.GetComponent<MeshFilter>().mesh.colors = colors;
    }

    private void UpdatePosition()
    {
        if (this.gameWorld.IsPaused)
        {
            return;
        }

        // The offset applied here is the value from earlier frames; the new movement is added
        // below and shows on the next frame.
        renderer.material.mainTextureOffset = new Vector2(this.xOffset, this.yOffset);

        Vector3 playerVelocity = this.gameWorld.GetPlayerShipVelocity();
        float xMovement = playerVelocity.x;
        float yMovement = playerVelocity.y;

        // Dividing by the scale keeps the texture moving at world speed; e.g. x velocity 10 with
        // localScale.x 100 moves the offset 0.1 per second.
        this.xOffset += xMovement * Time.deltaTime / transform.localScale.x;
        this.yOffset += yMovement * Time.deltaTime / transform.localScale.y;
    }
}
