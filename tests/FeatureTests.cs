/*
 * Drives the whole game through the Play helper as a user would: Start boots it, Press sends
 * single key presses, Run advances frames with the keys or axis values named in each step, and
 * Show, Text and Fill read what the UI displays. Assertions check GameController.instance, the
 * active scene, the rider and the files written under Play.DataPath/Savedata. xUnit builds a new
 * instance for each test and disposes it afterward, so every test ends by checking Engine.Errors.
 * In these tests each countdown step lasts 50 frames.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>One test a feature, each run from the start as a user would.</summary>
public class FeatureTests : System.IDisposable
{
    /// <summary>No script may have thrown along the way.</summary>
    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void StartOpensTheMainMenuAndKeepsTheGameControllerAcrossScenes()
    {
        Play.Start();
        Play.Run("1");
        Assert.Contains("menu MainMenu: Play", Play.Show());
        GameController kept = GameController.instance;
        Assert.Equal("GameController(Clone)", kept.name);

        // DownArrow and Return open the rider menu, RightArrow moves the board from 0 to 1,
        // Backspace goes back, and the two final Returns lead into play_Forest.
        Play.Press("DownArrow", "Return", "RightArrow", "Backspace", "UpArrow", "Return", "Return");

        Assert.Equal("play_Forest", SceneManager.GetActiveScene().name);
        // The instance seen in the main menu must survive the scene load, and no second copy may
        // be made.
        Assert.Same(kept, GameController.instance);
        Assert.Single(Engine.FindAll<GameController>());
        Assert.Equal(1, kept.selectedBoard);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MenusMoveStopAtTheEndsRepeatRunItemsAndFallBack()
    {
        Play.Start();
        // The main menu has four items here (Play, Rider, the input option, Quit); 20 frames of
        // DownArrow stop on Quit rather than wrapping.
        Play.Run("1", "20 DownArrow");
        Assert.Contains("menu MainMenu: Quit", Play.Show());

        // Nine frames of held UpArrow move only two items, from Quit to Rider, so a held key
        // repeats, but not on every frame.
        Play.Run("8", "9 UpArrow");
        Assert.Contains("menu MainMenu: Rider", Play.Show());

        // The rider menu must still open while time is stopped.
        Time.timeScale = 0f;
        Play.Run("8");
        Play.Press("UpArrow");
        Play.Run("1 DownArrow", "1 Return");
        Assert.Contains("menu RiderMenu: Board", Play.Show());
        Play.Press("Backspace");
        Assert.Contains("menu MainMenu: Play", Play.Show());
        // A second Backspace on the main menu has nowhere to go and leaves the menu as it is.
        Play.Press("Backspace");
        Assert.Contains("menu MainMenu: Play", Play.Show());
        Assert.DoesNotContain("RiderMenu", Play.Show());
    }

    [Fact]
    public void InputOptionSwitchesTheSetTheRideReads()
    {
        Play.Start();
        Play.Run("1");
        Play.Press("DownArrow", "DownArrow", "Return");
        Assert.Equal("Input: Keyboard", Play.Text("Input label"));
        Play.Press("Return");
        Assert.Equal("Input: Controller", Play.Text("Input label"));
        // Return toggles the option from Keyboard to Controller, which is set 1.
        Assert.Equal(1, GameController.instance.currentInputSet);

        Play.Press("Backspace", "UpArrow", "UpArrow", "Return");
        // After the map Return, 151 frames cover the countdown; W then does nothing under the
        // controller set, while the xbox_vertical axis drives the rider past 50.
        Play.Run("1 Return", "151", "50 W");
        Assert.True(Play.Rider.GetSpeed() < 5);
        Play.Run("50 xbox_vertical=1");
        Assert.True(Play.Rider.GetSpeed() > 50);
    }

    [Fact]
    public void RiderChoiceCyclesPreviewsSavesThemAndShowsTheBoardsStats()
    {
        Play.Start();
        Play.Run("1");
        Play.Press("DownArrow", "Return");
        Assert.Equal(0.5f, Play.Fill("SpeedBar"));

        // With three boards, LeftArrow wraps from 0 to 2 and RightArrow wraps from 2 back to 0.
        Play.Press("LeftArrow");
        Assert.Equal(2, GameController.instance.selectedBoard);
        Assert.Contains("image TrickBar: fill 1.00", Play.Show());
        Play.Press("RightArrow");
        Assert.Equal(0, GameController.instance.selectedBoard);
        // Index 5 lies outside the three-item list, so the call only logs a warning and the
        // selection stays 0.
        Play.Find<SelectPreviewBoard>().SelectPreviewModel(5);
        Assert.Contains("Warning: Preview models list has only 3 items. Item at index 5 can't be diplayed.", Play.Log.ToString());
        Assert.Equal(0, GameController.instance.selectedBoard);

        // The second and fourth keys move the skin and the hat each from 0 to 1; the hat preview
        // then sits at the hatPos of the new skin clone.
        Play.Press("DownArrow", "RightArrow", "DownArrow", "RightArrow");
        Assert.Equal(1, GameController.instance.selectedSkin);
        Assert.Equal(1, GameController.instance.selectedHat);
        SelectPreviewSkin skin = Play.Find<SelectPreviewSkin>();
        Assert.Equal("Skin_Blue(Clone)", skin.hatPos.parent.name);
        Assert.Equal(skin.hatPos.position, Play.Find<SelectPreviewHat>().transform.position);
    }

    [Fact]
    public void MapChoiceSetsUpTheRaceWithTheChosenRider()
    {
        Play.Start();
        Play.Run("1");
        // Board 1 and skin 1 are chosen in the rider menu; the hat stays at 0, which gives
        // Hat_Cap.
        Play.Press("DownArrow", "Return", "RightArrow", "DownArrow", "RightArrow", "Backspace", "UpArrow", "Return", "Return");

        ThirdPersonController rider = Play.Rider;
        Assert.Equal("Player", rider.name);
        Transform skin = rider.mesh.transform.GetChild(0);
        Assert.Equal("Skin_Blue(Clone)", skin.name);
        Assert.Equal("Board_Speed(Clone)", skin.GetComponentInChildren<BoardCreator>().transform.GetChild(0).name);
        Assert.Equal("Hat_Cap(Clone)", skin.GetComponentInChildren<HatCreator>().transform.GetChild(0).name);
        // These are Board_Speed's stats as the rider reads them after BoardCreator hands them
        // over.
        Assert.Equal(1.3f, rider.BoardSpeed);
        Assert.Equal(0.8f, rider.BoardHandling);
        Assert.Equal(0.9f, rider.BoardTricks);
        Assert.Equal("Camera_Forest(Clone)", Camera.main.name);
        Assert.Single(Engine.FindAll<MenuControllerPlay>());
        Assert.Single(Engine.FindAll<Minimap>());
        // The map's high-score file must exist as soon as the race is set up, before any finish.
        Assert.True(File.Exists(Path.Combine(Play.DataPath, "Savedata", "highscore_Forest.derp")));
    }

    [Fact]
    public void CountdownHoldsTheRiderAndStartsTheTimerAtGo()
    {
        Play.Start();
        Play.Run("1");
        Play.Press("Return");
        // Return on Play, then one frame and Return on the map; the countdown shows 3 at once.
        Play.Run("1 Return");
        Assert.Equal("3", Play.Text("Countdown"));
        // Each number lasts 50 frames: 3 turns to 2 at frame 50, to 1 at frame 100 and to Go! at
        // frame 150.
        Play.Run("49 W");
        Assert.Equal("3", Play.Text("Countdown"));
        Play.Run("1 W");
        Assert.Equal("2", Play.Text("Countdown"));
        Play.Run("50 W");
        Assert.Equal("1", Play.Text("Countdown"));
        Play.Run("49 W");
        // One frame before Go!, the held W still has not moved the rider off its spawn point at
        // (0, 2.5, 0).
        Assert.Equal(Vector3.zero, Play.Rider.transform.position - new Vector3(0f, 2.5f, 0f));
        Play.Run("1 W");
        Assert.Equal("Go!", Play.Text("Countdown"));
        Play.Run("50 W");
        Assert.Equal("00:01:02", Play.Text("Timer"));
        Assert.True(Play.Rider.transform.position.z > 5f);
        Play.Run("75 W");
        Assert.Null(Play.Text("Countdown"));
    }

    [Fact]
    public void RidingAcceleratesBrakesReversesSteersAndBoosts()
    {
        Play.Race("Forest");
        Play.Run("100 W");
        Assert.Equal("140 km/h", Play.Text("Speed"));
        // Holding S brakes past zero into reverse; a single Q then turns the rider to face 180
        // degrees and makes its speed positive again.
        Play.Run("40 S");
        Assert.True(Play.Rider.GetSpeed() < 0);
        Play.Run("1 Q");
        Assert.Equal(180f, Play.Rider.transform.eulerAngles.y, 1);
        Assert.True(Play.Rider.GetSpeed() > 0);
        Play.Run("1 Q", "100", "20 W D");
        Assert.InRange(Play.Rider.transform.eulerAngles.y, 200f, 220f);
        Play.Run("20 W Space");
        Assert.True(Play.Rider.GetBoost() < 100f);
        Assert.True(Play.Rider.IsBoosting());

        Play.Race("Forest");
        // In a fresh race, Q with S from a standstill still turns the rider to 180.
        Play.Run("3 Q S");
        Assert.Equal(180f, Play.Rider.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void AirTricksScoreOnLanding()
    {
        Play.Race("Forest");
        // The steps boost and then hold UpArrow while airborne; the 150 points stay in TempScore
        // until the rider lands.
        Play.Run("100 W", "60 W", "40 W Space", "110 W", "50 W UpArrow");
        Assert.Equal("150", Play.Text("TempScore"));
        Assert.Equal("0", Play.Text("TotalScore"));
        Material hands = Play.Actions.handTrailMaterial;
        Assert.Equal(1f, hands.GetColor("_TintColor").a);
        // Landing moves 150 into TotalScore, shows 1500 in the Score text, dims the hand trail and
        // plays the landing clip.
        Play.Run("80 W");
        Assert.Equal("150", Play.Text("TotalScore"));
        Assert.Equal("Score: 1500", Play.Text("Score"));
        Assert.True(hands.GetColor("_TintColor").a < 1f);
        Assert.Contains(Play.Rider.GetComponent<AudioSource>().played, c => c.name == "landing");
    }

    [Fact]
    public void HudShowsBoostSpeedTimerWarpAndWhiteFade()
    {
        Play.Race("Forest");
        Play.Run("100 W");
        Assert.Equal("140 km/h", Play.Text("Speed"));
        // The timer text must match GameController.FormatTime for 2.04 s after these 100 frames.
        Assert.Equal(GameController.FormatTime(2.04f), Play.Text("Timer"));
        Play.Run("60 W", "20 W Space");
        Assert.InRange(Play.Fill("BoostMeter"), 0.5f, 0.95f);
        Material warp = Play.Find<MenuControllerPlay>().boostEffectMaterial;
        Assert.True(warp.GetFloat("_AlphaScale") > 0f);
        Assert.True(Play.Find<LineRenderer>().positions.Length == 6);
        Assert.Equal(Play.Rider.IsBoostIncreasing(), GameObject.Find("Electric").GetComponent<Animator>().GetBool("BoostIncreasing"));
        // The overlay's colour must reach the _Color of the material held in its private
        // m_Material field, read through Play.Get.
        Assert.Equal(Camera.main.GetComponent<OneColorOverlay>().color, Play.Get<Material>(Camera.main.GetComponent<OneColorOverlay>(), "m_Material").GetColor("_Color"));
        Assert.True(GameObject.Find("Windmill").transform.eulerAngles.z > 0f);
        Assert.True(GameObject.Find("Waterfall").GetComponent<MeshRenderer>().sharedMaterial.GetTextureOffset("_MainTex").y < 0f);
        Assert.Equal(Play.Rider.transform.position + new Vector3(0f, 1000f, 0f), Play.Find<Minimap>().transform.position);

        Play.Run("400 W");
        Assert.Contains("image WhiteFade: fill 1.00 alpha 0.3", Play.Show());
    }

    [Fact]
    public void TrackTriggersBoostJumpCheckpointBreakAndKill()
    {
        Play.Race("Forest");
        Play.Run("120 W");
        // The checkpoints are passed in the order 1, 2, 3 along the run, with a glass sound at the
        // first and a Jumped log before the second.
        Assert.True(Play.Rider.GetSpeed() > 250);
        Play.Run("60 W");
        Assert.Equal(1, Play.Actions.currentCheckpointID);
        Assert.Contains(GameObject.Find("Checkpoint1").GetComponent<AudioSource>().played, c => c.name == "glass");

        Play.Run("200 W");
        Assert.Equal(2, Play.Actions.currentCheckpointID);
        Assert.Contains("Jumped", Play.Log.ToString());
        Play.Run("150 W");
        Assert.Equal(3, Play.Actions.currentCheckpointID);
        Assert.NotNull(GameObject.Find("CheckpointRock"));
        // The rock is still there at checkpoint 3 and is gone 150 frames later.
        Play.Run("150 W");
        Assert.Null(GameObject.Find("CheckpointRock"));
    }

    [Fact]
    public void DeathStopsTheRiderAndRespawnsAtTheLastCheckpoint()
    {
        Play.Race("Forest");
        // Steering right with D ends in a death, which disables the controller, plays the death
        // clip and zeroes the speed.
        Play.Run("30 W", "15 W D", "10 W");
        Assert.False(Play.Rider.enabled);
        Assert.Contains(Play.Rider.GetComponent<AudioSource>().played, c => c.name == "death");
        Assert.Equal(0, Play.Rider.GetSpeed());
        // No checkpoint has been passed, so 75 frames later the rider is back at the start, and 50
        // frames after that it rides again at a speed of 40 to 60.
        Play.Run("75");
        Assert.Equal(new Vector3(0f, 2.5f, 0f), Play.Rider.transform.position);
        Play.Run("50");
        Assert.True(Play.Rider.enabled);
        Assert.InRange(Play.Rider.GetSpeed(), 40, 60);

        // Facing -90 degrees at speed 300 also leads to death within 10 frames.
        Play.Rider.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        Play.Rider.SetSpeed(300f);
        Play.Run("10");
        Assert.False(Play.Rider.enabled);
    }

    [Fact]
    public void PauseStopsTheRaceAndItsMenuResumesRestartsAndQuits()
    {
        Play.Race("Forest");
        // Escape pauses: 100 frames of W leave the position and the timer unchanged under a fade
        // at alpha 0.8.
        Play.Run("50 W", "1 Escape");
        Vector3 at = Play.Rider.transform.position;
        Play.Run("100 W");
        Assert.Equal(at, Play.Rider.transform.position);
        Assert.Contains("menu PauseMenu: Resume", Play.Show());
        Assert.Contains("image Fade: fill 1.00 alpha 0.80", Play.Show());
        Assert.Equal("00:01:04", Play.Text("Timer"));

        Play.Run("1 Return", "10 W");
        Assert.NotEqual(at, Play.Rider.transform.position);
        Assert.DoesNotContain("PauseMenu", Play.Show());

        // JoystickButton7 pauses just as Escape does; the second item restarts the race at the
        // spawn point with time running and the record file saved, and the third item returns to
        // the main menu.
        Play.Press("JoystickButton7", "DownArrow", "Return");
        Assert.Equal(new Vector3(0f, 2.5f, 0f), Play.Rider.transform.position);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(File.Exists(Path.Combine(Play.DataPath, "Savedata", "record_Forest.derp")));
        Play.Press("Escape", "DownArrow", "DownArrow", "Return");
        Assert.Equal("menu_main", SceneManager.GetActiveScene().name);
        Assert.Contains("menu MainMenu: Play", Play.Show());
        Assert.DoesNotContain("Warning", Play.Log.ToString());
    }

    [Fact]
    public void RaceEndTakesANameAndKeepsTheTableByTime()
    {
        Play.Race("Forest");
        // The trick run of AirTricksScoreOnLanding plus 230 more frames reaches the finish and the
        // name entry.
        Play.Run("100 W", "60 W", "40 W Space", "110 W", "50 W UpArrow", "80 W", "230 W");
        Assert.Contains("menu NameEntry: Confirm", Play.Show());
        Assert.Equal("Finish!", Play.Text("Finish"));
        // The \b typed after x erases it, so the name reads Ann!.
        Play.Run("type Ann", "type x\\b!", "20");
        Assert.Equal("Ann!", Play.Text("NameInput"));
        GameObject caret = Play.Get<GameObject>(Play.Find<TextCaret>(), "_caret");
        bool shown = caret.activeSelf;
        Play.Run("25");
        Assert.NotEqual(shown, caret.activeSelf);

        Play.Run("1 Return", "60");
        // The new entry ranks first with its 150 trick points, and the table file keeps the name.
        Assert.StartsWith("1: Ann!  Score [150] Time [00:12:", Play.Text("YourRank"));
        Assert.Null(Play.Text("Finish"));
        Color title = Play.Find<TextRainbowfier>().GetComponent<UnityEngine.UI.Text>().color;
        Play.Run("5");
        Assert.NotEqual(title, Play.Find<TextRainbowfier>().GetComponent<UnityEngine.UI.Text>().color);
        string table = File.ReadAllText(Path.Combine(Play.DataPath, "Savedata", "highscore_Forest.derp"));
        Assert.Contains("name=\"Ann!\"", table);
        Play.Run("1 Return", "2");
        Assert.Equal("menu_main", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void GhostOfTheLastRunIsSavedAndPlayedBack()
    {
        Play.Race("Forest");
        Play.Run("100 W");
        // Quitting from the pause menu after 100 frames writes the ghost record.
        Play.Press("Escape", "DownArrow", "DownArrow", "Return");
        string record = Path.Combine(Play.DataPath, "Savedata", "record_Forest.derp");
        Assert.True(File.Exists(record));

        // Starting again with the same data path lets the next race find that record.
        Play.Start(Play.DataPath);
        Play.Run("1");
        Play.Press("Return");
        Play.Run("1 Return", "151");
        Assert.Contains("Ghost has started", Play.Log.ToString());
        Play.Run("50");
        GhostAnimators ghost = Play.Find<GhostAnimators>();
        // Fifty frames after the countdown the ghost is 30 to 60 along z and grounded; 100 frames
        // later it has stopped and been destroyed.
        Assert.InRange(ghost.transform.position.z, 30f, 60f);
        Assert.True(ghost.animator[0].GetBool("Grounded"));
        Play.Run("100");
        Assert.Contains("Ghost has stopped", Play.Log.ToString());
        Assert.Empty(Engine.FindAll<GhostAnimators>());
    }

    [Fact]
    public void TutorialPausesForItsWindowsAndLeadsThroughItsStages()
    {
        Play.Start();
        // The controller is given the name without the (Clone) suffix before the tutorial scene is
        // loaded directly.
        GameController.instance.name = "GameController";
        SceneManager.LoadScene("play_Tutorial");
        Play.Run("2");
        Assert.Equal("Boost to the other side!", Play.Text("TutorialText"));

        Play.Race("Tutorial");
        Assert.Contains("image Window1 picture: fill 1.00 alpha 1.00 Keyboard1", Play.Show());
        Assert.Equal("Boost to the other side!", Play.Text("TutorialText"));
        // The first window stops time until Space is pressed, and closing it restores a time scale
        // of 1.
        Assert.Equal(0f, Time.timeScale);
        Play.Run("1 Space", "1");
        Assert.Equal(1f, Time.timeScale);
        Assert.DoesNotContain("Window1", Play.Show());

        Play.Run("350 W", "100 W");
        Assert.Equal(300f, Play.Rider.transform.position.x);
        Play.Run("50 W");
        Assert.Contains("Keyboard2", Play.Show());
        int speed = Play.Rider.GetSpeed();
        Play.Run("100");
        Assert.Equal(speed, Play.Rider.GetSpeed());
        Play.Run("1 W", "60 W", "300 W LeftShift A");
        // Holding LeftShift with A shows a time against a 10.0 s goal.
        Assert.EndsWith("s / 10.0s", Play.Text("TutorialText"));
        Play.Rider.transform.position = GameObject.Find("DriftTracker").transform.position;
        Play.Run("2");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ActionSelectionOldInvokesTheChosenMethod()
    {
        Play.Start();
        Play.Run("1");
        Play.Press("DownArrow", "DownArrow", "DownArrow");
        // Three DownArrows reach Quit; the quit request is made only on Return.
        Assert.False(Engine.QuitRequested);
        Play.Run("1 Return");
        Assert.True(Engine.QuitRequested);
        ActionSelectionOld action = Play.Find<ActionSelectionOld>();
        Assert.Equal("QuitGame", action.GetTargetMethodNames()[action.methodSelection]);
    }

    [Fact]
    public void CompareObjectArraysComparesLengthsAndTypes()
    {
        // Arrays match when their lengths match and each pair of elements has the same type,
        // whatever the values; swapped types or a different length give false.
        Assert.True(RenleBex.DataHelper.CompareObjectArrays(new object[] { 1, "a" }, new object[] { 2, "b" }));
        Assert.False(RenleBex.DataHelper.CompareObjectArrays(new object[] { 1, "a" }, new object[] { "a", 1 }));
        Assert.False(RenleBex.DataHelper.CompareObjectArrays(new object[] { 1 }, new object[] { 1, 1 }));
    }
}
