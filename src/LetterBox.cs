/*
 * Consumes every click on it, so objects farther along the ray get none.
 */
using UnityEngine;

public class LetterBox : MonoBehaviour
{
    void OnClick(OnClickInfo info)
    {
        info.Consumed = true;
    }
}
