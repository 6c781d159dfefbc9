// Stand-in for the community TimedTrailRenderer component (a trail drawn behind a moving object):
// the game only switches its emission on and off.
using UnityEngine;

public class TimedTrailRenderer : MonoBehaviour
{
    public bool emit = true;
}
