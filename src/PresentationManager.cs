/*
 * Every 5 seconds it hides all screenPages and shows the next one, so the first page appears after
 * 5 seconds. After the last page it loads level 0.
 */
using UnityEngine;

public class PresentationManager : MonoBehaviour
{
	public Transform[] screenPages;
	
	private float _counter = 0f;
	private int _screenIndex = 1;
	
	public void Update()
	{
		if (_counter > 5f)
		{
			for (int i = 0; i < screenPages.Length; ++i)
			{
				screenPages[i].gameObject.SetActive(false);
			}
			if (_screenIndex <= screenPages.Length)
			{
				screenPages[_screenIndex - 1].gameObject.SetActive(true);
			}
			else
			{
				Application.LoadLevel(0);
			}
			_screenIndex++;
			_counter = 0f;
		}
		_counter += Time.deltaTime;
	}
}
