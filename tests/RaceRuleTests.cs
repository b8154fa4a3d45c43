/*
 * Xunit tests that load a race scene, step it with Play.Run, and then check the rider, the
 * on-screen texts, the log and the save files. The strings passed to Play.Run, such as "60 W",
 * pair a count with held keys. Several tests move the rider by hand or call scene objects directly
 * to reach a state. The ghost test then reloads the scene on the same data path to read back what
 * the first run wrote.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rules of the race: the rider's handling, triggers, checkpoints, ghost and tutorial.</summary>
public class RaceRuleTests : System.IDisposable
{
    /// <summary>No script may have thrown along the way.</summary>
    public void Dispose()
    {
        // xUnit calls Dispose after each test, so any script error logged during a test fails it
        // even when every assertion passed.
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASavedChoiceOutOfRangeRidesTheDefaultSkinAndBoard()
    {
        Play.Start();
        // Index 9 is out of range for both skins and boards, so the scene must fall back to the
        // defaults named in the assertions below.
        GameController.instance.SaveSkinSelection(9);
        GameController.instance.SaveBoardSelection(9);
        UnityEngine.SceneManagement.SceneManager.LoadScene("play_Forest");
        Play.Run("1");
        Assert.Contains("Warning: Selected skin does not exist. Returning to default skin.", Play.Log.ToString());
        Transform skin = Play.Rider.mesh.transform.GetChild(0);
        Assert.Equal("Skin_Red(Clone)", skin.name);
        Assert.Equal("Board_Basic(Clone)", skin.GetComponentInChildren<BoardCreator>().transform.GetChild(0).name);
    }

    [Fact]
    public void TutorialTrickStageSendsOnWithEnoughPointsAndBackWithout()
    {
        Play.Race("Tutorial");
        Play.Run("1 Space", "151");
        Transform trick = GameObject.Find("TrickDone").transform;
        // 499 is one point below the 500 used in the second half, so the two halves bracket the
        // threshold.
        Play.Rider.SetPoints(499);
        Play.Rider.transform.position = trick.position;
        Play.Run("2");
        Assert.Equal("Try again!", Play.Text("TutorialText"));
        Play.Run("100");
        // The rider is expected back at this point within 0.5 units after the failed attempt.
        Assert.True(Vector3.Distance(new Vector3(600f, 2.5f, 0f), Play.Rider.transform.position) < 0.5f);

        Play.Rider.SetPoints(500);
        Play.Rider.transform.position = trick.position;
        Play.Run("2");
        Assert.Equal("Great!", Play.Text("TutorialText"));
        Play.Run("100 W", "100");
        // The tolerance is 5 units here because the rider is still moving while W is held.
        Assert.True(Vector3.Distance(new Vector3(900f, 2.5f, 0f), Play.Rider.transform.position) < 5f);
        Assert.Equal("Tutorial finished!", Play.Text("TutorialText"));
    }

    [Fact]
    public void LightningMoverRunsTheSplineInItsDurationAndTheMinimapStaysAbove()
    {
        Play.Race("Forest");
        LightningCreator bolt = Play.Find<LightningCreator>();
        BezierSpline spline = bolt.GetComponent<BezierSpline>();
        Transform mover = Play.Get<Transform>(bolt, "splineMover");
        bolt.Activate();
        Play.Run("1");
        Assert.True(bolt.Active);
        // After one frame the mover is at spline point 0.04. The 24 frames that follow make 25
        // frames in total, and 25 × 0.04 reaches 1, the spline's end, where the bolt goes
        // inactive.
        Assert.Equal(spline.GetPoint(0.04f), mover.position);
        Play.Run("24");
        Assert.False(bolt.Active);
        // Control point 6 in world space is asserted to equal GetPoint(1), so it is the spline's
        // last point.
        Assert.Equal(bolt.transform.TransformPoint(spline.GetControlPoint(6)), mover.position);
        Assert.Equal(spline.GetPoint(1f), mover.position);

        Play.Run("30 W");
        Vector3 rider = Play.Rider.transform.position;
        // The minimap must sit exactly 1000 units above the rider after the rider has moved.
        Assert.Equal(rider + new Vector3(0f, 1000f, 0f), Play.Find<Minimap>().transform.position);
    }

    [Fact]
    public void DriftChargesThroughItsTiersAndReleasesAPush()
    {
        Play.Race("Forest");
        // Sixty frames of W build speed, and then A with LeftShift starts the drift.
        Play.Run("60 W", "2 W A LeftShift");
        Assert.True(Play.Rider.Drifting);
        ParticleSystem sparks = Play.Rider.sparksRight.GetComponent<ParticleSystem>();
        Assert.True(sparks.isPlaying);
        // Holding the drift longer steps the spark colour from Orange to Blue to White.
        Assert.Equal(Play.Rider.Orange, sparks.startColor);
        Play.Run("100 W LeftShift");
        Assert.Equal(Play.Rider.Blue, sparks.startColor);
        Play.Run("80 W LeftShift");
        Assert.Equal(Play.Rider.White, sparks.startColor);
        int drifting = Play.Rider.GetSpeed();
        // Releasing LeftShift ends the drift, which must stop the sparks, raise the speed by more
        // than 40 and play the "dash" clip.
        Play.Run("1 W", "3 W");
        Assert.False(Play.Rider.Drifting);
        Assert.False(sparks.isPlaying);
        Assert.True(Play.Rider.GetSpeed() > drifting + 40);
        Assert.Contains(Play.Rider.GetComponent<AudioSource>().played, c => c.name == "dash");
    }

    [Fact]
    public void LandingUpsideDownKillsAndClearsThePendingPoints()
    {
        Play.Race("Forest");
        // This key sequence jumps and turns the rider so that it is upside down, with pending
        // points above zero.
        Play.Run("100 W", "60 W", "40 W Space", "110 W", "25 W UpArrow");
        Assert.True(Play.Rider.GetTempPoints() > 0);
        Play.Run("60 W");
        Assert.Contains("killed by spinal damage", Play.Log.ToString());
        // Dying clears both the pending and the total points and disables the rider.
        Assert.Equal(0, Play.Rider.GetTempPoints());
        Assert.Equal(0, Play.Rider.GetPoints());
        Assert.False(Play.Rider.enabled);
    }

    [Fact]
    public void LeavingTheDeathVolumeKillsAndRespawnsAtTheLastCheckpointPassed()
    {
        Play.Race("Forest");
        Play.Run("250 W");
        Assert.Equal(2, Play.Actions.currentCheckpointID);
        // The rider is placed far below the track, outside the death volume.
        Play.Rider.transform.position = new Vector3(0f, -300f, 600f);
        Play.Run("22");
        Assert.True(Play.Rider.enabled);
        // The rider is still enabled after 22 frames but disabled after 24, so the kill comes with
        // a delay.
        Play.Run("2");
        Assert.False(Play.Rider.enabled);
        Play.Run("75");
        // After 75 more frames the rider is back at this point, the respawn for checkpoint 2.
        Assert.Equal(new Vector3(0f, 2.5f, 700f), Play.Rider.transform.position);
    }

    [Fact]
    public void ACheckpointPassedOutOfOrderDoesNotTakeProgressBack()
    {
        Play.Race("Forest");
        Transform checkpoint3 = GameObject.Find("Checkpoint3").transform;
        Play.Rider.transform.position = checkpoint3.position;
        Play.Run("2");
        Assert.Equal(3, Play.Actions.currentCheckpointID);
        Play.Rider.transform.position = GameObject.Find("Checkpoint1").transform.position;
        // Passing checkpoint 1 after checkpoint 3 must leave both the ID and the stored checkpoint
        // transform unchanged.
        Play.Run("2");
        Assert.Equal(3, Play.Actions.currentCheckpointID);
        Assert.Same(checkpoint3, Play.Actions.currentCheckpoint);
        // No name-entry menu appears, so the race has not finished.
        Assert.DoesNotContain("menu NameEntry", Play.Show());
    }

    [Fact]
    public void GhostRecordingRoundTripsItsFileAndOneTickPlaysNothing()
    {
        Play.Race("Forest");
        Play.Run("60 W", "30 W A LeftShift");
        string saved = Path.Combine(Play.DataPath, "Savedata", "record_Forest.derp");
        // The recording is written when the TrackGhost object is destroyed, and the file is read
        // one frame later.
        Object.Destroy(Play.Find<TrackGhost>().gameObject);
        Play.Run("1");
        string text = File.ReadAllText(saved);
        Assert.Contains("<tick0 timestamp=\"0\"", text);
        Assert.Contains("bool1=\"True\"", text);

        // Restarting on the same data path loads the saved recording. Splitting on "<tick" leaves
        // one more piece than there are ticks.
        Play.Start(Play.DataPath);
        UnityEngine.SceneManagement.SceneManager.LoadScene("play_Forest");
        Play.Run("1");
        GhostData playback = Play.Get<GhostData>(Play.Find<TrackGhost>(), "playbackRecording");
        Assert.Equal(text.Split("<tick").Length - 1, playback.recordedTimestamps);
        Assert.Contains(playback.ghostAnimationValues, bools => bools[1]);

        // With a single tick, playback is refused, and no GhostAnimators are created.
        File.WriteAllText(saved, "<ghostdata duration=\"0\" timestamp_count=\"1\"><tick0 timestamp=\"0\" pos=\"1:2:3\" rot=\"0:0:0\" /></ghostdata>");
        Play.Start(Play.DataPath);
        UnityEngine.SceneManagement.SceneManager.LoadScene("play_Forest");
        Play.Run("1");
        Assert.Contains("Playback not possible", Play.Log.ToString());
        Assert.Empty(Engine.FindAll<GhostAnimators>());
    }
}
