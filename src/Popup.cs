using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CanvasGroup))]
public class Popup : MonoBehaviour 
{
	public float fadeTime;

	CanvasGroup canvasGroup;

	// Use this for initialization
	void Start () 
	{
		canvasGroup = GetComponent<CanvasGroup> ();
	}

	//Activates popup for specified amount of time
	public void ShowPopupForTime(float time)
	{
		StartCoroutine (PopupForTime(time));
	}

	IEnumerator PopupForTime(float time)
	{
		// A fadeTime of 0 gives infinity, which ends the fade in one frame.
		float fade = 0.0f;

		//Fade in
		while (fade < 1.0f)
		{
			fade += Time.deltaTime / fadeTime;
			canvasGroup.alpha = fade;
			yield return null;
		}

		// Waits in scaled time, so the popup stalls while timeScale is 0.
		yield return new WaitForSeconds(time);

		fade = 1.0f;

		//Fade out
		while (fade > 0.0f)
		{
			fade -= Time.deltaTime / fadeTime;
			canvasGroup.alpha = fade;
			yield return null;
		}
	}

	//Shows popup until event is received
	public void ShowPopupUntilEvent(float time)
	{
		StartCoroutine (PopupUntilEvent());
	}

	IEnumerator PopupUntilEvent()
	{
		float fade = 0.0f;

		//Fade in
		while (fade < 1.0f)
		{
			fade += Time.deltaTime / fadeTime;
			canvasGroup.alpha = fade;
			yield return null;
		}

		//Wait for event
		while (true)
		{
			// The flag is consumed, so one PopupEvent ends one wait.
			if (popupEventHandled)
			{
				popupEventHandled = false;
				break;
			}
			yield return null;
		}
		

		fade = 1.0f;

		//Fade out
		while (fade > 0.0f)
		{
			fade -= Time.deltaTime / fadeTime;
			canvasGroup.alpha = fade;
			yield return null;
		}
	}

	/// <summary>
	/// An event sent before the wait starts is kept and ends the next wait at once.
	/// </summary>
	bool popupEventHandled;

	//Event
	public void PopupEvent()
	{
		popupEventHandled = true;
	}
}
