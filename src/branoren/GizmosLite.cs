/*
 * Draws debug arrows with Unity's Gizmos: a shaft ray plus two short head rays angled back from
 * the tip, in the shared static color.
 */
using UnityEngine;

namespace branoren{
	public class GizmosLite
	{
		public static Color color = Color.white;

		public static void drawArrowYZ(Vector3 from, Vector3 to)
		{
			// Turns the end point into an offset, since the four-argument overload takes a start
			// and a direction.
			to -= from;
			drawArrowYZ(from, to, 0.35f, 25.0f);
		}

		public static void drawArrowYZ(Vector3 pos, Vector3 direction, float arrowHeadLength, float arrowHeadAngle)
		{
			// After facing along the direction, a yaw of 180 ± angle about the local up axis
			// points each head ray back toward the start, splayed by arrowHeadAngle degrees.
			Vector3 v1 = Quaternion.LookRotation(direction) * Quaternion.Euler(0.0f, 180.0f + arrowHeadAngle, 0.0f) * Vector3.forward;
			Vector3 v2 = Quaternion.LookRotation(direction) * Quaternion.Euler(0.0f, 180.0f - arrowHeadAngle, 0.0f) * Vector3.forward;
			Gizmos.color = GizmosLite.color;
			Gizmos.DrawRay(pos, direction);
			Gizmos.DrawRay(pos + direction, v1 * arrowHeadLength);
			Gizmos.DrawRay(pos + direction, v2 * arrowHeadLength);
		}

		public static void drawArrowXY(Vector3 from, Vector3 to)
		{
			to -= from;
			drawArrowXY(from, to, 0.2f, 20.0f);
		}

		public static void drawArrowXY(Vector3 pos, Vector3 direction, float arrowHeadLength, float arrowHeadAngle)
		{
			// Pitches about the local X axis instead, so this head opens in a different plane.
			Vector3 v1 = Quaternion.LookRotation(direction) * Quaternion.Euler(180.0f + arrowHeadAngle, 0.0f, 0.0f) * Vector3.forward;
			Vector3 v2 = Quaternion.LookRotation(direction) * Quaternion.Euler(180.0f - arrowHeadAngle, 0.0f, 0.0f) * Vector3.forward;
			Gizmos.color = GizmosLite.color;
			Gizmos.DrawRay(pos, direction);
			Gizmos.DrawRay(pos + direction, v1 * arrowHeadLength);
			Gizmos.DrawRay(pos + direction, v2 * arrowHeadLength);
		}
	}
}
