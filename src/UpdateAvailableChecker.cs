/*
 * Fetches an update notice once per play and, if it names a build newer than buildNumber, passes
 * its link and version to UpdateAvailableHelp. A failed request, wrong format, unparseable version
 * or rejected link ends the check without a message.
 */
using UnityEngine;
using System.Collections;

public class UpdateAvailableChecker : MonoBehaviour {
    public UpdateAvailableParent UpdateAvailableHelp;

    public int buildNumber;

    const string updateCheckUrl = "http://www.game-updates.example/UpdateAvailable.html";

// Use this for initialization
void Start () {
        // The request starts before the coroutine checks the once-per-play flag, so it is sent
        // even when the check is then skipped.
        WWW www = new WWW(updateCheckUrl);
        StartCoroutine(CheckUpdateAvailable(www));
    }

    IEnumerator CheckUpdateAvailable(WWW www)
    {
        if (BattleGroup.Helpers.PlayerPrefHelper.VersionCheckedThisPlay)
            yield break;
        BattleGroup.Helpers.PlayerPrefHelper.VersionCheckedThisPlay = true;
        
        if (www == null || !string.IsNullOrEmpty(www.error))
            yield break;

        yield return www;

        if (www == null || !string.IsNullOrEmpty(www.error))
            yield break;

        // The reply must split on "~~~" into exactly two non-empty parts, such as "Version:42" and
        // "Update:" followed by a link; 42 is then compared with buildNumber.
        string[] lines = www.text.Split(new string[] { "~~~" }, System.StringSplitOptions.RemoveEmptyEntries);

        if (lines.Length != 2)
            yield break;

        string updateString = "Update:";
        string versionString = "Version:";

        if (!lines[0].StartsWith(versionString) || !lines[1].StartsWith(updateString))
            yield break;

        string version = lines[0].Replace(versionString, string.Empty);
        int versionInt = 0;
        if (!int.TryParse(version, out versionInt))
            yield break;

        // Equal or older versions are ignored.
        if (versionInt <= buildNumber)
            yield break;

        string url = lines[1].Replace(updateString, string.Empty);
        // Only a web page on the update server itself is offered, as the answer comes unencrypted.
        System.Uri uri;
        if (!System.Uri.TryCreate(url, System.UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https") || uri.Host != new System.Uri(updateCheckUrl).Host)
            yield break;

        UpdateAvailableHelp.Show(url, versionInt);
    }
}
