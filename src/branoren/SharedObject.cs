/*
 * Static wrappers over PlayerPrefs that return the caller's default when a key is missing, and
 * store bools as ints. Values persist between runs through PlayerPrefs.
 */
using UnityEngine;

namespace branoren {
	public class SharedObject {

		public static bool hasKey(string id) {
			return PlayerPrefs.HasKey(id);
		}

		// Bool

		public static void setBool(string id, bool value) {
			PlayerPrefs.SetInt(id, (value?1:0));
		}

		public static bool getBool(string id, bool defaultValue=false) {
			// true is saved as 1 and false as 0. Any stored value above 0 reads as true, so a
			// negative int set through setInt reads as false.
			return (PlayerPrefs.HasKey(id) ? (PlayerPrefs.GetInt(id)>0?true:false) : defaultValue);
		}

		// Int

		public static void setInt(string id, int value) {
			PlayerPrefs.SetInt(id, value);
		}

		public static int getInt(string id, int defaultValue=0) {
			return (PlayerPrefs.HasKey(id) ? PlayerPrefs.GetInt(id) : defaultValue);
		}

		// Float

		public static void setFloat(string id, float value) {
			PlayerPrefs.SetFloat(id, value);
		}

		public static float getFloat(string id, float defaultValue=0) {
			return (PlayerPrefs.HasKey(id) ? PlayerPrefs.GetFloat(id) : defaultValue);
		}

		// String

		public static void setString(string id, string value) {
			PlayerPrefs.SetString(id, value);
		}

		public static string getString(string id, string defaultValue="") {
			return (PlayerPrefs.HasKey(id) ? PlayerPrefs.GetString(id) : defaultValue);
		}
	}

}
