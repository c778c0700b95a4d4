/*
 * Keeps inactive copies of prefabs under a shared "objectPool" container, grouped by prefab name.
 * Each list holds one copy at index 0 as a template that is never handed out. getObjectByName
 * activates and detaches a spare copy; when none is left, it clones the template if isDynamic is
 * set. poolObject takes an object back by its name. Awake sets the static instance, and OnEnable
 * builds the lists from the inspector entries.
 */
using UnityEngine;
using System.Collections.Generic;

namespace branoren {
	[System.Serializable]
	public class ObjectPoolEntry {
		[SerializeField]
		public GameObject prefab;

		[SerializeField]
		public int count;

		public string name {
			get {return prefab.name;}
		}
	}

	public class ObjectPool : MonoBehaviour {

		public static ObjectPool instance {
			get;
			private set;
		}

		public ObjectPoolEntry[] entries;
		protected GameObject containerObject;
		
		public bool isDynamic = true;
		private Dictionary<string, List<GameObject>> pool = new Dictionary<string, List<GameObject>>();

		public void Awake() {
			instance = this;
		}

		public void OnEnable() {

			// The container doubles as a built flag, so enabling the component again does not
			// rebuild the pool.
			if(containerObject != null) return;
			containerObject = new GameObject("objectPool");
			pool = new Dictionary<string, List<GameObject>>();

			for(int i=0; i<entries.Length; i++ ) {
				ObjectPoolEntry entry = entries[i];
				createRepository(entry.prefab, entry.count);
			}

		}

		public static GameObject getInstance(string objectType) {
			return instance.getObjectByName(objectType);
		}

		public GameObject getObjectByName(string objectName) {
			
			if(pool.ContainsKey(objectName)) {

				// Index 0 is the template, so a copy is taken only while at least two objects
				// remain; e.g. a list of 3 hands out index 1 and keeps 2.
				if(pool[objectName].Count>1) {
					GameObject obj=pool[objectName][1];
					
					pool[objectName].RemoveAt(1);
					
					obj.transform.parent=null;
					obj.SetActive(true);
					return obj;
				}

				// The clone keeps the prefab name so poolObject can put it into this list later.
				// With isDynamic false the caller gets null.
				if(isDynamic) {

					GameObject prefab=pool[objectName][0];
					GameObject obj=(GameObject) Object.Instantiate(prefab);
					obj.name=objectName;
					obj.SetActive(true);
					return obj;

				}

				return null;

			}

			throw new UnityException("Cannot find prefab '"+objectName+"'.");

		}

		public static void poolInstance(GameObject gameObject) {
			instance.poolObject(gameObject);
		}
		
		public static void poolInstance(Transform transform) {
			instance.poolObject(transform.gameObject);
		}
		
		public static void poolInstanceFromResourses(string fileName, int count) {
			GameObject prefab=Resources.Load(fileName) as GameObject;
			instance.createRepository(prefab, count);
		}

		/// <summary>
		/// The match is by GameObject.name, so a renamed object is rejected. An object already in
		/// its list throws instead of being added twice.
		/// </summary>
		public void poolObject(GameObject gameObject) {
			
			if(pool.ContainsKey(gameObject.name)) {

				List<GameObject> tmpRepository=pool[gameObject.name];
				if(tmpRepository.Contains(gameObject)) throw new UnityException("Object "+gameObject+" is already in pool.");

				gameObject.transform.parent=containerObject.transform;
				gameObject.SetActive(false);

				tmpRepository.Add(gameObject);

			}
			else {
				throw new UnityException("Cannot find prefab '"+gameObject.name+"'.");
			}

		}

		private void createRepository(GameObject prefab, int count) {

			if(prefab == null) throw new UnityException("Prefab is null.");
			if(pool.ContainsKey(prefab.name)) throw new UnityException("Repository '"+prefab.name+"' is already defined.");

			pool[prefab.name]=new List<GameObject>();

			// Creates count+1 copies; the extra one is the template at index 0. E.g. count 5 makes
			// 6, and 5 can be handed out before cloning starts.
			for(int i=0; i<count+1; i++) {
				GameObject gameObject=(GameObject) Object.Instantiate(prefab);
				gameObject.name=prefab.name;
				poolObject(gameObject);
			}

		}

		public override string ToString() {

			string result=string.Empty;

			foreach(KeyValuePair<string,List<GameObject>>pair in pool) {
				result+=pair.Key+" - "+pair.Value.Count+"\n";
			}

			result+="--------\n"+pool.Count;

			return result;

		}

	}

}
