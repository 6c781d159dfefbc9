/*
 * Turns touches into OnClick, OnMove and OnUp messages for the objects under each finger. When a
 * touch begins, raycast hits get OnClick nearest first and each hit collider is remembered on a
 * Finger record, until a receiver consumes the click. Moves send OnMove to every remembered
 * collider. When the touch ends or is cancelled, each gets OnUp and the record is dropped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Finger
{
    /// <summary>
    /// Touch is a struct, so this snapshot is refreshed by Update on every move.
    /// </summary>
    public Touch touch;
    public bool moved;
    public List<Collider> Colliders = new List<Collider>();
}

public class EndTouchInfo
{
    public Touch touch;
    public bool moved;

    public EndTouchInfo(Touch touch, bool moved)
    {
        this.touch = touch;
        this.moved = moved;
    }
}

public class FingerManager : MonoBehaviour {
    /// <summary>
    /// Holds the Finger records for touches still down, matched to input by fingerId; their order
    /// is not kept.
    /// </summary>
    public ArrayList fingers = new ArrayList();
    public GameObject MainMenuObject;

    /// <summary>
    /// The finger most recently given a click, which SetMovingObject adds colliders to.
    /// </summary>
    private Finger currentFinger;
	
    private void AddObjectsToFinger(Finger finger)
    {
        Camera Camera = Camera.mainCamera;
        Ray ray = Camera.ScreenPointToRay(finger.touch.position);

        RaycastHit[] hits = Physics.RaycastAll(ray, Mathf.Infinity);
        List<RaycastHit> hitList = hits.ToList();
        hitList.Sort((a, b) => Comparer<float>.Default.Compare(a.distance, b.distance));

        foreach (RaycastHit hit in hitList)
        {
            // Skips colliders this finger already holds, so one finger clicks an object only once.
            if (finger.Colliders.Contains(hit.collider))
                continue;

            currentFinger = finger;
            finger.Colliders.Add(hit.collider);
            GameObject obj = hit.collider.gameObject;

            OnClickInfo info = new OnClickInfo() { position = hit.point, setMovingDelegate = SetMovingObject, inputID = finger.touch.fingerId };
            obj.SendMessage("OnClick", info, SendMessageOptions.DontRequireReceiver);

            // A consuming receiver stops delivery, so objects farther along the ray get no OnClick
            // and are not tracked.
            if (info.Consumed)
                return;
        }
    }

    public void SetMovingObject(GameObject obj)
    {
        if (currentFinger == null)
            return;

        // Storing the collider makes the object receive this finger's OnMove and OnUp as if it had
        // been hit.
        currentFinger.Colliders.Add(obj.collider);
    }

    // Update is called once per frame
    void Update () {
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                Finger finger = new Finger();
                finger.touch = touch;
                AddObjectsToFinger(finger);
                fingers.Add(finger);
                continue;
            }
            else if (touch.phase == TouchPhase.Moved)
            {
                foreach (Finger finger in fingers)
                {
                    if (finger.touch.fingerId != touch.fingerId)
                        continue;

                    finger.touch = touch;
                    finger.moved = true;

                    foreach (Collider col in finger.Colliders)
                    {
                        Camera Camera = Camera.mainCamera;
                        // Colliders destroyed while the touch is down compare equal to null and
                        // are skipped.
                        if (col == null)
                            continue;

                        GameObject obj = col.gameObject;
                        // A depth of 5 gives the world point five units in front of the camera
                        // under the finger.
                        Vector3 pos = Camera.ScreenToWorldPoint(new Vector3(finger.touch.position.x, finger.touch.position.y, 5f));

                        OnMoveInfo moveInfo = new OnMoveInfo() { position = pos, inputID = finger.touch.fingerId };
                        obj.SendMessage("OnMove", moveInfo, SendMessageOptions.DontRequireReceiver);
                    }
                }
                continue;
            }
            else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                var cam = Camera.mainCamera;
                var ray = cam.ScreenPointToRay(touch.position);
                RaycastHit[] hits = Physics.RaycastAll(ray);

                // i advances only past unrelated fingers; a matching one is replaced by the last
                // entry, which is then checked at the same i.
                for (int i = 0; i < fingers.Count; )
                {
                    Finger finger = (Finger)fingers[i];
                    if (finger.touch.fingerId != touch.fingerId)
                    {
                        i++;
                        continue;
                    }

                    foreach (Collider col in finger.Colliders)
                    {
                        if (col == null)
                            continue;

                        // A collider still under the lifted touch gets a plain OnUp; one the
                        // finger has left gets OnUp with Cancelled set.
                        bool notFound = true;
                        foreach (RaycastHit hit in hits)
                        {
                            if (hit.collider == col)
                            {
                                notFound = false;

                                GameObject obj = col.gameObject;

                                OnUpInfo info = new OnUpInfo() { Moved = finger.moved, inputID = finger.touch.fingerId };
                                obj.SendMessage("OnUp", info, SendMessageOptions.DontRequireReceiver);
                            }
                        }

                        if (notFound)
                        {
                            GameObject obj = col.gameObject;

                            OnUpInfo info = new OnUpInfo() { Moved = finger.moved, inputID = finger.touch.fingerId, Cancelled = true };
                            obj.SendMessage("OnUp", info, SendMessageOptions.DontRequireReceiver);
                        }
                    }

                    this.fingers[i] = this.fingers[this.fingers.Count - 1];
                    this.fingers.RemoveAt(this.fingers.Count - 1);
                }
                continue;
            }
        }
    }
}
