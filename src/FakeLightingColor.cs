/*
 * Each frame, greys the material by the dot of lightDir with the object's backward axis, times 1.5
 * and clamped to 0.75–1.
 */
using System;
using UnityEngine;

public class FakeLightingColor : MonoBehaviour
{
	public Vector3 lightDir;

	void Start ()
	{
		lightDir.Normalize();
	}

	void Update ()
	{
		float offset = Vector3.Dot(lightDir, -transform.forward);
		float clamped = Mathf.Clamp(offset * 1.5f, 0.75f, 1);	

		renderer.material.color = new Color(clamped, clamped, clamped, 1);;
	}
}
