/*
 * Contract for an event: its type, its target dispatcher, a prevented flag, and propagation
 * stopping.
 */
namespace branoren
{
	public interface ICustomEvent
	{
		bool isDefaultPrevented { get; }
		IEventDispatcher target { get; set; }
		string type { get; }
		void stopPropagation();
	}
}
