/*
 * Maps event type strings to listener lists. A list is created when its first listener is added
 * and dropped when its last one is removed. As a result, hasEventListener and willTrigger both
 * mean that at least one listener is registered for the type. dispatchEvent stamps the event with
 * the target and runs that list. It returns whether any list existed for the type.
 */
using System;
using System.Collections.Generic;

namespace branoren
{
	public class EventDispatcher : IEventDispatcher
	{
		private Dictionary<String, ListenerListDecorator> eventDispatcherTable = new Dictionary<String, ListenerListDecorator>();

		private IEventDispatcher _target;
		
	    /// <summary>
	    /// Lets a wrapping object be reported as the event's target. Without one, the dispatcher
	    /// reports itself.
	    /// </summary>
	    public EventDispatcher(IEventDispatcher target = null)
	    {
	    	if(target != null)
	    	{
	    		_target = target;
	    	}else
	    	{
	    		_target = this;
	    	}
		}
		
		public void addEventListener(String type, Function listener)
		{
			// Adding the same listener twice stores it twice, so it runs twice per dispatch. Each
			// removal takes out only one copy.
			if(!eventDispatcherTable.ContainsKey(type))
			{
				eventDispatcherTable[type] = new ListenerListDecorator();
			}
			
			ListenerListDecorator listenerList = eventDispatcherTable[type];
			listenerList.add(listener);
		}
		
		public Boolean dispatchEvent(CustomEvent customEvent)
		{
			if(this.eventDispatcherTable.ContainsKey(customEvent.type))
			{
				customEvent.target = this._target;
				ListenerListDecorator listenerList = this.eventDispatcherTable[customEvent.type];
				listenerList.dispatchEvent(customEvent);
				
				return true;
			}
			
			return false;
		}
		
		public Boolean hasEventListener(String type)
		{
			return this.eventDispatcherTable.ContainsKey(type);
		}
		
		public void removeEventListener(String type, Function listener)
		{
			if(this.eventDispatcherTable.ContainsKey(type))
			{
				ListenerListDecorator listenerList = this.eventDispatcherTable[type];
				if(listenerList.contains(listener))
				{
					listenerList.remove(listener);
				}
				
				if(!listenerList.hasEventListener())
				{
					this.eventDispatcherTable.Remove(type);
				}
			}
		}
		
		public Boolean willTrigger(String type)
		{
			return this.eventDispatcherTable.ContainsKey(type);
		}
	}
}
