/*
 * Draws debug outlines with Debug.DrawLine: a circle made of 36 segments at the given depth, and
 * an axis-aligned box between two corners.
 */
using UnityEngine;

public static class DebugRender
{
	public static void DrawCircle (Vector3 position, float radius)
	{
		int steps = 36;

		Vector3 lastPoint = Vector3.zero;

		// The loop runs up to steps inclusive, so the last point returns to angle 2π and closes
		// the circle.
		for (int i = 0; i <= steps; i++)
		{
			float time = (float)i / (float)steps;
			
			float x = Mathf.Cos(time * Mathf.PI * 2) * radius;
			float y = Mathf.Sin(time * Mathf.PI * 2) * radius;
			
			Vector3 point = new Vector3(position.x + x, position.y + y, position.z);
			
			if (i != 0)
			{
				Debug.DrawLine(lastPoint, point);	
			}
			
			lastPoint = point;
		}
	}

	internal static void DrawAABB(Vector3 start, Vector3 end)
	{
		// Both extra corners take start.z, so the box is drawn flat at the start corner's depth.
		Vector3 topRight = new Vector3(end.x, start.y, start.z);
		Vector3 topLeft = new Vector3(start.x, end.y, start.z);
		
		Debug.DrawLine(start, topRight);
		Debug.DrawLine(topRight, end);
		Debug.DrawLine(end, topLeft);
		Debug.DrawLine(topLeft, start);	
	}
}
