/*
 * Keeps one game-wide controller alive across scenes. On each scene load it reads the scene type
 * from the active scene name, spawns the player controller in play scenes and loads that map's
 * highscore table. A fresh copy does this setup in Awake; when a copy already exists, the newcomer
 * hands the scene-load work to the kept instance and destroys itself. Pausing zeroes
 * Time.timeScale and restores the value captured in Awake, and ChangeLevel unpauses before every
 * scene switch. Highscores are three parallel lists saved as XML, one file per map; menu
 * selections are stored here so they survive the switch into the chosen map.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class GameController : MonoBehaviour {

    //Singleton
    public static GameController instance = null;
    /// <summary>
    /// Runs from every copy's Awake. After a scene load the kept instance gets no second Awake, so
    /// the duplicate that arrives with the new scene triggers OnLevelLoadedCall on the kept
    /// instance before the duplicate removes itself.
    /// </summary>
    private void InitializeSingleton()
    {
        if (instance == null) {
            instance = this;
            OnLevelLoadedCall();
        }
        else if (instance != this) {
            instance.OnLevelLoadedCall();
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    //Controllers
    [Header("Other controllers")]
    public GameObject playerControllerPrefab;
    /// <summary>
    /// Set only when a play scene loads; loading a menu scene leaves it unchanged.
    /// </summary>
    private PlayerController playerController;
    public PlayerController GetPlayerController()
    {
        return playerController;
    }

    //Input set
    public int currentInputSet;

    //Pause
    private bool _canPause = true;
    public bool canPause {
        get { return _canPause; }
        set { _canPause = value; }
    }
    private bool _isPaused;
    public bool isPaused {
        get { return _isPaused; }
    }
    /// <summary>
    /// The time scale in effect at Awake. Unpause returns to this value rather than to 1.
    /// </summary>
    private float originalTimescale = 1f;

    //Sound
    private bool _audioOn = true;
    public bool audioOn {
        get { return _audioOn; }
        set { _audioOn = value; }
    }

    //Scenes
    private GameSceneTypes currentSceneType;
    private bool newSceneCheckDone;

    //Savedata
    private string _savedataPath = string.Empty;
    private string _savedataFoldername = "Savedata";
    private string _savedataType = ".derp";

    //Highscores
    private string _highscoreSavefileBaseName = "highscore_";
    private string _highscoreSavefileCompName = string.Empty;
    /// <summary>
    /// The count written to and read from the file's highscorecount attribute. The getters treat it
    /// as the list length.
    /// </summary>
    private int numberOfHighscores;
    /// <summary>
    /// Parallel lists: index i in each belongs to the same entry, and entries are kept in ascending
    /// time order.
    /// </summary>
    private List<string> highscoreNames = new List<string>();
    private List<int> highscorePoints = new List<int>();
    private List<float> highscoreTimes = new List<float>();

    //Scene switching
    private string _selectedMap = string.Empty;
    private int _selectedBoard;
    private int _selectedSkin;
    private int _selectedHat;
    public GameObject[] boards;
    public GameObject[] hats;
    public GameObject[] skins;

    //Properties
    public string selectedMap {
        get { return _selectedMap; }
    }
	public int selectedBoard {
        get { return _selectedBoard; }
    }
    public int selectedSkin {
        get { return _selectedSkin; }
    }
    public int selectedHat {
        get { return _selectedHat; }
    }
    public string savedataPath {
        get { return _savedataPath;}
    }
    public string savedataType {
        get { return _savedataType; }
    }

    //Events
    public UnityEvent OnSceneExitEvent;

    /// <summary>
    /// Only play scenes get a player controller. It is parented to this object's parent rather than
    /// to this object, and its Activate builds the players, cameras, UI and checkpoints.
    /// </summary>
    private void CreateSecondaryControllers()
    {
        if (currentSceneType == GameSceneTypes.Play) {
            GameObject p = Instantiate(playerControllerPrefab);
            playerController = p.GetComponent<PlayerController>();
            playerController.transform.SetParent(transform.parent);

            playerController.Activate();
        }
    }

    //First thing to happen when a new scene is loaded
    void Awake()
    {
        InitializeEvents();

        // The path and time scale are set before InitializeSingleton because, on the first
        // instance, that call goes on to LoadHighscore, which needs the path.
        SavedataInit();
        originalTimescale = Time.timeScale;

        InitializeSingleton();
    }
    void Start()
    {
    }
    /// <summary>
    /// The scene type must be known first, because CreateSecondaryControllers and the highscore
    /// load both act only in play scenes.
    /// </summary>
    public void OnLevelLoadedCall()
    {
        newSceneCheckDone = true;

        CheckCurrentSceneType();
        CreateSecondaryControllers();

        if (currentSceneType == GameSceneTypes.Play) {
            LoadHighscore();
        }
    }
    void OnLevelWasLoaded(int index)
    {
    }
    /// <summary>
    /// Time.timeScale is global, so without this a scene left while paused would start the next one
    /// frozen.
    /// </summary>
    void OnSceneExit()
    {
        Unpause();

        newSceneCheckDone = false;
    }

    //Initialize event functions
    private void InitializeEvents()
    {

    }

    //Functions
    private void CheckCurrentSceneType() //Check the scene type and save it
    {
        // Keeps the scene name up to the first underscore, so "play_forest" gives "play", which
        // maps to Play. A name with no underscore is used whole. Any prefix other than menu or
        // play leaves the previous scene type in place.
        char[] sceneNameFull = SceneManager.GetActiveScene().name.ToCharArray();
        char[] sceneNameType = new char[sceneNameFull.Length];

        for (int i = 0; i < sceneNameFull.Length; i++) {
            if (sceneNameFull[i] == '_') {
                Array.Resize(ref sceneNameType, i);
                break;
            }

            sceneNameType[i] = sceneNameFull[i];
        }

        string cur = new string(sceneNameType);
        if(cur == "menu") {
            currentSceneType = GameSceneTypes.Menu;
        }
        else if (cur == "play") {
            currentSceneType = GameSceneTypes.Play;
        }
    }

    //Switch game states
    public void TogglePause()
    {
        // Does nothing while canPause is false, so callers can lock the current pause state.
        if (_canPause) {
            if (isPaused) {
                Unpause();
            }
            else {
                Pause();
            }
        }
    }
    private void Pause()
    {
        _isPaused = true;
        Time.timeScale = 0f;
    }
    private void Unpause()
    {
        _isPaused = false;
        Time.timeScale = originalTimescale;
    }

	public void Restart()
    {
        string sceneName = SceneManager.GetActiveScene().name;

        ChangeLevel(sceneName);
    }
    public void ChangeLevel(string name)
    {
        OnSceneExit();

        SceneManager.LoadScene(name);
    }
    public void QuitGame()
    {
        Application.Quit();
    }

    //Savedata
    private void SavedataInit()
    {
        _savedataPath = Path.Combine(Application.dataPath, _savedataFoldername);
    }
    public string GetSceneName()
    {
        // Returns the part between the first and second underscores, so "play_forest" and
        // "play_forest_2" both give "forest". The name must contain an underscore, or indexing
        // element 1 throws.
        return SceneManager.GetActiveScene().name.Split('_')[1];
    }

    //Highscores
    public void SaveHighscore()
    {
        // The file name is built from the map name under the save folder, for example
        // highscore_forest.derp. The directory is created on the first save.
        string savefileName = Path.Combine(savedataPath, _highscoreSavefileBaseName + GetSceneName()) + _savedataType;

        if (!Directory.Exists(savedataPath)) {
            Directory.CreateDirectory(savedataPath);
        }

        XmlWriter writer = XmlWriter.Create(savefileName);
        writer.WriteStartDocument();

        writer.WriteStartElement("highscores");
        writer.WriteAttributeString("highscorecount", numberOfHighscores.ToString());

        // Each entry becomes an element named pos0, pos1 and so on, in list order, which is the
        // order LoadHighscore expects when reading back.
        for (int i = 0; i < numberOfHighscores; i++) {
            writer.WriteStartElement("pos" + i);
            writer.WriteAttributeString("name", highscoreNames[i]);
            writer.WriteAttributeString("time", highscoreTimes[i].ToString());
            writer.WriteAttributeString("points", highscorePoints[i].ToString());
            writer.WriteEndElement();
        }

        writer.WriteEndDocument();
        writer.Close();
    }
    public void LoadHighscore()
    {
        string savefileName = Path.Combine(savedataPath, _highscoreSavefileBaseName + GetSceneName()) + _savedataType;

        print(savefileName);

        //Reseting list variables
        numberOfHighscores = 0;
        highscoreNames.Clear();
        highscoreTimes.Clear();
        highscorePoints.Clear();

        //Checking savefiles existance and creating new ones if they doesn't exists
        if (!File.Exists(savefileName)) {
            // With no file yet, this writes the table just emptied, so no other map's entries
            // reach this map's file.
            SaveHighscore();
        }

        //Highscores
        XmlReader reader = XmlReader.Create(savefileName);
        int position = 0;
        // Entries are matched by position. Only the element named pos plus the next expected index
        // is taken, so the elements must appear as pos0, pos1, and so on; an element that arrives
        // early is skipped.
        while (reader.Read()) {
            if (reader.NodeType == XmlNodeType.Element) {
                if (reader.Name == "highscores") {
                    int hightscores = 0;
                    // The stored count, not the number of elements read, becomes
                    // numberOfHighscores. A missing or unparsable attribute leaves it at zero.
                    if (int.TryParse(ReadXmlAttribute(reader, "highscorecount"), out hightscores)) {
                        numberOfHighscores = hightscores;
                    }
                }
                if (reader.Name == "pos" + position) {
                    highscoreNames.Add(ReadXmlAttribute(reader, "name"));

                    float time = 0f;
                    if (float.TryParse(ReadXmlAttribute(reader, "time"), out time)) {
                        highscoreTimes.Add(time);
                    }

                    int score = 0;
                    if (int.TryParse(ReadXmlAttribute(reader, "points"), out score)) {
                        highscorePoints.Add(score);
                    }

                    position++;
                }
            }
        }
        reader.Close();
    }
    /// <summary>
    /// Returns the attribute value, or an empty string if reading throws. XmlReader.GetAttribute
    /// gives null for a missing attribute, and the TryParse calls reject null.
    /// </summary>
    private string ReadXmlAttribute(XmlReader reader, string key)
    {
        string save = string.Empty;

        try {
            save = reader.GetAttribute(key);
        }
        catch {
            Debug.LogError("No key {0} was found!");
        }

        return save;
    }

    /// <summary>
    /// Inserts the entry before the first one with a strictly greater time, so lower times rank
    /// higher and ties go after existing entries. It returns the index used: with times [10, 20], a
    /// time of 15 returns 1, and 25 takes the append path and returns 2. The table is not trimmed
    /// or saved here; SaveHighscore writes it.
    /// </summary>
    public int SetHighscore(string name, int score, float time)
    {
        int position = numberOfHighscores;
        numberOfHighscores++;

        for (int i = 0; i < position; i++) {
            if (time < highscoreTimes[i]) {
                highscorePoints.Insert(i, score);
                highscoreNames.Insert(i, name);
                highscoreTimes.Insert(i, time);

                return i;
            }
        }

        highscorePoints.Insert(position, score);
        highscoreNames.Insert(position, name);
        highscoreTimes.Insert(position, time);

        return position;
    }
    public string GetHighscoreName(int position)
    {
        // A negative position is mirrored, so -1 reads entry 1. Positions at or beyond the count
        // give an empty name.
        position = Mathf.Abs(position);

        if (position < numberOfHighscores) {
            return highscoreNames[position];
        }

        return string.Empty;
    }
    public int GetHighscoreScore(int position)
    {
        position = Mathf.Abs(position);

        int return_ = 0;

        if (position < numberOfHighscores) {
            return_ = highscorePoints[position];
        }

        return return_;
    }
    public float GetHighscoreTime(int position)
    {
        position = Mathf.Abs(position);

        float return_ = 0;

        if(position < numberOfHighscores) {
            return_ = highscoreTimes[position];
        }

        return return_;
    }
    /// <summary>
    /// An out-of-range position formats as zero seconds, "00:00:00".
    /// </summary>
    public string GetHighscoreFormatedTime(int position)
    {
        position = Mathf.Abs(position);

        float return_ = 0;

        if (position < numberOfHighscores) {
            return_ = highscoreTimes[position];
        }

        return FormatTime(return_);
    }
    /// <summary>
    /// Takes seconds and formats them as "MM:SS:hh": whole minutes, seconds mod 60 and hundredths.
    /// E.g. 3725.5 gives 372550 hundredths, so 50 hundredths, 5 seconds and 62 minutes, shown as
    /// "62:05:50".
    /// </summary>
    public static string FormatTime(float time)
    {
        int totalHundredths = Mathf.RoundToInt(time * 100);
        int hundredths = totalHundredths % 100;

        totalHundredths -= hundredths;
        int seconds = totalHundredths / 100 % 60;

        totalHundredths -= seconds * 100;
        int minutes = totalHundredths / 60 / 100;

        return minutes.ToString("00") + ":" + seconds.ToString("00") + ":" + hundredths.ToString("00");
    }


    /// <summary>
    /// Selections are only stored here. SwitchGameScene loads the stored map name as a scene, so
    /// SaveMapSelection must run first; otherwise an empty name is passed.
    /// </summary>
    public void SaveMapSelection(string map)
    {
        _selectedMap = map;
    }
    public void SaveBoardSelection(int board)
    {
        _selectedBoard = board;
    }
    public void SaveSkinSelection(int skin)
    {
        _selectedSkin = skin;
    }
    public void SaveHatSelection(int hat)
    {
        _selectedHat = hat;
    }
    public void SwitchGameScene()
    {
        ChangeLevel(_selectedMap);
    }
}
