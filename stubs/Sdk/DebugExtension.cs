// Stand-in for the DebugExtension gizmo helpers (DebugExtension.DrawCapsule): nothing is drawn.
using UnityEngine;

public static class DebugExtension
{
	public static void DrawCapsule(Vector3 start, Vector3 end, float radius)
	{
	}
}
