/*
 * Xunit tests of the game controller's highscore table and time format, the reflective method
 * chooser ActionSelectionOld, and how waits behave while paused. The Forest helper restarts play,
 * loading saved data when it is given a path.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The rules, branches and error paths that the features rest on.</summary>
public class RuleTests : System.IDisposable
{
    /// <summary>No script may have thrown along the way.</summary>
    public void Dispose()
    {
        // Each test must also finish without any script error logged.
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// A null dataPath starts play fresh, while passing Play.DataPath reloads what an earlier start
    /// saved.
    /// </summary>
    static void Forest(string dataPath = null)
    {
        Play.Start(dataPath);
        SceneManager.LoadScene("play_Forest");
    }

    [Fact]
    public void HighscoresKeepTimeOrderTiesAfterAndRoundTripTheirFile()
    {
        Forest();
        GameController gc = GameController.instance;
        Assert.Equal("", gc.GetHighscoreName(0));
        // Each return value is the rank given to the new entry. A (3 s) goes ahead of B to rank 0.
        // C ties B at 5 s and ranks after it at 2, and D (9 s) ranks 3.
        Assert.Equal(0, gc.SetHighscore("B", 10, 5f));
        Assert.Equal(0, gc.SetHighscore("A", 20, 3f));
        Assert.Equal(2, gc.SetHighscore("C", 30, 5f));
        Assert.Equal(3, gc.SetHighscore("D", 40, 9f));
        gc.SaveHighscore();

        Forest(Play.DataPath);
        gc = GameController.instance;
        Assert.Equal(new[] { "A", "B", "C", "D" }, Enumerable.Range(0, 4).Select(gc.GetHighscoreName));
        Assert.Equal(30, gc.GetHighscoreScore(2));
        Assert.Equal(9f, gc.GetHighscoreTime(3));
        Assert.Equal("B", gc.GetHighscoreName(-1));

        Play.Run("1");
        // Loading another scene switches to that track's own table, which is empty, and its file
        // has no pos0 entry.
        SceneManager.LoadScene("play_Tutorial");
        Assert.Equal("", gc.GetHighscoreName(0));
        Assert.DoesNotContain("pos0", File.ReadAllText(Path.Combine(Play.DataPath, "Savedata", "highscore_Tutorial.derp")));

        // The format is minutes:seconds:hundredths. For 3725.5 s, that gives 62 minutes, 5 seconds
        // and 0.5 s as 50 hundredths.
        Assert.Equal("62:05:50", GameController.FormatTime(3725.5f));
        Assert.Equal("01:01:25", GameController.FormatTime(61.25f));
    }

    [Fact]
    public void ActionSelectionOldListsComponentsAndMethodsAndTakesItsParameter()
    {
        Play.Start();
        Play.Run("1");
        ActionSelectionOld action = new GameObject("Chooser").AddComponent<ActionSelectionOld>();
        action.targetGo = Play.Find<SelectPreviewBoard>().gameObject;
        Assert.Equal(new[] { "SelectPreviewBoard", "StatDisplay" }, action.GetTargetComponentNames());
        action.targetGo = null;
        // With no target, the list holds one empty string.
        Assert.Equal(new[] { "" }, action.GetTargetComponentNames());

        action.targetGo = Play.Find<SelectPreviewBoard>().gameObject;
        action.targetScript = "SelectPreviewBoard";
        action.targetMethod = "SelectPreviewModel";
        string[] methods = action.GetTargetMethodNames();
        Assert.Contains("Save", methods);
        Assert.Contains("Initialize", methods);
        // Methods of the component itself are listed, but MonoBehaviour methods such as
        // StartCoroutine are not.
        Assert.DoesNotContain("StartCoroutine", methods);

        // methodSelection is an index into the method list returned above.
        action.methodSelection = System.Array.FindIndex(methods, m => m == "SelectPreviewModel");
        Assert.Equal(typeof(int), action.GetMethodParameterInfo().ParameterType);
        action.intField = 2;
        // The int field becomes the single parameter, and invoking it selects board 2.
        action.SetMethodParameters(ParameterType.Int);
        Assert.Equal(new object[] { 2 }, action.Parameters);
        action.InvokeMethod();
        Assert.Equal(2, GameController.instance.selectedBoard);
    }

    /// <summary>
    /// The wrapper replays each step of the wrapped wait and then sets the flag. A bool array is
    /// used because iterator methods cannot take ref parameters.
    /// </summary>
    static IEnumerator Then(IEnumerator wait, bool[] done)
    {
        while (wait.MoveNext()) yield return wait.Current;
        done[0] = true;
    }

    [Fact]
    public void PauseStopsScaledTimeButNotRealTime()
    {
        Forest();
        MonoBehaviour probe = GameController.instance;
        bool[] real = new bool[1], scaled = new bool[1];
        GameController.instance.TogglePause();
        probe.StartCoroutine(Then(TutorialController.CoroutineUtil.WaitForRealSeconds(2f), real));
        probe.StartCoroutine(Then(Seconds(0.1f), scaled));
        Play.Run("99");
        // The real-time wait of 2 s completes between run 99 and run 100 even though the time
        // scale is 0.
        Assert.False(real[0]);
        Play.Run("1");
        Assert.True(real[0]);
        // The scaled 0.1 s wait stays pending while paused and finishes within 6 runs after
        // unpausing.
        Assert.False(scaled[0]);
        Assert.Equal(0f, Time.timeScale);
        GameController.instance.TogglePause();
        Play.Run("6");
        Assert.True(scaled[0]);
    }

    static IEnumerator Seconds(float seconds)
    {
        yield return new WaitForSeconds(seconds);
    }
}
