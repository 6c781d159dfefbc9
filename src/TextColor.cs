using UnityEngine;

public class TextColor : MonoBehaviour {

	public Color color;

	// Use this for initialization
	void Awake () {
		// material gives this renderer its own copy, so only this text takes the colour, set
		// before the first frame.
		transform.GetComponent<MeshRenderer>().material.SetColor("_Color",color);
	}
}
