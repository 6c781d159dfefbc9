// The host's scene and prefab registry: what the editor's scene and prefab files would hold,
// only the objects, children, components and field values that the game's code looks up or binds.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.Scenes["Splash"] = Splash;
        Engine.Scenes["InGame"] = InGame;
        Engine.Scenes["Intro"] = Intro;
        Engine.Scenes["MainMenu"] = MainMenu;
        Engine.Scenes["ShipSelect"] = ShipSelect;
    }

    /// <summary>
    /// A named object with its parent and local position.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    private static void Splash()
    {
        Obj("Splash").AddComponent<Splash>();
    }
}
