/*
 * Turns a one-finger tap into a click. The object hit by a ray at touch start is remembered. If
 * the ray at touch end hits the same transform, that object's MonoBehaviourProxy gets a MouseEvent
 * click, but only when its mouse input is enabled and a click listener exists. The latest phase is
 * shown as an on-screen label.
 */
using UnityEngine;

namespace branoren
{
	public class TouchInputController : MonoBehaviour
	{
		private Transform _touchObject;
		
		string touchString = "unknown";
		
		public virtual void OnGUI()
		{
            GUI.Label(new Rect(10, 10, 400, 100), touchString);
		}
		
		public virtual void Update()
		{
			// TOUCH INPUT HANDLING
	        if(Input.touchCount > 0)
	        {
		        // Only the first touch is read, so any extra fingers are ignored.
		        Touch touch = Input.GetTouch(0);
		        
		        if(touch.phase == TouchPhase.Began)
		        {
	        		touchString = "TouchPhase.Began";
	        		_touchObject = null;
	        		
			        Ray ray = Camera.main.ScreenPointToRay(touch.position);
				    RaycastHit hit;
				    if (Physics.Raycast(ray, out hit)) {
						_touchObject = hit.transform;
					}
				}
				
				if(touch.phase == TouchPhase.Moved)
				{
					// The Moved label only appears when the finger moves more than one pixel both
					// right and up in a single frame.
					if(touch.deltaPosition.x > 1 && touch.deltaPosition.y > 1)
					{
            			touchString = "TouchPhase.Moved";
					}
            	}
				
				
				if(touch.phase == TouchPhase.Ended)
				{
            		touchString = "TouchPhase.Ended";

            		Ray ray = Camera.main.ScreenPointToRay(touch.position);
				    RaycastHit hit;
				    if (Physics.Raycast(ray, out hit)) {
						
						if(_touchObject == hit.transform)
						{
							MonoBehaviourProxy mouseController = _touchObject.GetComponent<MonoBehaviourProxy>();
							
							if(mouseController && mouseController.mouseEnabled)
							{
								if(mouseController.willTrigger(MouseEvent.CLICK))
								{
									mouseController.dispatchEvent(new MouseEvent(MouseEvent.CLICK, touch.position));
								}
							}
						}

						// If the end ray hits nothing, the stored object stays until the next
						// touch starts and clears it.
						_touchObject = null;
				    }
				}
				
			}
        }
	}
}
