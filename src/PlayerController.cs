/*
 * Builds a play scene's players, cameras, per-player UI and checkpoint table when Activate is
 * called. It ends a player's game when that player reaches the last checkpoint. The call order
 * matters: cameras, UIs and checkpoints all index the player arrays that CreatePlayers fills, and
 * each UI is linked into its player's PlayerActions. Every frame, Return on input set 0 or 1
 * toggles the global pause.
 */
using System;
using UnityEngine;

public class PlayerController : MonoBehaviour {

    public GameObject playerPrefab;
    public GameObject[] cameraPrefab;
    public GameObject uiPrefab;
    public GameObject minimapCameraPrefab;

    private GameObject[] player;

    private ThirdPersonController[] playerMovement;
    private PlayerActions[] playerActions;
    private Camera[] playerCamera;
    private MenuControllerPlay[] playerUI;

    private Transform start;

    [Header("Checkpoint")]
    private ActivateCheckpoint[] checkpoints;

    [Header("General")]
    public int playerCount = 1;

    public void Activate()
    {
        CreatePlayers();
        CreateCameras();
        CreateUIs();
        InitializeCheckpoints();
    }
    // Use this for initialization
    void Start () {
	}
	// Update is called once per frame
	void Update () {
		if(InputSystem.instance.GetButtonDown("Return", 0) || InputSystem.instance.GetButtonDown("Return", 1)) {
            GameController.instance.TogglePause();
        }
	}

    private void CreatePlayers()
    {
        start = GameObject.FindGameObjectWithTag("Start").transform;

        player = new GameObject[playerCount];
        playerActions = new PlayerActions[playerCount];
        playerCamera = new Camera[playerCount];
        playerMovement = new ThirdPersonController[playerCount];
        for (int i = 0; i < playerCount; i++) {
            // Every player spawns at the object tagged Start. The stored player is the object
            // holding PlayerActions, which can be a child of the spawned prefab, and it is tagged
            // Player0, Player1, and so on.
            playerActions[i] = Instantiate(playerPrefab, start.position, start.rotation).GetComponentInChildren<PlayerActions>();
            player[i] = playerActions[i].gameObject;
            playerMovement[i] = player[i].GetComponent<ThirdPersonController>();
            player[i].tag = "Player" + i;
        }
    }
    private void CreateCameras()
    {
        if (cameraPrefab.Length > 0) {
            for (int i = 0; i < playerCount; i++) {
                int j = 0;
                for (int k = 0; k < cameraPrefab.Length; k++) {
                    // Takes the last camera prefab whose name part after the first underscore
                    // matches the map name, such as Camera_forest in scene play_forest. With no
                    // match, prefab 0 is used.
                    if (cameraPrefab[k].name.Split('_')[1] == GameController.instance.GetSceneName()) {
                        j = k;
                    }
                }
                GameObject cameraOBJ = Instantiate(cameraPrefab[j]);
                playerCamera[i] = cameraOBJ.GetComponent<CameraController>().InitializeCameraSystem(player[i].transform, playerMovement[i].mesh.transform);
                Instantiate(minimapCameraPrefab).GetComponent<Minimap>().Activate(i);
            }
        }
        else {
            Debug.LogWarning("No camera prefabs");
        }
    }
    private void CreateUIs()
    {
        playerUI = new MenuControllerPlay[playerCount];
        for (int i = 0; i < playerCount; i++) {
            // Each player's UI instance is placed 100 units further along x per player index.
            GameObject uiOBJ = Instantiate(uiPrefab, new Vector3(i * 100f, 0f, 0f), Quaternion.identity);
            playerUI[i] = uiOBJ.GetComponentInChildren<MenuControllerPlay>();
            playerActions[i].playerUI = playerUI[i];
            playerUI[i].Activate(i);
        }
    }

    public GameObject GetPlayer(int index)
    {
        return player[index];
    }
    public ThirdPersonController GetPlayerMovement(int index)
    {
        return playerMovement[index];
    }
    public PlayerActions GetPlayerActions(int index)
    {
        return playerActions[index];
    }
    public Camera GetPlayerCamera(int index)
    {
        return playerCamera[index];
    }

    private void InitializeCheckpoints()
    {
        GameObject[] checkpointObjects = GameObject.FindGameObjectsWithTag("Checkpoint");

        checkpoints = new ActivateCheckpoint[checkpointObjects.Length];

        foreach (GameObject p in checkpointObjects) {
            ActivateCheckpoint c = p.GetComponent<ActivateCheckpoint>();

            // The checkpoint with ID 0 becomes every player's current checkpoint. Each checkpoint
            // is stored at the index equal to its ID, so IDs outside 0 to count-1 are not stored,
            // and a slot with no matching ID stays null.
            if (c.checkpointID == 0) {
                for (int k = 0; k < playerCount; k++) {
                    playerActions[k].currentCheckpoint = c.transform;
                }
            }

            for (int i = 0; i < checkpointObjects.Length; i++) {
                if (c.checkpointID == i) {
                    checkpoints[i] = c;
                }
            }
        }
    }
    public void CheckGameEnd(int player, int checkpoint)
    {
        // Only the checkpoint at the highest index ends the game; with five checkpoints, that is
        // ID 4.
        if (checkpoint == checkpoints.Length - 1) {
           GameEnd(player);
        }
    }

    public void GameEnd(int player)
    {
        // Runs the end sequence as a coroutine on this object, using the UI of the player who
        // finished.
        StartCoroutine(playerUI[player].GameEndUI());
    }
}
