/*
 * Static debug log that sends each argument to the Unity log at error, warning or plain level.
 * Once an on-screen text panel has been bound and made visible, it also appends each argument
 * there, red for errors and yellow for warnings. Nothing happens while DEBUG is false, and
 * messages logged while the panel is hidden are not added when it is shown later.
 */
using UnityEngine;

using UnityEngine.UI;

public class Console {

	public static readonly uint LEVEL_ERROR=1;
	public static readonly uint LEVEL_WARNING=2;
	public static readonly uint LEVEL_HIGH_PRIORITY=3;
	public static readonly uint LEVEL_MEDIUM_PRIORITY=4;
	public static readonly uint LEVEL_LOW_PRIORITY=5;
	
	public static bool DEBUG=true;

	private static Transform _consoleTransform;
	private static Text _console;

	private static bool _visible;

	public static Transform console {
		set {
			_consoleTransform=value;
			// The assigned transform needs a child named ScrollRect that has a child named Text.
			// With any other layout a lookup returns null and this setter throws.
			Transform scrollRect=value.FindChild("ScrollRect");
			Transform node=scrollRect.FindChild("Text");
			_console=node.GetComponent<Text>();
		}

	}

	public static bool visible {
		set {
			_visible=value;
			if(DEBUG) {
				if(_consoleTransform) _consoleTransform.gameObject.SetActive(value);
			}
		}
	}

	public static void error (params object[] parameters) {
		if(DEBUG) {
			for(int i=0; i<parameters.Length; i++) {
				if(_console) if(_visible) _console.text+="<color=red>"+parameters[i]+"</color>"+"\n";
				Debug.LogError(parameters[i]);
			}
		}
	}

	public static void trace (params object[] parameters) {
		if(DEBUG) {
			for(int i=0; i<parameters.Length; i++) {
				if(_console) if(_visible) _console.text+=parameters[i]+"\n";
				Debug.Log(parameters[i]);
			}
		}
	}

	public static void traceArray(object[] array) {
		traceArray(array, null);
	}

	/// <summary>
	/// With a property name, each non-null element is read by reflection, so every element's type
	/// must declare that property. Every entry, the last included, gets a trailing ", ", so {1,
	/// null} logs "1, null, ". This method writes only to the Unity log.
	/// </summary>
	public static void traceArray(object[] array, string property) {
		if(DEBUG) {
			string result=string.Empty;
			for(int i=0; i<array.Length; i++) {
				if(property!=null) {
					if(array[i]!=null) {
						result+=array[i].GetType().GetProperty(property).GetValue(array[i], null)+", ";
					}
					else {
						result+="null, ";
					}
				}
				else {
					if(array[i]!=null) {
						result+=array[i]+", ";
					}
					else {
						result+="null, ";
					}
				}
			}
			Debug.Log(result);
		}
	}

	public static void warning (params object[] parameters) {
		if(DEBUG) {
			for(int i=0; i<parameters.Length; i++) {
				if(_console) if(_visible) _console.text+="<color=yellow>"+parameters[i]+"</color>"+"\n";
				Debug.LogWarning(parameters[i]);
			}
		}
	}
}
