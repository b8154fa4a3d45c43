/*
 * Fires the white fade once, for the first player-tagged car that enters; later entries do
 * nothing.
 */
using UnityEngine;

public class WhiteFadeTrigger : MonoBehaviour {

    private bool used;

    //If player hits the trigger, white fade is activated.
	void OnTriggerEnter(Collider col)
    {

		PlayerController playerController = GameController.instance.GetPlayerController ();

        for (int i = 0; i < playerController.playerCount; i++)
        {
			// Matches tags Player0, Player1 and so on, below playerCount.
			if (col.tag == "Player" + i && used == false)
			{
				used = true;
				PlayerActions player = playerController.GetPlayerActions(i);
                player.ActivateWhiteFade();
            }
        }
    }
}
