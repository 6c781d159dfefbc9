using System;
using System.Collections.Generic;
using BattleGroupModel;
using UnityEngine;

/// <summary>
/// Handles the adding and removing of GAmeObject Views, also helps with Object pooling for commonly added Views
/// </summary>
public class GameObjectHelper<IT, T> where IT : IGameObject where T : GameObjectView<IT>
{
    /// <summary>
    /// A function that returns a prefab based on a model object
    /// </summary>
    public Func<IT, T> Prefab;

    /// <summary>
    /// Maps each model object to the view currently showing it.
    /// </summary>
    Dictionary<IT, T> objectsDictionary = new Dictionary<IT, T>();
    List<T> objs = new List<T>();
	public IEnumerable<T> Values { get { return objectsDictionary.Values; } }
	
	int poolSize;

    //This Dictionary holds the Pool for each prefab
    Dictionary<T, List<T>> objectPools = new Dictionary<T, List<T>>();

    /// <summary>
    /// Initiaies the GameObjectHelper
    /// </summary>
    /// <param name="addManager">An EventManager that triggers when a model Object is added</param>
    /// <param name="removeManager">An EventManager that triggers when a model Object is removed</param>
    /// <param name="prefab">A function that returns a Prefab based on a model Object</param>
    /// <param name="poolSize">The number of objects to have for each prefab in the pool</param>
    /// <param name="realPrefabs">A list of Prefabs that can be instantiated</param>
    /// <param name="realPrefabCounts">The nubmer of objects to have for each prefab in pool</param>
    public void Init (EventManager<IT> addManager, EventManager<IT> removeManager, Func<IT, T> prefab, int poolSize, List<T> realPrefabs, List<int> realPrefabCounts)
	{
		addManager.Add(ObjectAdded);
		removeManager.Add(ObjectRemoved);
		Prefab = prefab;
		this.poolSize = poolSize;
		
        //Create the pool
		if (poolSize > 0)
		{
			for (int i = 0; i < realPrefabs.Count; i++)
			{
				T key = realPrefabs[i];
				int count = realPrefabCounts[i];

				// The list capacity uses poolSize, while the number of instances made comes from
				// realPrefabCounts at the same index.
				var list = new List<T>(poolSize);

				objectPools.Add(key, list);

				for (int j = 0; j < count; j++)
				{
					T inst = UnityEngine.Object.Instantiate(key) as T;
					// Pre-made instances start inactive, and an inactive one is what GetObject
					// treats as free.
					inst.gameObject.SetActiveRecursively(false);
					list.Add(inst);
				}
			}
		}
	}
	
	public void ObjectAdded (IT obj)
	{
		// Objects with no prefab function, or null models, get no view.
		if (obj == null || Prefab == null) return;

		T newObj = GetObject(obj);

        //No Object found so do nothing
		if (newObj == null) return;

        //Yay, it worked track the object
		objectsDictionary.Add(obj, newObj);
		objs.Add(newObj);
		newObj.UpdateFromModel();
	}

	public void ObjectRemoved (IT obj)
	{
		if (obj == null) return;
		if (objectsDictionary.ContainsKey(obj) == false) return;
		T o = objectsDictionary[obj];
		objs.Remove(o);
		objectsDictionary.Remove(obj);

		// The view is not put straight back into the pool here; it only counts as free once it
		// becomes inactive.
		o.Kill();
	}

    public void UpdatePositions ()
	{
		// Entries destroyed by Unity compare equal to null and are skipped.
		foreach (T o in objs)
		{
			if (o == null) continue;
			
			o.UpdatePositionFromModel(false);
		}
	}
	
	public void Update ()
	{
		foreach (T o in objs)
		{
			if (o == null) continue;
			
			o.UpdateFromModel();
		}
	}
	
	T GetObject (IT obj)
	{
        //Get the prefab
		T prefab = Prefab(obj);

        //If no pooling, instantiate and return
		if (poolSize == 0)
		{
			// Without pooling a fresh instance is made each time and Init is not called on it.
			return CreateNew(obj, prefab);
		}

        //Otherwise sort the list in order of the last destroyed object, so we pick one that was destroyed ages ago, so it fades out
        //before being re-used
		var list = objectPools[prefab];
		list.Sort((a, b) => a.LastDestroyedTime.CompareTo(b.LastDestroyedTime));

        //For this prefab, find an inactive instance
		foreach (var x in list)
		{
			if (x.gameObject.active == true) continue;

            x.Model = obj;
			x.Init(DestroyObject);
			x.gameObject.SetActiveRecursively(true);
			x.UpdateFromModel();
			return x;
		}

		//We haven't found any ready to re-use (so a lot of these objects must be on screeen, so we should create a new one

		Debug.LogWarning("No Objects left in pool of " + typeof(IT));
		
		var o = CreateNew(obj, prefab);
		o.Init(DestroyObject);
		o.UpdateFromModel();
		// The overflow instance joins the pool, so the pool grows to match peak demand.
		list.Add(o);
		
		return o;
	}

    private static T CreateNew(IT obj, T prefab)
    {
        var o = UnityEngine.Object.Instantiate(prefab) as T;
        o.Model = obj;
        return o;
    }

    /// <summary>
    /// Once we are deemed to no longer need an object we destroy it through this function
    /// </summary>
    /// <param name="obj"></param>
    public void DestroyObject(GameObjectView<IT> obj)
    {
        // Deactivating marks the view as free for reuse by GetObject.
        obj.gameObject.SetActiveRecursively(false);
    }
	
	public T GetViewObject (IT modelObject)
	{
		// Null is returned both for a null model and for one with no tracked view.
		if (modelObject == null) return null;
		if (objectsDictionary.ContainsKey(modelObject) == false) return null;
		
		return objectsDictionary[modelObject];
	}
}
