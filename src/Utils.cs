/*
 * Static helpers that build debug strings from arrays, reverse a string, compare values within a
 * tolerance, wrap angles and parse a Vector3 from its text form.
 */
using System;
using System.Globalization;
using System.Runtime.ConstrainedExecution;
using System.Security;
using UnityEngine;

public class Utils
{
	public const float PI2 = Mathf.PI * 2f;

	public static string arrayToString(Vector2[] array)
	{
		// Every element is followed by ", ", so {1, 2} gives "1, 2, " and an empty array gives an
		// empty string; the other overloads do the same.
		string str = string.Empty;
		for(int i = 0; i < array.Length; i++)
		{
			str += array[i].ToString() + ", ";
		}
		return str;
	}

	public static string arrayToString(Vector3[] array)
	{
		string str = string.Empty;
		for(int i = 0; i < array.Length; i++)
		{
			str += array[i].ToString() + ", ";
		}
		return str;
	}

	public static string arrayToString(bool[] array)
	{
		string str = string.Empty;
		for(int i = 0; i < array.Length; i++)
		{
			str += array[i].ToString() + ", ";
		}
		return str;
	}

	public static string arrayToString(int[] array)
	{
		string str = string.Empty;
		for(int i = 0; i < array.Length; i++)
		{
			str += array[i].ToString() + ", ";
		}
		return str;
	}

	public static string arrayToString(double[] array)
	{
		string str = string.Empty;
		for(int i = 0; i < array.Length; i++)
		{
			str += array[i].ToString() + ", ";
		}
		return str;
	}

	public static string arrayToString(float[] array)
	{
		string str = string.Empty;
		for(int i = 0; i < array.Length; i++)
		{
			str += array[i].ToString() + ", ";
		}
		return str;
	}

	public static string reverse(string s)
	{
		string newString = string.Empty;
		for(int i = s.Length-1; i >= 0; i--)
		{
			newString += s[i];
		}
		return newString;
	}

	public static bool Approx(Vector3 val, Vector3 about, float range) {
		// Comparing squared lengths avoids a square root; the test is strict, so a distance
		// exactly equal to range fails.
		return (val - about).sqrMagnitude < range * range;
	}

	public static bool compare(float a, float b, float tolerance)
	{
		// Unlike Approx, a difference exactly equal to the tolerance counts as a match.
		return (Mathf.Abs(a-b) <= tolerance);
	}

	public static float clampAngle(float angle)
	{
		// C# % keeps the sign, so negatives are shifted up: -30 gives 330, 400 gives 40, and -360
		// gives 360.
		return angle % 360 + (angle < 0 ? 360 : 0);
	}
	
	public static float normalizeAngle(float angle, float angleLimit = PI2)
	{
		// Floor rather than truncation keeps the result in [0, angleLimit): -1 with the 2π default
		// gives n = -1 and about 5.283.
		float n = Mathf.Floor(angle / angleLimit);
		return angle - (n*angleLimit);
	}

	static public Vector3 parseVector3(string source){
		// Expects "(x, y, z)": the first and last characters are dropped. Values are parsed with
		// the invariant culture, as Vector3.ToString writes them.
		string tmp = source.Substring(1, source.Length - 2);
		string[] cut = tmp.Split(new char[] { ',' });
		return new Vector3 (){x = float.Parse (cut [0], CultureInfo.InvariantCulture), y = float.Parse (cut [1], CultureInfo.InvariantCulture), z = float.Parse (cut [2], CultureInfo.InvariantCulture) };
	}
}
