/*
 * Recovers translation, rotation and scale from a transform matrix by reading its columns.
 */
using UnityEngine;

namespace branoren{
	public class Matrix4x4Utils
	{
		public static Vector3 extractPosition(Matrix4x4 matrix)
		{
			return matrix.GetColumn (3);
		}

		public static Quaternion extractRotation(Matrix4x4 matrix)
		{
			return Quaternion.LookRotation(matrix.GetColumn(2), matrix.GetColumn(1));
		}

		public static Vector3 extractScale(Matrix4x4 matrix)
		{
			// Scale is the length of each axis column, so a negative scale comes back positive.
			return new Vector3(matrix.GetColumn(0).magnitude, matrix.GetColumn(1).magnitude, matrix.GetColumn(2).magnitude);
		}
	}
}
