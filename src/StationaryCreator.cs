/*
 * Spawns stationary scenery under the world's StationaryParent. Start gathers the distinct names
 * of the level's stationary objects and of enemies that become stationary objects on death. It
 * loads a prefab for each name from Resources/Stationary into GameObjects. AddStationaryObject
 * then finds a loaded prefab by name and places it using the spawn's position, draw order,
 * rotation and size. It either attaches the object directly or nests it under an animated movement
 * rig.
 */
using System.Collections.Generic;
using BattleGroupModel;
using UnityEngine;
using Vector2 = BattleGroupModel.Vector2;

public class StationaryCreator : MonoBehaviour
{
    /// <summary>
    /// Inspector prefabs plus those loaded in Start; an entry is null when a resource is missing or
    /// is not a GameObject, and GetObject skips such entries.
    /// </summary>
    public List<GameObject> GameObjects;
    
    private GameWorldView gameWorld;

    void Start()
    {
        this.gameWorld = GameWorldView.GameWorldStatic;

        var enemySpawns = this.gameWorld.World.EnemySpawns;
        var stationaryObjects = this.gameWorld.World.StationaryObjects;

        // Duplicate names are skipped, so each prefab is loaded once; this check is
        // case-sensitive, while GetObject ignores case.
        List<string> stationaryIds = new List<string>();
        foreach (var staticObject in stationaryObjects)
        {
            if (!stationaryIds.Contains(staticObject.Name))
            {
                stationaryIds.Add(staticObject.Name);
            }
        }

        foreach (var enemy in enemySpawns)
        {
            if (string.IsNullOrEmpty(enemy.ReplaceWithStationaryOnDeath))
            {
                continue;
            }

            if (!stationaryIds.Contains(enemy.ReplaceWithStationaryOnDeath))
            {
                stationaryIds.Add(enemy.ReplaceWithStationaryOnDeath);
            }
        }

        foreach (var id in stationaryIds)
        {
            var item = Resources.Load("Stationary/" + id) as GameObject;
            this.GameObjects.Add(item);
        }            
	}

    public void AddStationaryObject(StationaryObjectSpawn spawn, Vector2 offset)
    {
        var item = GetObject(spawn.Name);
        if (item == null)
        {
            return;
        }

        // The layer z is truncated to int before the draw order is added; e.g. a layer z of 50.7
        // with DrawOrder 3 gives 47.
        var layerOffset = -spawn.DrawOrder;
        var rotation = Quaternion.Euler(0, 0, spawn.Rotation);

        var offsetPos = VectorHelpers.ToVector3Pos(offset);
        // The given offset is subtracted, so spawn positions are placed relative to it.
        var pos = VectorHelpers.ToVector3Pos(
                spawn.Position,
                (int)GameWorldView.GetZFromLayer(RenderLayer.StationaryObject) + layerOffset) - offsetPos;

        var newItem = Instantiate(item, pos, rotation) as GameObject;
        // Appending SpawnTime tells apart instances of the same prefab.
        newItem.name += spawn.SpawnTime;

        // A Size of 0 keeps the prefab's own scale.
        if (spawn.Size != 0.0f)
        {
            newItem.transform.localScale = new Vector3(spawn.GetSizeX(), spawn.GetSizeY(), 1);
        }

        AddStationaryInternal(spawn, pos, newItem);
    }

    private void AddStationaryInternal(StationaryObjectSpawn spawn, Vector3 pos, GameObject newItem)
    {
        StationaryObjectView stationaryObjectView = newItem.GetComponent<StationaryObjectView>();
        // Only objects with a StationaryObjectView and RandomMovement set get the movement rig.
        if (stationaryObjectView != null && spawn.RandomMovement)
        {
            var movementParent = Instantiate(this.gameWorld.StationaryMovementParent, pos, Quaternion.identity) as Transform;
            // The item goes under the rig's first child, whose animation supplies the motion.
            var randomMovement = movementParent.GetChild(0);

            newItem.transform.parent = randomMovement;
            movementParent.position = pos;
            this.gameWorld.StationaryParent.AddChild(movementParent, pos);

            randomMovement.animation.Play();
            // Starting each state at a random time keeps several rigs from moving in step.
            foreach (AnimationState state in randomMovement.animation)
            {
                state.time = UnityEngine.Random.Range(0.0f, state.length);
            }
        }
        else
        {
            this.gameWorld.StationaryParent.AddChild(newItem.transform, pos);
        }    
    }

    private GameObject GetObject(string name)
    {
        // A prefab matches only a name of the same length, ignoring case, and the first match in
        // list order wins; e.g. "Rock" finds "rock" but not "rock2".
        name = name.ToLower();
        foreach (var gameObj in GameObjects)
        {
            if (gameObj == null) // Skip loading null objects.
            {
                continue;
            }

            var objName = gameObj.name.ToLower();
            if(objName.Length != name.Length)
            {
                continue;
            }

            if(objName != name && objName.Substring(0, name.Length) != name)
            {
                continue;
            }

            return gameObj;
        }

        return null;
    }

    /// <summary>
    /// Places an object at a given world position, rotation and scale, without draw order or random
    /// movement; the scale is set after attaching to StationaryParent.
    /// </summary>
    internal void AddStationaryObject(string stationaryName, Vector3 position, Quaternion rotation, Vector3 scale)
    {            
        var item = GetObject(stationaryName);
        if (item == null)
        {
            return;
        }

        var newItem = Instantiate(item, position, rotation) as GameObject;            

        this.gameWorld.StationaryParent.AddChild(newItem.transform, position);
        newItem.transform.localScale = scale;
    }
}
