using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using UnityEngine.SceneManagement;

[System.Serializable]
public class GhostData
{
	public List<Vector3> ghostPos = new List<Vector3>();
	public List<Quaternion> ghostRot = new List<Quaternion>();
	public List<float> ghostTimestamps = new List<float>();
	/// <summary>
	/// Each entry holds one bool per animation name, in the order of ghostAnimationNames.
	/// </summary>
	public List<bool[]> ghostAnimationValues = new List<bool[]>();

	public int recordedTimestamps;
	public int recordedEvents;
	public float     ghostRecordDuration;
	/// <summary>
	/// This timer counts in ticks, not seconds. A new sample is taken each time it reaches 1.
	/// </summary>
	public float     ghostRecordTickTimer;
}

public class TrackGhost : MonoBehaviour {

	public GameObject       ghostPrefab;

	/// <summary>
	/// This is the number of samples per second. For example, 10 gives one sample about every 0.1
	/// s.
	/// </summary>
	public float            ghostRecordTicksrate;

	private Transform       ghostTransform;
	private GhostAnimators  ghostAnimators;

	private PlayerController playerController;

	// Ghost Playback

	private bool play_enabled;

	[SerializeField]
	private GhostData       playbackRecording;
	private float             ghostPlaybackDuration;

	private float             ghostTimer;

	private int               currentTimestampIndex;
	private int               eventsHandled;

	private PlayerActions playerActions;
	private ThirdPersonController playerMovement;
	private Transform playerMesh;

	private Vector3 lastTickPos;
	private Quaternion lastTickRot;
	private Vector3 nextTickPos;
	private Quaternion nextTickRot;
	private float timeDifference;

	[HideInInspector]
	public string[] ghostAnimationNames;

	[SerializeField]
	GhostData currentRecording = new GhostData();
	bool rec_enabled;
	string savefileBaseName = "record_";
	string savefileType = ".derp";
	string savefileCompName = string.Empty;

	// Use this for initialization
	void Start () {

        //Initialize the variables and instantiate the car
		ghostTransform = Instantiate(ghostPrefab).GetComponent<Transform>();
		ghostAnimators = ghostTransform.GetComponent<GhostAnimators>();
		playerController = GameController.instance.GetPlayerController();
		playerActions = playerController.GetPlayerActions(0);
		playerMovement = playerController.GetPlayerMovement(0);

		playerMesh = playerMovement.mesh.transform;

		ghostAnimationNames = playerMovement.GetAnimationKeys().ToArray();

		CombineSavefileName();
		InitializeGhostRecording ();
		// Recording starts before loading, so a save file that fails to read stops only playback.
		StartGhostRecording ();
		// Loading has to come before StartGhostPlayback, because playback checks the loaded tick
		// count.
		LoadGhost ();

		StartGhostPlayback ();
        
	}

	void OnDestroy(){

		// Saving on destroy replaces the stored file with the current run, whether or not that run
		// was faster.
		SaveGhost ();

	}

	void Update () {

		RecordGhostMovement();
		GhostMovement();
	}

	bool InitializeGhostPlayback()
	{
		// Interpolation needs at least two samples, so this returns false when there are zero or
		// one.
		if (playbackRecording.recordedTimestamps > 1)
		{
			currentTimestampIndex = 0;
			ghostPlaybackDuration = 0f;
			eventsHandled = 0;
			ghostTimer = 0f;

			lastTickPos = playbackRecording.ghostPos[currentTimestampIndex];
			lastTickRot = playbackRecording.ghostRot[currentTimestampIndex];
			nextTickPos = playbackRecording.ghostPos[currentTimestampIndex + 1];
			nextTickRot = playbackRecording.ghostRot[currentTimestampIndex + 1];

			timeDifference =playbackRecording.ghostTimestamps[currentTimestampIndex + 1] - playbackRecording.ghostTimestamps[currentTimestampIndex];

			return true;
		}

		return false;
	}

	//Combine The Savefile Name Aka The Map Name
	void CombineSavefileName()
	{
		string index = SceneManager.GetActiveScene().name;

		// The scene name must contain an underscore. For example, "Track_3" becomes
		// "record_3.derp", and a name without one throws.
		index = index.Split('_')[1];

		savefileCompName = savefileBaseName + index + savefileType;
	}

	public void StartGhostPlayback()
	{
		if (InitializeGhostPlayback())
		{
			play_enabled = true;
			ghostTransform.gameObject.SetActive(true);
			print("Ghost has started");
		}
		else
		{
            //If there is no Savedata about the Ghost then the Ghost Will not spawn
			print("Ghost recording has only 0 or 1 ticks. Playback not possible.");
		}
	}

	public void StopGhostPlayback()
	{
		play_enabled = false;
		ghostTransform.gameObject.SetActive(false);
		print("Ghost has stopped");
	}

	public void StartGhostRecording()
	{
		rec_enabled = true;
		print("Ghost recording has started");
	}

	public void StopGhostRecording()
	{
		rec_enabled = false;
		print("Ghost recording has stopped");
	}

	void GhostMovement()
	{
		if (play_enabled && playbackRecording != null)
		{
			// Only one sample is advanced per frame, so after a long frame the ghost can fall
			// behind.
			if (ghostTimer >= timeDifference)
			{
				currentTimestampIndex++;
				// The last sample has nothing after it to blend towards, so playback stops there.
				if (currentTimestampIndex + 1 < playbackRecording.recordedTimestamps)
				{
					//Resets The Timer If The While Reaches A Certain Point, and Assigns New Values To The Timestamps
					ghostTimer = ghostTimer - timeDifference;
					lastTickPos = playbackRecording.ghostPos[currentTimestampIndex];
					lastTickRot = playbackRecording.ghostRot[currentTimestampIndex];
					nextTickPos = playbackRecording.ghostPos[currentTimestampIndex + 1];
					nextTickRot = playbackRecording.ghostRot[currentTimestampIndex + 1];
					timeDifference = playbackRecording.ghostTimestamps[currentTimestampIndex + 1] - 
						playbackRecording.ghostTimestamps[currentTimestampIndex];

					//Loads Animation Values From The Animation Bools
					if (ghostAnimators)
					{
						for (int i = 0; i < ghostAnimators.animator.Length; i++)
						{
							for (int j = 0; j < ghostAnimationNames.Length; j++)
							{
								// ghostAnimationValues must have the same count as ghostTimestamps
								// and match the current animation names.
								ghostAnimators.animator[i].SetBool(ghostAnimationNames[j], playbackRecording.ghostAnimationValues[currentTimestampIndex][j]);
							}
						}
					}
				}
				else
				{
					//If recording ends then the car stops spawning
					StopGhostPlayback();
				}
			}

			//Lerps The Ghost Car From The Last Timestamp Position To The Next Timestamp Position With Same Euler Angle
			float lerp = ghostTimer / timeDifference;
			ghostTransform.position = Vector3.Lerp(lastTickPos, nextTickPos, lerp);
			ghostTransform.rotation = Quaternion.Slerp(lastTickRot, nextTickRot, lerp);

			//Part Of The Beat The Game Ghost Functionality That Did Not Get Finished
			if (eventsHandled < playbackRecording.recordedEvents)
			{
			}

			ghostPlaybackDuration += Time.deltaTime;
			ghostTimer += Time.deltaTime;
		}
	}

	void InitializeGhostRecording()
	{
		currentRecording.ghostPos.Clear();
		currentRecording.ghostRot.Clear();
		currentRecording.ghostTimestamps.Clear();
		currentRecording.ghostAnimationValues.Clear();

		currentRecording.recordedTimestamps = 0;
		currentRecording.ghostRecordDuration = 0;
		currentRecording.ghostRecordTickTimer = 0;
	}

	//Adds Timestamp Every Tick
	void RecordGhostMovement()
	{
		if (rec_enabled)
		{
			// The first call always records, so every run has a sample at time zero.
			if (currentRecording.ghostRecordTickTimer >= 1f || currentRecording.recordedTimestamps == 0)
			{
				currentRecording.ghostRecordTickTimer = 0;

				currentRecording.ghostPos.Add(playerMesh.position);
				currentRecording.ghostRot.Add(playerMesh.rotation);
				currentRecording.ghostAnimationValues.Add(playerMovement.GetAnimationBools().ToArray());
				currentRecording.ghostTimestamps.Add(currentRecording.ghostRecordDuration);

				currentRecording.recordedTimestamps++;
			}

			currentRecording.ghostRecordDuration += Time.deltaTime;
			// Any leftover past 1 is dropped when the timer resets, so sampling drifts slightly
			// slower than the set rate.
			currentRecording.ghostRecordTickTimer += ghostRecordTicksrate * Time.deltaTime;
		}
	}

    //Various Functions For Converting Numbers
	string VectorToString(Vector3 input)
	{
		// Floats are written with the current culture, so a comma decimal separator would mix with
		// the format on reload.
		return input.x + ":" + input.y + ":" + input.z;
	}

	Vector3 StringToVector(string input)
	{
		string[] vals = input.Split(':');

		float[] sizes = new float[3];
		for (int a = 0; a < 3; a++)
		{
			// Missing or unparsable parts become 0 instead of throwing, but fewer than three parts
			// still throws.
			float.TryParse(vals[a], out sizes[a]);
		}

		return new Vector3(sizes[0], sizes[1], sizes[2]);
	}

	string QuaternionToString(Quaternion input)
	{
		// Rotation is stored as Euler angles and rebuilt with Quaternion.Euler, so the round trip
		// may give another equivalent quaternion.
		return VectorToString(input.eulerAngles);
	}

	Quaternion StringToQuaternion(string input)
	{
		return Quaternion.Euler(StringToVector(input));
	}

	void SaveGhost()
	{
		string savepath = Path.Combine(GameController.instance.savedataPath, savefileCompName);

        //Lets the data be written within XML format
		XmlWriter writer = XmlWriter.Create(savepath);

		writer.WriteStartDocument();
		writer.WriteStartElement("ghostdata");

        //Saves Every Needed Value To The XML file to be written in later
		writer.WriteAttributeString("duration", currentRecording.ghostRecordDuration.ToString());
		writer.WriteAttributeString("timestamp_count", currentRecording.recordedTimestamps.ToString());
		// Each tick gets its own numbered element name. LoadGhost relies on this to read them back
		// in order.
		for (int i = 0; i < currentRecording.recordedTimestamps; i++)
		{
			writer.WriteStartElement("tick" + i);
			writer.WriteAttributeString("timestamp", currentRecording.ghostTimestamps[i].ToString());
			writer.WriteAttributeString("pos", VectorToString(currentRecording.ghostPos[i]));
			writer.WriteAttributeString("rot", QuaternionToString(currentRecording.ghostRot[i]));


			// The number of bools written depends on the current run, and the loader reads as many
			// as the current names list holds.
			for (int boolCount = 0; boolCount < currentRecording.ghostAnimationValues[i].Length; boolCount++)
			{
				writer.WriteAttributeString("bool" + boolCount, currentRecording.ghostAnimationValues[i][boolCount].ToString());
			}

			writer.WriteEndElement();
		}

		writer.WriteEndDocument();
		writer.Close();
	}

	void LoadGhost()
	{
		string path = Path.Combine(GameController.instance.savedataPath, savefileCompName);

        // Returns if there is no Ghost data in the path
		if (!File.Exists(path))
			return;

        //Create XML reader to read from the saved XML File
		XmlReaderSettings settings = new XmlReaderSettings();
		// Turning off the resolver stops the reader from loading external resources named in the
		// file.
		settings.XmlResolver = null;
		using XmlReader reader = XmlReader.Create(path, settings);

		int itr = 0;

        //Reads values from XML File stored in every iteration where there can be as many timestamps as the items stored
		while (reader.Read())
		{
			if (reader.NodeType == XmlNodeType.Element)
			{
				if (reader.Name == "ghostdata")
				{
					// Reads Data

					float.TryParse(ReadXmlAttribute(reader, "duration"), out playbackRecording.ghostRecordDuration);
					// recordedTimestamps comes from the stored count, not from how many ticks were
					// actually read.
					int.TryParse(ReadXmlAttribute(reader, "timestamp_count"), out playbackRecording.recordedTimestamps);
				}

				// Ticks are accepted only in order, so an element out of sequence and all the ones
				// after it are ignored.
				if (reader.Name == "tick" + itr)
				{
                    //Reads values from the XML File and stores them locally for reading

					float timestamp = 0f;
					float.TryParse(ReadXmlAttribute(reader, "timestamp"), out timestamp);
					playbackRecording.ghostTimestamps.Add(timestamp);

					playbackRecording.ghostPos.Add(StringToVector(ReadXmlAttribute(reader, "pos")));
					playbackRecording.ghostRot.Add(StringToQuaternion(ReadXmlAttribute(reader, "rot")));

					// A missing bool attribute returns null, and TryParse then leaves it false.
					bool[] loadedBools = new bool[ghostAnimationNames.Length];
					for (int boolCount = 0; boolCount < ghostAnimationNames.Length; boolCount++)
					{
						bool.TryParse(ReadXmlAttribute(reader, "bool" + boolCount), out loadedBools[boolCount]);
					}

					playbackRecording.ghostAnimationValues.Add(loadedBools);

					itr++;
				}
			}
		}

		reader.Close();
	}

	//Basic XML Read Code
	string ReadXmlAttribute(XmlReader reader, string key)
	{
		string attrib = string.Empty;
		try
		{
			// GetAttribute returns null when the attribute is missing, so this mostly hands null
			// on to the callers' TryParse.
			attrib = reader.GetAttribute(key);
		}
		catch
		{
			Debug.LogError("No key {0} was found!");
		}

		return attrib;
	}
}
