using UnityEngine;

/// <summary>
/// Only holds the offsetRotation and instantSnap settings; Start and Update do nothing.
/// </summary>
public class AutoRotate : MonoBehaviour {
    public float offsetRotation;
    public bool instantSnap;

    // Use this for initialization
    void Start () {
    }
    
    // Update is called once per frame
    void Update () {
    }
}
