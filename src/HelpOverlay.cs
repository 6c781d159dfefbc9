/*
 * Consumes any click on it and hides its parent object together with all of the parent's children.
 */
using UnityEngine;

public class HelpOverlay : MonoBehaviour {

	void OnClick (OnClickInfo info) {
        info.Consumed = true;
        transform.parent.gameObject.SetActiveRecursively(false);
	}
}
