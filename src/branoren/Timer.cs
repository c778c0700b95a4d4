/*
 * A repeating timer: each Timer registers itself with the TimerSingleton component, whose Update
 * advances every registered timer by the frame time. A timer dispatches "timer" on each tick and
 * "timerComplete" after its last tick, then removes itself. start, stop and running all go through
 * TimerSingleton.instance, which throws until one TimerSingleton is awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace branoren{
	public class Timer : EventDispatcher
	{
		private float delayCounter = 0f;
		
		private int _currentCount = 0;
		private int _repeatCount = 0;
		private float _delay = 0f;

		/// <summary>
		/// Delay is given in milliseconds and kept in seconds, so 250 becomes 0.25.
		/// </summary>
		public Timer(int delay, int repeatCount = 0) : base (null){
			this.delay = delay;
			this.repeatCount = repeatCount;
		}

		public int currentCount
		{
			get{
				return _currentCount;
			}
		}

		public int delay
		{
			get{
				return (int)(_delay * 1000f);
			}
			set{
				_delay = value/1000f;
			}
		}

		public int repeatCount
		{
			get{
				return _repeatCount;
			}
			set{
				_repeatCount = value;
			}
		}

		public bool running
		{
			get{
				return TimerSingleton.instance.contains (this);
			}
		}

		public void reset()
		{
			stop ();
			_currentCount = 0;
		}

		public void start()
		{
			// Only the elapsed time is cleared; the tick count carries over unless reset is
			// called.
			delayCounter = 0f;
			TimerSingleton.instance.add (this);
		}

		public void stop()
		{
			TimerSingleton.instance.remove (this);
		}
		
		public void update(float deltaTime)
		{
			delayCounter += deltaTime;
			// There is at most one tick per frame, and leftover time is dropped: a 0.3 s frame
			// against 0.25 s ticks once and restarts from zero.
			if(delayCounter > _delay)
			{
				delayCounter = 0f;
				_currentCount += 1;
				if(willTrigger("timer"))
				{
					dispatchEvent(new TimerEvent("timer"));
				}
				// A repeat count of 0 or less never completes; with 7, the timer stops on the
				// seventh tick.
				if(_repeatCount > 0 && _repeatCount <= currentCount)
				{
					stop();
					if(willTrigger("timerComplete"))
					{
						dispatchEvent(new TimerEvent("timerComplete"));
					}
				}
			}
		}
	}

	[AddComponentMenu("Scripts/Utils/TimerSingleton")]
	public class TimerSingleton : MonoBehaviour{
		public TimerSingleton(){
		}
		
		private List<Timer> timerList = new List<Timer>();
		
		/// <summary>
		/// A second instance makes Awake throw, keeping one shared timer list.
		/// </summary>
		public void Awake(){
			if( _instance != null )
				throw new UnityException( "TimerSingleton instance is already initialized." );
			
			_instance = this;
		}

		private static TimerSingleton _instance = null;

		public bool add(Timer timer)
		{
			if(!contains(timer))
			{
				timerList.Add(timer);
				return true;
			}
			return false;
		}

		public bool contains(Timer timer)
		{
			return (timerList.IndexOf(timer) != -1);
		}
		
		public bool remove(Timer timer)
		{
			return timerList.Remove(timer);
		}

		public void clear()
		{
			timerList.Clear();
		}

		public static TimerSingleton instance{
			get{
				if(_instance != null){
					return _instance;
				}
				else{
					throw new UnityException( "TimerSingleton instance is not initialized." );
				}
			}
		}
		
		public void Update(){
			for(int i = 0; i < timerList.Count; i++){
				Timer timer = timerList[i];
				timer.update(Time.deltaTime);
				// A timer that stopped during its update shifts the rest down, so the same index is read
				// again.
				if(i < timerList.Count && timerList[i] != timer) i--;
			}
		}
	}
}
