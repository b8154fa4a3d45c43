using UnityEngine;

public class StartTutorial : MonoBehaviour {

    //on Trigger text updated and game paused and shows first info window
    TutorialController script;

    bool secondaryTrigger;
	private void Start()
	{
        
        script = GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>();
	}
	private void OnTriggerEnter(Collider other)
	{
		// The first entry is always ignored, and only later entries show the window and pause the
		// game.
		if (secondaryTrigger)			//ugly code to get around faulty trigger mechanism (trigger was activated even not by player boat)
		{
		
			script.SetText("Boost to the other side!");
			script.ShowText(true);


			script.ShowWindow1();
			script.PauseGame();

		}
		else secondaryTrigger = true;
	}
}
