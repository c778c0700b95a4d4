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
		/// Count is re-read on every pass, so listeners added during a dispatch also run. A listener
		/// removed during its call shifts the rest down, so the same index is read again.
		/// </summary>
		public void dispatchEvent(CustomEvent customEvent)
		{
			for(int i = 0; i < this.listenerList.Count; i++)
			{
				if(customEvent.isDefaultPrevented) return;
				
				Function listener = this.listenerList[i];
				listener.Invoke(customEvent);
				if(i < this.listenerList.Count && this.listenerList[i] != listener) i--;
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
