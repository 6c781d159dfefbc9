/*
 * A click loads the scene named by LevelName and consumes the click.
 */
using UnityEngine;

public class LoadLevel : MonoBehaviour {
    public string LevelName;

    private void OnClick(OnClickInfo info)
    {
        Application.LoadLevel(LevelName);
        info.Consumed = true;
    }
}
