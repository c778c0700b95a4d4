/*
 * An event object that carries a type string and the dispatcher that raised it. EventDispatcher
 * sets target during dispatch. stopPropagation sets a flag that the listener loop checks before
 * each listener, so the listeners after the current one are skipped.
 */
namespace branoren
{
	public class CustomEvent : ICustomEvent {

		public const string ACTIVATE = "activate";
		public const string ADDED = "added";
		public const string CHANGE = "change";
		public const string CLOSE = "close";
		public const string COMPLETE = "complete";
		public const string INIT = "init";
		public const string OPEN = "open";
		public const string PAUSED = "paused";
		public const string REMOVED = "removed";

		/// <summary>
		/// Stays null until a dispatcher that has listeners for this type dispatches the event.
		/// </summary>
		private IEventDispatcher _target;
		private string _type;
		
		private bool _isDefaultPrevented;
		
		public CustomEvent(string type)
		{
			_type = type;
		}
		
		
		#region Public Properties
		
		public bool isDefaultPrevented {
			get {
				return _isDefaultPrevented;
			}
		}

		public IEventDispatcher target {
			get {
				return _target;
			}
			set {
				_target = value;
			}
		}

		public string type {
			get {
				return _type;
			}
		}

		#endregion
		
		#region Public Methods
		
		public void stopPropagation()
		{
			_isDefaultPrevented = true;
		}
		
		#endregion

	}
}
