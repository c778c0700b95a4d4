/*
 * An event class for timer ticks and timer completion that adds only two type names.
 */
namespace branoren
{
	public class TimerEvent : CustomEvent
	{
		public const string TIMER = "timer";
		public const string TIMER_COMPLETE = "timerComplete";

		public TimerEvent(string type) :base(type)
		{
		}
	}
}
