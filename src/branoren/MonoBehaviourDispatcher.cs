/*
 * Gives a MonoBehaviour the dispatcher interface by forwarding every call to an EventDispatcher.
 * That dispatcher is created on first use with this component as its target, so listeners see the
 * component as the event's target.
 */
using System;
using UnityEngine;

namespace branoren
{
	public class MonoBehaviourDispatcher : MonoBehaviour, IEventDispatcher
	{
		
		IEventDispatcher _eventDispatcher;
		
		private IEventDispatcher eventDispatcher
		{
			get
			{
				if(_eventDispatcher == null) 
				{
					_eventDispatcher = new EventDispatcher(this);
				}
				
				return _eventDispatcher;
			}
		}
		
		public void addEventListener(string type, Function listener)
		{
			this.eventDispatcher.addEventListener(type, listener);
		}
		
		public Boolean dispatchEvent(CustomEvent customEvent)
		{
			return this.eventDispatcher.dispatchEvent(customEvent);
		}
		
		public Boolean hasEventListener(string type)
		{
			return this.eventDispatcher.hasEventListener(type);
		}
		
		public void removeEventListener(string type, Function listener)
		{
			this.eventDispatcher.removeEventListener(type, listener);
		}
		
		public Boolean willTrigger(string type)
		{
			return this.eventDispatcher.willTrigger(type);
		}
	}
}
