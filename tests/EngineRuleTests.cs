using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Rules of the game's classes that run on the engine stand-in's frames, physics and input.</summary>
public class EngineRuleTests : System.IDisposable
{
    /// <summary>No script may have thrown along the way.</summary>
    public void Dispose()
    {
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Starts the game and then resets the engine, for tests that build every object themselves
    /// instead of loading a race.
    /// </summary>
    static void Empty()
    {
        Play.Start();
        Engine.Reset();
    }

    static BoxCollider Box(Vector3 position, Vector3 size, int layer = 0, bool trigger = false)
    {
        GameObject go = new GameObject("Box");
        go.layer = layer;
        go.transform.position = position;
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    [Fact]
    public void PopupFadesInWaitsAndFadesOutAndTheCaretBlinks()
    {
        Empty();
        GameObject go = new GameObject("Popup");
        CanvasGroup group = go.AddComponent<CanvasGroup>();
        group.alpha = 0f;
        Popup popup = go.AddComponent<Popup>();
        popup.fadeTime = 0.1f;
        Engine.Frame();
        // With a 0.1 s fadeTime the group is expected at 0.2 right after the call and fully shown
        // 5 frames later; it then holds through the next 24 frames, is partway out 3 frames later
        // and gone after 5 more.
        popup.ShowPopupForTime(0.5f);
        Assert.Equal(0.2f, group.alpha, 3);
        Play.Run("5");
        Assert.True(group.alpha >= 1f);
        float shown = group.alpha;
        Play.Run("24");
        Assert.Equal(shown, group.alpha);
        Play.Run("3");
        Assert.InRange(group.alpha, 0.1f, 0.9f);
        Play.Run("5");
        Assert.True(group.alpha <= 0f);

        GameObject text = new GameObject("Name");
        text.AddComponent<Text>();
        TextCaret caret = text.AddComponent<TextCaret>();
        GameObject mark = new GameObject("Caret");
        Play.Set(caret, "_caret", mark);
        Play.Set(caret, "_onDuration", 0.2f);
        Play.Set(caret, "_offDuration", 0.4f);
        Engine.Frame();
        caret.ActivateCaret();
        Assert.True(mark.activeSelf);
        // Ten frames use up the 0.2 s on time; the mark stays off for 19 more and is back on at
        // the 20th, 0.4 s later, which fits 0.02 s frames.
        Play.Run("10");
        Assert.False(mark.activeSelf);
        Play.Run("19");
        Assert.False(mark.activeSelf);
        Play.Run("1");
        Assert.True(mark.activeSelf);
        caret.DeactivateCaret();
        Assert.False(mark.activeSelf);
        Play.Run("50");
        Assert.False(mark.activeSelf);
    }

    [Fact]
    public void LightningEndsOnTheGroundBelowOrMaxRangeDown()
    {
        Empty();
        GameObject bolt = new GameObject("Bolt");
        BezierSpline spline = bolt.AddComponent<BezierSpline>();
        Play.Set(spline, "points", Enumerable.Range(0, 7).Select(i => new Vector3(0f, 0f, i)).ToArray());
        LightningCreator creator = bolt.AddComponent<LightningCreator>();
        // Only layer 8 counts for the ray; with nothing on that layer, the end lies maxRange
        // straight down, at y = -15.
        creator.raycastLayer = 1 << 8;
        creator.maxRange = 15f;
        Engine.Frame();
        Assert.Equal(new Vector3(0f, -15f, 0f), creator.GetLightningEndPosition());

        Box(new Vector3(0f, -5f, 0f), new Vector3(10f, 2f, 10f), 8);
        // The layer-9 box sits higher but the mask leaves it out, so the end is the top of the
        // layer-8 box: centre -5 plus half its height of 2 gives y = -4.
        Box(new Vector3(0f, -2f, 0f), new Vector3(10f, 2f, 10f), 9);
        Assert.Equal(new Vector3(0f, -4f, 0f), creator.GetLightningEndPosition());
    }

    [Fact]
    public void DriftFailPutsWhatEntersItAtItsTarget()
    {
        Empty();
        Transform target = new GameObject("Back").transform;
        target.position = new Vector3(5f, 2f, -20f);
        target.rotation = Quaternion.Euler(0f, 90f, 0f);
        // The 4-unit trigger spans -2 to 2 on each axis, so the rider is outside at z = 10 and
        // inside at z = 1.
        Box(Vector3.zero, new Vector3(4f, 4f, 4f), 0, true).gameObject.AddComponent<DriftFail>().transformTo = target;
        BoxCollider rider = Box(new Vector3(0f, 0f, 10f), Vector3.one);
        rider.gameObject.AddComponent<Rigidbody>();
        Engine.Frame();
        Assert.Equal(new Vector3(0f, 0f, 10f), rider.transform.position);
        rider.transform.position = new Vector3(0f, 0f, 1f);
        Engine.Frame();
        Assert.Equal(target.position, rider.transform.position);
        Assert.Equal(90f, rider.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void CheckpointRockBreaksTowardTheRiderAndGoes()
    {
        Play.Race("Forest");
        ExplosionTrigger rock = GameObject.Find("CheckpointRock").GetComponent<ExplosionTrigger>();
        CheckpointWallhit piece = rock.GetComponentInChildren<CheckpointWallhit>();
        // The rider starts 3 units in front of the rock at speed 100; one frame is enough to set
        // off the piece, and 151 frames after the start the rock is gone.
        Play.Rider.transform.position = rock.transform.position - new Vector3(0f, 0f, 3f);
        Play.Rider.SetSpeed(100f);
        Play.Run("1");
        Assert.True(piece.triggered);
        Assert.Same(Play.Rider.gameObject, rock.GetPlayer());
        Play.Run("1");
        Assert.True(rock.transform.position.z < 1500f);
        Play.Run("149");
        Assert.Null(GameObject.Find("CheckpointRock"));
    }
}
