using UnityEngine;

/// <summary>
/// A pooled object; Kill sends it back to its pool.
/// </summary>
public class NoAmmo : PoolObject
{
	
	// Use this for initialization
	void Start () 
	{
	    
	}
	
	// Update is called once per frame
	void Update () 
	{
	    
	}

    public void Kill()
    {
        this.Destroy();
    }
}
