using UnityEngine;

public class ActivateCheckpoint : MonoBehaviour {

    private AudioSource GlassAudio;

	public bool lastCheckpoint;
	public int checkpointID;
    public bool HasGlass = true;
	public float CheckpointBoost = 30f;

	private PlayerController playerController;

	// Use this for initialization
	void Start () {

        //Saves the Audio File of the Glass-Breaking audio to GlassAudio Variable
		GlassAudio = gameObject.transform.GetComponent<AudioSource> ();
		playerController = GameController.instance.GetPlayerController ();
    }

	/// <summary>
	/// Only the first pass through a higher-numbered checkpoint counts, so checkpoint IDs must rise
	/// along the track.
	/// </summary>
	void OnTriggerEnter(Collider col) {
        //When the car hits a checkpoint it gives a speed boost to the specific car.
		col.GetComponent<ThirdPersonController>().AddBoost(CheckpointBoost);

        //If audiosource is attached to the Checkpoint then play it when the car hits the checkpoint
		if (HasGlass && GlassAudio) {
			GlassAudio.Play();
		}
		// Fetched again here in case the controller did not exist yet when Start ran.
		if (!playerController)
		{
			playerController = GameController.instance.GetPlayerController ();
		}

        //Checks which checkpoint is hitted (p0 or p1) and updates the checkpoint status for both cars.
        for (int i = 0; i < playerController.playerCount; i++)
        {
			// Players are matched by tag, so each car must be tagged "Player" followed by its
			// index.
			if (col.tag == "Player" + i)
			{
				PlayerActions player = playerController.GetPlayerActions(i);

				// Reaching the last checkpoint ends the game only if every earlier ID is lower
				// than its own.
				if (player.currentCheckpointID < checkpointID)
				{
					player.currentCheckpointID = checkpointID;
					player.currentCheckpoint = this.transform;

					if (lastCheckpoint)
					{
						playerController.GameEnd(i);
					}
				}
			}

		}
	
	}

}
