// Stand-in for the Unity engine (UnityEngine): logging, debug drawing and immediate GUI kept as lists, layers,
// the engine exception, script attributes and an empty Android bridge class.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		// Lines drawn during the current frame (cleared when a frame begins).
		public static readonly List<(Vector3 start, Vector3 end)> lines = new List<(Vector3 start, Vector3 end)>();

		public static void Log(object message)
		{
			Console.Out.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("[warning] " + message);
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("[error] " + message);
		}

		public static void DrawLine(Vector3 start, Vector3 end)
		{
			lines.Add((start, end));
		}
	}

	public record GizmoRay(Vector3 from, Vector3 direction, Color color);

	public record GizmoSphere(Vector3 center, float radius, Color color);

	public static class Gizmos
	{
		// What was drawn during the current frame (cleared when a frame begins).
		public static readonly List<GizmoRay> rays = new List<GizmoRay>();
		public static readonly List<GizmoSphere> wireSpheres = new List<GizmoSphere>();

		public static Color color { get; set; } = Color.white;

		public static void DrawRay(Vector3 from, Vector3 direction)
		{
			rays.Add(new GizmoRay(from, direction, color));
		}

		public static void DrawWireSphere(Vector3 center, float radius)
		{
			wireSpheres.Add(new GizmoSphere(center, radius, color));
		}
	}

	public record GUILabel(Rect position, string text);

	public static class GUI
	{
		// Labels shown during the current frame (cleared when a frame begins).
		public static readonly List<GUILabel> labels = new List<GUILabel>();

		public static void Label(Rect position, string text)
		{
			labels.Add(new GUILabel(position, text));
		}
	}

	public struct LayerMask
	{
		public static int NameToLayer(string layerName)
		{
			switch (layerName)
			{
				case "Default": return 0;
				case "TransparentFX": return 1;
				case "Ignore Raycast": return 2;
				case "Water": return 4;
				case "UI": return 5;
				case "Player": return 8;
				case "Dynamic": return 9;
				case "Static": return 10;
				case "InAppInvoker": return 11;
				default: return -1;
			}
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class TooltipAttribute : Attribute
	{
		public TooltipAttribute(string tooltip)
		{
		}
	}

	public class AndroidJavaClass
	{
	}
}
