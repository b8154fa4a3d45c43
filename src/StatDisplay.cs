/*
 * Fills three stat bars whenever the preview selects a model. Each bar is that model's BoardValues
 * stat mapped into its limits with InverseLerp, which clamps the result to 0..1, and all three
 * bars empty when the model has no BoardValues.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (SelectPreview))]
public class StatDisplay : MonoBehaviour 
{
	public SelectPreview previewScript;

	public Image speedbar;
	public Vector2 speedLimits;

	public Image turningbar;
	public Vector2 turningLimits;
	
	public Image trickbar;
	public Vector2 trickLimits;

	void Start() 
	{
		previewScript.onPreviewSelect += Action;
	}

	void Action(GameObject target)
	{
		BoardValues values = target.GetComponent<BoardValues>();
		if(values)
		{
			// Example: speedLimits (0, 20) with speed 15 gives a fill of 0.75.
			speedbar.fillAmount = Mathf.InverseLerp(speedLimits.x, speedLimits.y, values.speed);
			turningbar.fillAmount = Mathf.InverseLerp(turningLimits.x, turningLimits.y, values.turning);
			trickbar.fillAmount = Mathf.InverseLerp(trickLimits.x, trickLimits.y, values.tricks);
		}
		else
		{
			speedbar.fillAmount = 0;
			turningbar.fillAmount = 0;
			trickbar.fillAmount = 0;
		}
	}
}
