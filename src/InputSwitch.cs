/*
 * Shows and toggles GameController's shared input set: Start labels 0 as keyboard and any other
 * value as controller, while toggling only flips between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputSwitch : MonoBehaviour 
{
	Text text;

	// Use this for initialization
	void Start () 
	{
		text = GetComponent<Text> ();
		if (GameController.instance.currentInputSet == 0)
		{
			text.text = "Input: Keyboard";
		}
		else
		{
			text.text = "Input: Controller";
		}
	}

	public void ToggleInput()
	{
		if (GameController.instance.currentInputSet == 0)
		{
			GameController.instance.currentInputSet = 1; 
			text.text = "Input: Controller";
		}
		else if (GameController.instance.currentInputSet == 1)
		{
			GameController.instance.currentInputSet = 0; 
			text.text = "Input: Keyboard";
		}
	}
}
