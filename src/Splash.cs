/*
 * Caps the frame rate at 100, then after 1.5 seconds sets the level name to Level1 and loads the
 * InGame scene.
 */
using System.Collections;
using UnityEngine;
using BattleGroup.Helpers;

public class Splash : MonoBehaviour
{
    void Start()
    {
        Application.targetFrameRate = 100;
        StartCoroutine(LoadLevel());
    }

    IEnumerator LoadLevel()
    {
        yield return new WaitForSeconds(1.5f);

        PlayerPrefHelper.LevelName = "Level1";

        Application.LoadLevel("InGame");
    }
}
