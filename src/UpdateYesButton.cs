/*
 * A click accepts the parent update prompt, opening its link, and consumes the click.
 */
using UnityEngine;

public class UpdateYesButton : MonoBehaviour
{
    public UpdateAvailableParent parent;

    private void OnClick(OnClickInfo info)
    {
        parent.YesPressed();
        info.Consumed = true;
    }
}
