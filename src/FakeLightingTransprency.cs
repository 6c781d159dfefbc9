/*
 * Each frame, sets the material's alpha to the cube of the dot of lightDir with the backward axis,
 * times 3, clamped to 0–2.
 */
using System;
using UnityEngine;

public class FakeLightingTransprency : MonoBehaviour
{
	public Vector3 lightDir;

	void Start ()
	{
		lightDir.Normalize();
	}

	void Update ()
	{
		float offset = Vector3.Dot(lightDir, -transform.forward);
		float clamped = Mathf.Clamp(offset * offset * offset * 3.0f, 0.0f, 2);	

		renderer.material.color = new Color(1, 1, 1, clamped);
	}
}
