/*
 * Holds inspector references and a nullable start time, and defines no methods.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour
{
    private float? startTime;

    public GameObject MainMenuObject;
    private GameWorldView gameWorld;
    public GameObject PauseHoldText;
}
