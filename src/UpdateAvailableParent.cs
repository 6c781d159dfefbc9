/*
 * Shows the update prompt and handles the answers: Show decides whether it appears, Yes opens the
 * stored link and quits, and No just hides it.
 */
using UnityEngine;

public class UpdateAvailableParent : MonoBehaviour {
    private string url;

    internal void Show(string url, int versionNumber)
    {
        int currentVersion = BattleGroup.Helpers.PlayerPrefHelper.VersionChecked;

        int callThreshold = 5;

        // A version already shown is held back on the next five calls, as the stored count climbs
        // from 0 to 5; the sixth call resets the count and shows the prompt again.
        if (versionNumber == currentVersion)
        {
            int c = BattleGroup.Helpers.PlayerPrefHelper.VersionCheckNotCalledCount;

            if (c < callThreshold)
            {
                BattleGroup.Helpers.PlayerPrefHelper.VersionCheckNotCalledCount++;
                return;
            }
            else
            {
                BattleGroup.Helpers.PlayerPrefHelper.VersionCheckNotCalledCount = 0;
            }
        }
        // The shown version is remembered, so only that version is held back and a newer one shows
        // at once.
        BattleGroup.Helpers.PlayerPrefHelper.VersionChecked = versionNumber;

        gameObject.SetActiveRecursively(true);
        this.url = url;
    }

    internal void YesPressed()
    {
        Application.OpenURL(url);
        Application.Quit();
        Close();
    }

    internal void NoPressed()
    {
        Close();
    }

    private void Close()
    {
        gameObject.SetActiveRecursively(false);
    }
}
