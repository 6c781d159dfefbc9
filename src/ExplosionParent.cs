/*
 * Holds a list of machinery part objects for other code to read.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExplosionParent : MonoBehaviour
{
	public List<GameObject> MachineryParts;
}
