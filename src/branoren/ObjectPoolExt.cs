/*
 * Pools prefabs the same way as ObjectPool, but the prefabs and counts come from a serialized list
 * of asset records that code can read and clear. When no spare copy is left, a request always
 * clones the template instead of returning null. The pool dictionary is created only in OnEnable,
 * so requests or returns before that throw NullReferenceException. Awake allows one instance and
 * throws on a second.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serialized record of one prefab and how many spare copies to make. Its name, used as the pool
/// key, is the prefab's name, so prefab must be set before name is read.
/// </summary>
[System.Serializable]
public class ObjectPoolExtAsset {

	[SerializeField]
	private GameObject _prefab;

	[SerializeField]
	private int _count;

	public GameObject prefab {
		get {return _prefab;}
		set {_prefab=value;}
	}

	public string name {
		get {return prefab.name;}
	}

	public int count {
		get {return _count;}
		set {_count=value;}
	}

}

namespace branoren {
	[System.Serializable]
	public class ObjectPoolExt : MonoBehaviour {
		
		/// <summary>
		/// Set by the first Awake and not cleared in this class, so the getter throws only before
		/// any instance has woken.
		/// </summary>
		private static ObjectPoolExt _instance = null;
		public static ObjectPoolExt instance {
			get {
				if(_instance != null) return _instance;
				else throw new UnityException("ObjectPoolExt instance is not initialized.");
			}
		}

		[SerializeField]
		[HideInInspector]
		private List<ObjectPoolExtAsset> prefabAssetList = new List<ObjectPoolExtAsset>();

		/// <summary>
		/// Prefab name to its copies; index 0 of each list is the template and the rest are spares.
		/// </summary>
		private Dictionary<string, List<GameObject>> pool;
		protected GameObject containerObject;

		public void Awake() {
			if(_instance != null) throw new UnityException("ObjectPoolExt instance is already initialized.");
			_instance = this;
		}

		public void OnEnable() {
			
			// Returning here on later enables keeps the existing pool instead of rebuilding it.
			if(containerObject != null) return;
			containerObject = new GameObject("objectPool");
			pool = new Dictionary<string, List<GameObject>>();

			for(int i=0; i<prefabAssetList.Count; i++ ) {
				ObjectPoolExtAsset prefabAssetEntry = prefabAssetList[i];
				createRepository(prefabAssetEntry.prefab, prefabAssetEntry.count);
			}

		}

		/// <summary>
		/// Clears only the configured list; lists already built stay in the pool.
		/// </summary>
		public void clearAssetList() {
			prefabAssetList.Clear();
		}

		public ObjectPoolExtAsset getAssetByIndex(int index) {
			return prefabAssetList[index];
		}
		
		public ObjectPoolExtAsset getAssetByName(string id) {
			for(int i=0; i<prefabAssetList.Count; i++) {
				ObjectPoolExtAsset asset = prefabAssetList[i];
				if(asset.name == id) return asset;
			}
			throw new UnityException("Cannot find "+id+" prefab asset.");
		}

		public int getAssetCount() {
			return prefabAssetList.Count;
		}

		public static GameObject getInstance(string objectType) {
			return instance.getObjectByName(objectType);
		}
		
		public GameObject getObjectByName(string objectName) {
			
			if(pool.ContainsKey(objectName)) {
				
				// Only copies after the template at index 0 are handed out; e.g. a new list for
				// count 2 has 3 objects and serves two requests before cloning begins.
				if(pool[objectName].Count>1) {
					GameObject obj=pool[objectName][1];
					
					pool[objectName].RemoveAt(1);
					
					obj.transform.parent=null;
					obj.SetActive(true);
					return obj;
				}

				// No spare is left, so the template is cloned. The clone takes the key as its name
				// so it can be returned into this list.
				GameObject prefab=pool[objectName][0];
				GameObject objNew=(GameObject) Object.Instantiate(prefab);
				objNew.name=objectName;
				objNew.SetActive(true);
				return objNew;

			}
			
			throw new UnityException("Cannot find prefab '"+objectName+"'.");
			
		}

		public static void poolInstance(GameObject gameObject) {
			instance.poolObject(gameObject);
		}
		
		public static void poolInstance(Transform transform) {
			instance.poolObject(transform.gameObject);
		}
		
		/// <summary>
		/// The result of Resources.Load is cast with as, so a missing or non-GameObject resource
		/// arrives as null and createRepository throws "Prefab is null."
		/// </summary>
		public static void poolInstanceFromResourses(string fileName, int count) {
			GameObject prefab=Resources.Load(fileName) as GameObject;
			instance.createRepository(prefab, count);
		}

		public void poolObject(GameObject gameObject) {
			
			if(pool.ContainsKey(gameObject.name)) {
				
				List<GameObject> tmpRepository=pool[gameObject.name];
				if(tmpRepository.Contains(gameObject)) throw new UnityException("Object "+gameObject+" is already in pool.");
				
				gameObject.SetActive(false);
				gameObject.transform.parent=containerObject.transform;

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
			
			// Builds count+1 instances, the first of which becomes the template. Each one goes
			// through poolObject, so it is deactivated and parented like a returned object.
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
