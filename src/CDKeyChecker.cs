/*
 * Shows DemoImage unless the key stored in player prefs passes CDKey.ValidateKey; an empty stored
 * key shows it straight away without validating.
 */
using UnityEngine;
using BattleGroup.Helpers;
using CDKeys;

public class CDKeyChecker : MonoBehaviour
{
	public GameObject DemoImage;
	public bool IsValid;

	private void Start()
	{
		string key = PlayerPrefHelper.CDKey;

		if (string.IsNullOrEmpty(key))
		{
			DemoImage.renderer.enabled = true;
			return;
		}

		Validate(key);
	}

    /// <summary>
    /// Once a key has passed, later calls return true without checking again; otherwise the key is
    /// saved to prefs even when it fails.
    /// </summary>
    internal bool Validate(string currentKey)
    {
		if(IsValid)
		{
			return true;
		}

        PlayerPrefHelper.CDKey = currentKey;

        // Verify against actual code. 
        IsValid = CDKey.ValidateKey(currentKey);
        DemoImage.renderer.enabled = !IsValid;

        return IsValid;
    }
}
