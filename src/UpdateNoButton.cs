/*
 * A click tells the parent update prompt to close and consumes the click.
 */
using UnityEngine;

public class UpdateNoButton : MonoBehaviour {
    public UpdateAvailableParent parent;

    private void OnClick(OnClickInfo info)
    {
        parent.NoPressed();
        info.Consumed = true;
    }
}
