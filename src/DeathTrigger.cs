using UnityEngine;

public class DeathTrigger : MonoBehaviour {

	private PlayerController playerController;

	// Use this for initialization
	void Start () {
		playerController = GameController.instance.GetPlayerController ();
	}

	//Detects if the car has hit the checkpoint within a timeframe otherwise the car falls down the map
	void OnTriggerStay(Collider col){
		// The first stay after a failed lookup is skipped, because the reset only happens in the
		// else branch.
		if(!playerController)
		{
			playerController = GameController.instance.GetPlayerController ();
		}
		else 
		{		
			for (int i = 0; i < playerController.playerCount; i++)
			{
				if (col.tag == "Player" + i)
				{
					playerController.GetPlayerActions(i).ResetDeathTriggerTimer();
				}
			}
		}
	}

}
