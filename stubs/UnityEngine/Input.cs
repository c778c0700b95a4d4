// Stand-in for the Unity engine (UnityEngine): input, fed by the host for the coming frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276
	}

	/// <summary>
	/// Unity's enum also has Stationary and Canceled, and there Ended is 3, not 2.
	/// </summary>
	public enum TouchPhase
	{
		Began,
		Moved,
		Ended
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		private static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		private static readonly HashSet<int> pendingButtons = new HashSet<int>();
		private static readonly HashSet<int> buttons = new HashSet<int>();
		private static readonly List<Vector2> pendingTouches = new List<Vector2>();
		private static List<UnityEngine.Touch> touches = new List<UnityEngine.Touch>();

		public static Vector3 acceleration { get; set; }

		public static float GetAxis(string axisName)
		{
			// An axis that was never set gives 0, while Unity throws for an axis missing from its
			// input manager and smooths keyboard axes.
			return axes.TryGetValue(axisName, out float value) ? value : 0f;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return buttons.Contains(button);
		}

		public static int touchCount
		{
			get { return touches.Count; }
		}

		public static UnityEngine.Touch GetTouch(int index)
		{
			return touches[index];
		}

		// Held until changed.
		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		// GetKeyDown is true during the next frame only.
		public static void PressKey(KeyCode key)
		{
			pendingKeys.Add(key);
		}

		public static void PressMouseButton(int button)
		{
			pendingButtons.Add(button);
		}

		// A touch with phase Began in the next frame, Ended at the same position in the frame after.
		public static void Touch(Vector2 position)
		{
			pendingTouches.Add(position);
		}

		internal static void BeginFrame()
		{
			keys.Clear();
			keys.UnionWith(pendingKeys);
			pendingKeys.Clear();
			buttons.Clear();
			buttons.UnionWith(pendingButtons);
			pendingButtons.Clear();
			List<UnityEngine.Touch> next = new List<UnityEngine.Touch>();
			foreach (UnityEngine.Touch touch in touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					next.Add(new UnityEngine.Touch { fingerId = touch.fingerId, position = touch.position, phase = TouchPhase.Ended });
				}
			}
			foreach (Vector2 position in pendingTouches)
			{
				int id = 0;
				while (next.Exists(t => t.fingerId == id))
				{
					id++;
				}
				next.Add(new UnityEngine.Touch { fingerId = id, position = position, phase = TouchPhase.Began });
			}
			pendingTouches.Clear();
			touches = next;
		}

		internal static void EndFrame()
		{
			keys.Clear();
			buttons.Clear();
		}

		internal static void Reset()
		{
			axes.Clear();
			pendingKeys.Clear();
			keys.Clear();
			pendingButtons.Clear();
			buttons.Clear();
			pendingTouches.Clear();
			touches.Clear();
			acceleration = Vector3.zero;
		}
	}
}
