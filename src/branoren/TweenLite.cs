/*
 * Moves a value from a start to an end over a set time, advanced by update calls with elapsed
 * time, and passes each new value to a callback. When it finishes it dispatches "complete" once.
 * Vector3, Quaternion and float are interpolated directly; any other start value is treated as an
 * int.
 */
using UnityEngine;

namespace branoren {
	public class TweenLite : EventDispatcher {
		
		private float counter;
		private float time;

		private object valueFrom;
		private object valueTo;

		private bool _isPlaying = true;

		private TweenCallback tweenCallback;

		public TweenLite(object valueFrom, object valueTo, float time, TweenCallback tweenCallback) : base(null) {

			this.valueFrom=valueFrom;
			this.valueTo=valueTo;
			this.time=time;
			this.tweenCallback=tweenCallback;

			counter=0;

		}

		public bool isPlaying {
			get {return _isPlaying;}
		}

		public void play() {
			_isPlaying=true;
		}

		public void stop() {
			_isPlaying=false;
		}

		public void update(float dt) {
			
			if(isPlaying && counter<1.0f) {

				// counter is the fraction done. With time 2 and dt 0.5 it runs 0.25, 0.5, 0.75,
				// 1.0. Lerp clamps at 1, so the last callback gets valueTo, and the following
				// update sends complete.
				counter+=dt/time;

				object result=null;

				if(valueFrom is Vector3) {
					result=Vector3.Lerp((Vector3) valueFrom, (Vector3) valueTo, counter);
				}
				else if(valueFrom is Quaternion) {
					result=Quaternion.Lerp((Quaternion) valueFrom, (Quaternion) valueTo, counter);
				}
				else if(valueFrom is float) {
					result=Mathf.Lerp((float) valueFrom, (float) valueTo, counter);
				}
				else {
					// Any other type is unboxed as int, so a value that is not an int throws
					// InvalidCastException. The interpolated result is truncated toward zero.
					result=(int) Mathf.Lerp((int) valueFrom, (int) valueTo, counter);
				}

				tweenCallback(result);

			}
			else if(isPlaying) {

				// Sent once, when a playing tween has finished; a stopped tween sends none.
				_isPlaying=false;
				dispatchEvent(new CustomEvent("complete"));

			}
		}

	}
}
