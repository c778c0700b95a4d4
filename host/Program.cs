// Console host: does the engine player's part (load a scene, run its frames) and reads typed commands from standard input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Reads options as name/value pairs and sets the player-wide state (platform, random seed,
	/// prefs path) before any scene exists. It then loads the starting scene and feeds each
	/// non-blank line that does not start with # to Commands.Run. Returns 2 on a bad option and 0
	/// otherwise.
	/// </summary>
	public static int Main(string[] args)
	{
		int scene = 0;
		string prefs = null;
		// i steps by 2 because each option takes the word after it; a final name with no value is
		// rejected below instead of reading past the end.
		for (int i = 0; i < args.Length; i += 2)
		{
			if (i + 1 == args.Length)
			{
				System.Console.Error.WriteLine("option " + args[i] + " needs a value");
				return 2;
			}
			switch (args[i])
			{
				case "--scene":
					// Parsed with the invariant culture; a non-numeric value throws out of Main
					// rather than returning 2.
					scene = int.Parse(args[i + 1], CultureInfo.InvariantCulture);
					break;
				case "--platform":
					// Matched case-insensitively, so "android" and "Android" pick the same
					// RuntimePlatform.
					Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1], true);
					break;
				case "--seed":
					// The seed is set before the scene loads, so the scripts' first random draws
					// repeat from run to run.
					UnityEngine.Random.InitState(int.Parse(args[i + 1], CultureInfo.InvariantCulture));
					break;
				case "--prefs":
					prefs = args[i + 1];
					break;
				default:
					System.Console.Error.WriteLine("unknown option " + args[i] + " (options: --scene N, --platform NAME, --seed N, --prefs FILE)");
					return 2;
			}
		}

		// each platform keeps its own prefs, as each device does
		PlayerPrefs.path = prefs ?? "PlayerPrefs-" + Application.platform + ".txt";
		// Builders must be registered before LoadScene can look up the index given with --scene.
		Scenes.Register();
		Engine.LoadScene(scene);

		string line;
		// The quit flag is tested before reading, so once a command quits, no further input line
		// is consumed.
		while (!Engine.quit && (line = System.Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
			{
				continue;
			}
			// Echoing the trimmed command keeps each result next to the input that produced it in
			// a transcript.
			System.Console.WriteLine("> " + line.Trim());
			string result = Commands.Run(line);
			if (result.Length > 0)
			{
				System.Console.WriteLine(result);
			}
		}
		// the end of input closes the window: OnApplicationQuit, then the scene unloaded
		if (!Engine.quit)
		{
			// Skipped when a command has already quit, so quitting does not run a second time.
			Engine.Quit();
		}
		return 0;
	}
}

public static class Commands
{
	/// <summary>
	/// Count of Engine.openedURLs already printed by show, so each show lists only URLs opened
	/// since the last one. It is reset to 0 if the list has shrunk below it.
	/// </summary>
	private static int shownURLs;

	// Runs one command line and returns what it prints; an exception becomes an "error:" line.
	public static string Run(string line)
	{
		// Spaces and tabs both separate words and empty entries are dropped, so "frames   3" gives
		// ["frames", "3"].
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return string.Empty;
		}
		// rest keeps the inner spacing after the command word, which type and inspect need: "type
		// hello world" gives "hello world".
		string rest = line.Trim().Substring(words[0].Length).Trim();
		try
		{
			switch (words[0])
			{
				case "frames":
					// A missing or bad count throws here and comes back through the catch below as
					// an "error:" line.
					int n = int.Parse(words[1], CultureInfo.InvariantCulture);
					Engine.Frames(n);
					// The loaded scene is reported because the frames may have loaded another
					// scene or quit.
					return "frames " + n + ": scene " + Engine.loadedScene + (Engine.quit ? ", quit" : string.Empty);
				case "call":
					return Call(words[1], words.Skip(2).ToArray());
				case "key":
					// "key space" matches KeyCode.Space because the name is parsed
					// case-insensitively.
					Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
					return "key " + words[1];
				case "mouse":
					Input.PressMouseButton(0);
					return "mouse";
				case "touch":
					Input.Touch(new Vector2(Float(words[1]), Float(words[2])));
					return "touch " + words[1] + " " + words[2];
				case "axis":
					Input.SetAxis(words[1], Float(words[2]));
					return "axis " + words[1] + " " + words[2];
				case "tilt":
					Input.acceleration = new Vector3(Float(words[1]), Float(words[2]), Float(words[3]));
					return "tilt " + Input.acceleration;
				case "type":
					// Only the first active object in scene order that has an InputField gets the
					// text.
					InputField field = Engine.sceneObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<InputField>()).FirstOrDefault(f => f != null);
					if (field == null)
					{
						return "error: no active InputField";
					}
					field.text = rest;
					return "typed " + rest;
				case "background":
					// Any word other than "on" counts as off.
					bool pause = words[1] == "on";
					Engine.SendMessageToAll("OnApplicationPause", pause);
					return "background " + (pause ? "on" : "off");
				case "show":
					return Show();
				case "inspect":
					return Inspect(rest);
				default:
					return "error: unknown command '" + words[0] + "' (frames, call, key, mouse, touch, axis, tilt, type, background, show, inspect)";
			}
		}
		catch (Exception e)
		{
			// Reflective calls wrap a script's exception, so the inner one is unwrapped to report
			// the script's own type and message.
			if (e is TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			return "error: " + e.GetType().Name + ": " + e.Message + Where(e);
		}
	}

	private static string Where(Exception e)
	{
		// the throwing frame, and the first game script frame under it when the throw is in the engine stand-in
		List<string> frames = (e.StackTrace ?? string.Empty).Split('\n').Select(s => s.Trim()).Where(s => s.Length > 0).ToList();
		if (frames.Count == 0)
		{
			return string.Empty;
		}
		// A frame whose path contains a src directory counts as game script code. It is added only
		// when it differs from the top frame, so a throw inside a script is listed once.
		string script = frames.FirstOrDefault(s => s.Contains("/src/") || s.Contains("\\src\\"));
		return " (" + frames[0] + (script != null && script != frames[0] ? "; " + script : string.Empty) + ")";
	}

	private static float Float(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// call Type.member [args]: a public method of the scene's component (active first), or a public field or
	// property read, instance or static; it sets no value and invokes no static method
	private static string Call(string target, string[] words)
	{
		// LastIndexOf keeps a namespaced type whole, as in "branoren.X.method". A result of -1 or
		// 0 means there is no type part.
		int dot = target.LastIndexOf('.');
		if (dot <= 0)
		{
			return "error: expected Type.member";
		}
		Type type = FindType(target.Substring(0, dot));
		string name = target.Substring(dot + 1);
		if (type == null)
		{
			return "error: no type " + target.Substring(0, dot);
		}
		object instance = null;
		// Only Component types have scene instances; for any other type, instance stays null and
		// only static members can be reached.
		if (typeof(Component).IsAssignableFrom(type))
		{
			List<Component> found = Engine.sceneObjects.Select(o => o.GetComponent(type)).Where(c => c != null).ToList();
			// A component on an active object wins; otherwise the first match is used, even one on
			// a hidden panel.
			instance = found.FirstOrDefault(c => c.gameObject.activeInHierarchy) ?? found.FirstOrDefault();
		}
		BindingFlags flags = BindingFlags.Public | BindingFlags.Static | (instance != null ? BindingFlags.Instance : 0);
		object[] args = words.Select(Parse).ToArray();
		// A public static method of this name is refused even if an instance overload with the
		// same name also exists.
		if (type.GetMethods(BindingFlags.Public | BindingFlags.Static).Any(m => m.Name == name))
		{
			return "error: call invokes no static method";
		}

		// Overloads are tried in reflection order, and the first one whose parameters accept the
		// parsed arguments is invoked.
		foreach (MethodInfo method in type.GetMethods(flags).Where(m => m.Name == name))
		{
			object[] converted;
			if (Bind(method.GetParameters(), args, out converted))
			{
				object value = method.Invoke(instance, converted);
				return method.ReturnType == typeof(void) ? "called " + target : Str(value);
			}
		}
		PropertyInfo property = type.GetProperty(name, flags);
		FieldInfo field = type.GetField(name, flags);
		// Reads take no arguments, so a field or property given arguments is refused instead of
		// being written.
		if ((property != null || field != null) && args.Length > 0)
		{
			return "error: call sets no field or property";
		}
		if (property != null)
		{
			return Str(property.GetValue(property.GetGetMethod().IsStatic ? null : instance));
		}
		if (field != null)
		{
			return Str(field.GetValue(field.IsStatic ? null : instance));
		}
		// Reached when nothing matched; without a scene instance only static members were
		// searched, and the message says so.
		if (instance == null && typeof(Component).IsAssignableFrom(type))
		{
			return "error: no " + type.Name + " in the scene and no static " + name;
		}
		return "error: no public " + name + " taking " + args.Length + " argument(s) on " + type.Name;
	}

	private static Type FindType(string name)
	{
		// The game scripts' assembly is searched first, so a script type wins over an engine type
		// with the same name.
		Assembly[] assemblies = { typeof(SkyscraperController).Assembly, typeof(GameObject).Assembly };
		foreach (Assembly assembly in assemblies)
		{
			// A full-name match is tried before a simple-name match; among simple-name matches,
			// the first in GetTypes order wins.
			Type type = assembly.GetTypes().FirstOrDefault(t => t.FullName == name) ?? assembly.GetTypes().FirstOrDefault(t => t.Name == name);
			if (type != null)
			{
				return type;
			}
		}
		return null;
	}

	/// <summary>
	/// Tries bool, then int, then float, then falls back to the word itself: "true" gives a bool,
	/// "3" an int, "3.5" a float, "abc" a string.
	/// </summary>
	private static object Parse(string word)
	{
		bool b;
		int i;
		float f;
		if (bool.TryParse(word, out b))
		{
			return b;
		}
		if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
		{
			return i;
		}
		if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
		{
			return f;
		}
		return word;
	}

	private static bool Bind(ParameterInfo[] parameters, object[] args, out object[] converted)
	{
		converted = null;
		// Rejects too many arguments, and too few unless every parameter left over has a default
		// value.
		if (args.Length > parameters.Length || parameters.Skip(args.Length).Any(p => !p.HasDefaultValue))
		{
			return false;
		}
		object[] result = new object[parameters.Length];
		for (int i = 0; i < parameters.Length; i++)
		{
			if (i >= args.Length)
			{
				result[i] = parameters[i].DefaultValue;
				continue;
			}
			try
			{
				result[i] = To(args[i], parameters[i].ParameterType);
			}
			catch (Exception)
			{
				// A failed conversion only means this overload does not fit, and the caller moves
				// on to the next one.
				return false;
			}
		}
		converted = result;
		return true;
	}

	private static object To(object value, Type type)
	{
		// A value already of the parameter type passes unchanged; int 3 for a float parameter goes
		// through ChangeType and becomes 3f.
		if (value == null || type.IsInstanceOfType(value))
		{
			return value;
		}
		if (type.IsEnum)
		{
			return Enum.Parse(type, value.ToString(), true);
		}
		return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// An engine object is checked before the enumerable case so it prints as itself; a string is
	/// checked before it too, since a string is enumerable. Other enumerables print up to 20
	/// elements, each formatted recursively.
	/// </summary>
	private static string Str(object value)
	{
		if (value == null)
		{
			return "null";
		}
		if (value is UnityEngine.Object)
		{
			return value.ToString();
		}
		if (value is string)
		{
			return (string)value;
		}
		if (value is float)
		{
			return ((float)value).ToString(CultureInfo.InvariantCulture);
		}
		IEnumerable list = value as IEnumerable;
		if (list != null)
		{
			return "[" + string.Join(", ", list.Cast<object>().Take(20).Select(Str)) + "]";
		}
		return value.ToString();
	}

	private static string Path(Transform t)
	{
		// Builds the path by recursing up the parents, for example
		// Canvas/MainMenuPanel/StartButton.
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	private static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Engine.sceneObjects)
		{
			// Only enabled Text components on active objects are listed, in scene order.
			Text text = go.activeInHierarchy ? go.GetComponent<Text>() : null;
			if (text != null && text.enabled)
			{
				// Escaping newlines keeps each label on one output line.
				sb.AppendLine(Path(go.transform) + ": " + text.text.Replace("\n", "\\n"));
			}
		}
		sb.AppendLine("timeScale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
		sb.AppendLine("score: " + SettingManager.score.ToString(CultureInfo.InvariantCulture));
		List<string> urls = Engine.openedURLs;
		if (shownURLs > urls.Count)
		{
			shownURLs = 0;
		}
		for (; shownURLs < urls.Count; shownURLs++)
		{
			sb.AppendLine("url: " + urls[shownURLs]);
		}
		return sb.ToString().TrimEnd();
	}

	// The scene object at a slash path from a root object, trying each root of that name in turn; null if none.
	public static GameObject Find(string path)
	{
		// Splits into at most two parts, the root name and the rest for Transform.Find:
		// "Canvas/OptionsPanel/FXButton" gives "Canvas" and "OptionsPanel/FXButton".
		string[] parts = path.Split(new char[] { '/' }, 2);
		foreach (GameObject root in Engine.sceneObjects.Where(o => o.transform.parent == null && o.name == parts[0]))
		{
			Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
			if (t != null)
			{
				return t.gameObject;
			}
		}
		return null;
	}

	private static string Inspect(string path)
	{
		GameObject go = Find(path);
		if (go == null)
		{
			return "error: no object " + path;
		}
		StringBuilder sb = new StringBuilder();
		Transform t = go.transform;
		sb.AppendLine(Path(t) + ": active " + go.activeSelf + " (in hierarchy " + go.activeInHierarchy + "), position " + t.position + ", tag " + go.tag + ", layer " + go.layer);
		foreach (Component component in go.GetComponents<Component>())
		{
			Type type = component.GetType();
			sb.AppendLine("  " + type.Name);
			// Walks up from the component's type and lists each level's own public members. It
			// stops at the first base class from the engine assembly, so inherited engine members
			// are left out while the component's own type is always listed.
			for (Type level = type; level != null; level = level.BaseType)
			{
				if (level != type && level.Assembly == typeof(GameObject).Assembly)
				{
					break;
				}
				BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
				foreach (FieldInfo field in level.GetFields(flags))
				{
					// Member catches the failure of each read, so one throwing getter shows as
					// <Type: message> and the other members still print.
					sb.AppendLine("    " + field.Name + " = " + Member(() => field.GetValue(component)));
				}
				foreach (PropertyInfo property in level.GetProperties(flags))
				{
					// Indexers and set-only properties are skipped because they cannot be read
					// without arguments.
					if (property.GetIndexParameters().Length == 0 && property.GetGetMethod() != null)
					{
						sb.AppendLine("    " + property.Name + " = " + Member(() => property.GetValue(component)));
					}
				}
			}
		}
		return sb.ToString().TrimEnd();
	}

	private static string Member(Func<object> read)
	{
		try
		{
			return Str(read());
		}
		catch (Exception e)
		{
			if (e is TargetInvocationException && e.InnerException != null)
			{
				e = e.InnerException;
			}
			return "<" + e.GetType().Name + ": " + e.Message + ">";
		}
	}
}
