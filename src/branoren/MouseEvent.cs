/*
 * A custom event for pointer actions that adds a fixed screen position to the type.
 * TouchInputController raises the click type with the touch's position.
 */
using UnityEngine;

namespace branoren
{
	public class MouseEvent : CustomEvent
	{ 	
		public const string CLICK = "click";
		public const string DOUBLE_CLICK = "doubleClick";
		public const string MOUSE_DOWN = "mouseDown";
		public const string MOUSE_MOVE = "mouseMove";
		public const string MOUSE_OUT = "mouseOut";
		public const string MOUSE_OVER = "mouseOver";
		public const string MOUSE_UP = "mouseUp";
		
		private Vector2 _position;
	
		public MouseEvent(string type, Vector2 position) : base(type)
		{
			_position = position;
		}
		
		#region Public Properties
		
		public Vector2 position {
			get {
				return _position;
			}
		}
		
		#endregion

	}
}
