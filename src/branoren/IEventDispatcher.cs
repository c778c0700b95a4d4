/*
 * Contract for an object that keeps listeners by event type, dispatches events to them, and
 * answers queries about them.
 */
using System;

namespace branoren
{
	public interface IEventDispatcher
	{
		void addEventListener(String type, Function listener);
		Boolean dispatchEvent(CustomEvent customEvent);
		Boolean hasEventListener(String type);
		void removeEventListener(String type, Function listener);
		Boolean willTrigger(String type);
	}
}
