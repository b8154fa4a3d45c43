/*
 * On any trigger entry, resets the entering car's points to zero, shows the trick goal text and
 * window, then pauses the game.
 */
using UnityEngine;

public class TrickTutorialStart : MonoBehaviour {

    TutorialController script;
    ThirdPersonController playerSC;

    private void OnTriggerEnter(Collider other)
    {
        script = GameObject.FindGameObjectWithTag("TutorialController").GetComponent<TutorialController>();
        playerSC = other.GetComponent<ThirdPersonController>();
        playerSC.SetPoints(0);
        script.SetText("Get 500 points without crashing!");
        script.ShowWindow3();
        script.PauseGame();
    }
}
