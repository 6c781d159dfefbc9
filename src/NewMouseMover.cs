/*
 * Gives desktop and web players click, drag and release messages like those FingerManager sends
 * for touches, and defines the payloads both use. A press sends OnClick nearest first and records
 * one object as the mover. While a mover is set, it gets OnMove every frame with the world mouse
 * position. On release it gets OnUp and is cleared, and Escape asks the main menu to show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class OnClickInfo
{
    public Vector3 position;
    /// <summary>
    /// Set by a receiver to stop delivery to objects farther along the ray.
    /// </summary>
    public bool Consumed;
    /// <summary>
    /// Set by a receiver to keep its object from becoming the mover.
    /// </summary>
    public bool DontSelectAsMover;
    public SetMovingObjectDelegate setMovingDelegate;
    public bool rightClick;
    public int inputID;
}

public class OnMoveInfo
{
    public Vector3 position;
    public int inputID;
}

public class OnUpInfo
{
    public bool Moved;
    public bool rightClick;
    public int inputID;
    public bool Cancelled;
}

public class NewMouseMover : MonoBehaviour {
    private GameObject movingObject;
    private Vector3 startPosition;

    public GameObject MainMenuObject;

    public void SetMovingObject(GameObject obj)
    {
        movingObject = obj;
    }

    // Update is called once per frame
    void Update () {
        // Every other platform returns at once.
        if (Application.platform != RuntimePlatform.OSXEditor &&
            Application.platform != RuntimePlatform.OSXPlayer &&
            Application.platform != RuntimePlatform.WindowsEditor &&
            Application.platform != RuntimePlatform.WindowsPlayer &&
            Application.platform != RuntimePlatform.WindowsWebPlayer &&
            Application.platform != RuntimePlatform.OSXWebPlayer)
        {
            return;
        }
        Camera Camera = Camera.mainCamera;

        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            startPosition = Input.mousePosition;
            Ray ray = Camera.ScreenPointToRay(Input.mousePosition);

            RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);
            List<RaycastHit> hitList = hits.ToList();
            hitList.Sort( (a, b) => Comparer<float>.Default.Compare(a.distance, b.distance));

            foreach (RaycastHit hit in hitList)
            {
                GameObject obj = hit.collider.gameObject;

                OnClickInfo info = new OnClickInfo() { position = hit.point, setMovingDelegate = SetMovingObject, rightClick = Input.GetMouseButtonDown(1) };
                obj.SendMessage("OnClick", info, SendMessageOptions.DontRequireReceiver);

                // Each hit that does not opt out replaces the mover, so the last such hit before a
                // consuming one wins.
                if (!info.DontSelectAsMover)
                    movingObject = obj;

                if (info.Consumed)
                    return;
            }
        }
        else if(Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            if (movingObject != null)
            {
                // A release counts as moved only past 5 pixels; a drag of (3,4) is exactly 5 and
                // does not count.
                bool moved = (Input.mousePosition - startPosition).magnitude > 5f;

                // Mouse releases always report Cancelled.
                OnUpInfo info = new OnUpInfo() { Moved = moved, rightClick = Input.GetMouseButtonUp(1), Cancelled = true };
                movingObject.SendMessage("OnUp", info, SendMessageOptions.DontRequireReceiver);

                movingObject = null;
            }
        }

        // Unity's object test also fails for a destroyed mover.
        if (movingObject)
        {
            Vector3 pos = Camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 5f));

            OnMoveInfo moveInfo = new OnMoveInfo() {position = pos};
            movingObject.SendMessage("OnMove", moveInfo, SendMessageOptions.DontRequireReceiver);
        }

        if (Input.GetKeyDown(KeyCode.Escape) && MainMenuObject != null)
        {
            MainMenuObject.SendMessage("ShowMenu");
        }
	}
}
