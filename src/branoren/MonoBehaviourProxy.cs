/*
 * Component that gives scripts short accessors for the object's transform, child lookups, active
 * state, Animator, Collider and SpriteRenderer, and for sprite color and alpha. The mouse flag and
 * the collider order are only stored here for other code to read. Setting mouseEnabled pushes the
 * same value recursively to each child that also carries this component.
 */
using UnityEngine;

namespace branoren {
	public class MonoBehaviourProxy : MonoBehaviourDispatcher {

		[SerializeField]
		private int _orderInCollider;

		[SerializeField]
		[Tooltip ("Specifies whether this object receives mouse messages.")]
		private bool _mouseEnabled=true;

		public int orderInCollider {
			get {return _orderInCollider;}
			set {_orderInCollider=value;}
		}

		/// <summary>
		/// These calls run GetComponent on every access and give null when the object has no such
		/// component.
		/// </summary>
		public Animator animator {
			get {return GetComponent<Animator>();}
		}

		public Collider collider {
			get {return GetComponent<Collider>();}
		}

		public SpriteRenderer spriteRenderer {
			get {return GetComponent<SpriteRenderer>();}
		}

		/// <summary>
		/// The push stops at any child without a proxy, so that child's own children keep their
		/// value.
		/// </summary>
		public bool mouseEnabled {
			get {return _mouseEnabled;}
			set {
				_mouseEnabled=value;
				foreach(Transform tr in transform) {
					MonoBehaviourProxy mbp=tr.GetComponent<MonoBehaviourProxy>();
					if(mbp!=null) mbp.mouseEnabled=value;
				}
			}
		}

		public bool objectEnabled {
			get {return gameObject.activeSelf;}
			set {gameObject.SetActive(value);}
		}

		public MonoBehaviourProxy getChildByName(string name) {
			// Searches only direct children by name. Returns null when no child matches or the
			// child has no proxy.
			Transform tr=transform.FindChild(name);
			if(tr==null) return null;
			return tr.GetComponent<MonoBehaviourProxy>();
		}

		public Transform getChildTransformByName(string name) {
			return transform.FindChild(name);
		}

		/// <summary>
		/// Needs a SpriteRenderer on this object. Color is a struct, so it is copied, changed and
		/// assigned back.
		/// </summary>
		public float alpha {
			get {return spriteRenderer.color.a;}
			set {
				Color tmp=spriteRenderer.color;
				tmp.a=value;
				spriteRenderer.color=tmp;
			}
		}

		public Color color {
			get {return spriteRenderer.color;}
			set {spriteRenderer.color=value;}
		}

		public Vector3 position {
			get {return transform.position;}
			set {transform.position=value;}
		}

		public Vector3 localPosition {
			get {return transform.localPosition;}
			set {transform.localPosition=value;}
		}

		public Quaternion rotation {
			get {return transform.rotation;}
			set {transform.rotation=value;}
		}

		public Quaternion localRotation {
			get {return transform.localRotation;}
			set {transform.localRotation=value;}
		}

	}

}
