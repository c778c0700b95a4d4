using System;
using System.Collections.Generic;

namespace branoren
{
	class ListenerListDecorator
	{
		private List<Function> listenerList = new List<Function>();

		public ListenerListDecorator()
		{
		}
		
		public void add(Function listener)
		{
			this.listenerList.Add(listener);
		}
		
		public Boolean contains(Function listener)
		{
			return this.listenerList.Contains(listener);
		}
		
		/// <summary>
		/// Count is re-read on every pass, so listeners added during a dispatch also run.
		/// </summary>
		public void dispatchEvent(CustomEvent customEvent)
		{
			for(int i = 0; i < this.listenerList.Count; i++)
			{
				if(customEvent.isDefaultPrevented) return;
				
				this.listenerList[i].Invoke(customEvent);
			}
		}
		
		public Boolean hasEventListener()
		{
			return this.listenerList.Count > 0;
		}
		
		public void remove(Function listener)
		{
			// Removes only the first matching entry.
			this.listenerList.Remove(listener);
		}
	}
}
