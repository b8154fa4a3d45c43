// The scenes, as Unity would load them: what the scripts reach for, set as the inspector would.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static class Scenes
    {
        public static void Register(Assets assets)
        {
            Engine.RegisterScene("menu_main", () => MainMenu(assets));
            Engine.RegisterScene("play_Forest", () => Forest(assets));
            Engine.RegisterScene("play_Tutorial", () => Tutorial(assets));
        }

        static void Common(Assets assets)
        {
            Object.Instantiate(assets.gameController);
            Object.Instantiate(assets.inputSystem);
        }

        static void MainMenu(Assets assets)
        {
            Common(assets);
            GameObject gameController = GameObject.Find("GameController(Clone)");

            GameObject canvas = Make("MenuCanvas");
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<GraphicRaycaster>();
            MenuControllerBase controller = canvas.AddComponent<MenuControllerBase>();
            Transform t = canvas.transform;

            Menu main = Menu("MainMenu", t);
            Menu rider = Menu("RiderMenu", t, main);
            Menu options = Menu("OptionsMenu", t, main);
            Menu maps = Menu("MapMenu", t, main);
            controller.currentMenu = main;

            GameObject previews = Make("Previews", null, 0f, 0f, 10f);
            SelectPreviewBoard board = Make("BoardPreview", previews.transform).AddComponent<SelectPreviewBoard>();
            StatDisplay stats = board.gameObject.AddComponent<StatDisplay>();
            stats.previewScript = board;
            stats.speedbar = Picture("SpeedBar", rider.transform, 0f);
            stats.speedLimits = new Vector2(0.5f, 1.5f);
            stats.turningbar = Picture("TurningBar", rider.transform, 0f);
            stats.turningLimits = new Vector2(0.5f, 1.5f);
            stats.trickbar = Picture("TrickBar", rider.transform, 0f);
            stats.trickLimits = new Vector2(0.5f, 1.5f);
            SelectPreviewSkin skin = Make("SkinPreview", previews.transform, 0f, 1f, 0f).AddComponent<SelectPreviewSkin>();
            SelectPreviewHat hat = Make("HatPreview", previews.transform).AddComponent<SelectPreviewHat>();
            hat.obj = skin;
            SelectPreviewFromList map = Make("MapPreview", previews.transform).AddComponent<SelectPreviewFromList>();
            map.models = new GameObject[assets.maps.Length];
            for (int i = 0; i < assets.maps.Length; i++) map.models[i] = Prefab("Preview_" + assets.maps[i]);

            ActionSelectionOld quit = Make("QuitAction").AddComponent<ActionSelectionOld>();
            quit.targetGo = gameController;
            quit.targetScript = "GameController";
            quit.targetMethod = "QuitGame";
            quit.methodSelection = System.Array.IndexOf(typeof(GameController).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly), typeof(GameController).GetMethod("QuitGame"));

            Item(main, "Play", () => controller.SwitchMenu(maps));
            Item(main, "Rider", () => controller.SwitchMenu(rider));
            Item(main, "Options", () => controller.SwitchMenu(options));
            Item(main, "Quit", quit.InvokeMethod);

            rider.onMenuOpen = Event(board.Initialize);
            rider.onMenuOpen.AddListener(skin.Initialize);
            rider.onMenuOpen.AddListener(hat.Initialize);
            Item(rider, "Board", null, () => board.SelectPreviewModel(false), () => board.SelectPreviewModel(true));
            Item(rider, "Skin", null, () => skin.SelectPreviewModel(false), () => skin.SelectPreviewModel(true));
            Item(rider, "Hat", null, () => hat.SelectPreviewModel(false), () => hat.SelectPreviewModel(true));

            MenuSelectable input = Item(options, "Input", null);
            InputSwitch inputSwitch = input.GetComponentInChildren<Text>().gameObject.AddComponent<InputSwitch>();
            Set(input, "_action", Event(inputSwitch.ToggleInput));

            for (int i = 0; i < assets.maps.Length; i++)
            {
                string scene = "play_" + assets.maps[i];
                int index = i;
                Item(maps, assets.maps[i], () => { GameController.instance.SaveMapSelection(scene); GameController.instance.SwitchGameScene(); },
                    null, null, () => map.SelectPreviewModel(index));
            }
        }

        /// <summary>What every race scene holds besides its track.</summary>
        static Transform Race(Assets assets, out GameObject start)
        {
            Common(assets);
            Transform level = Make("Level").transform;
            start = Make("Start", level, 0f, 2.5f, 0f);
            start.tag = "Start";
            Particles("Lines", null);
            Make("Controller").AddComponent<ButtonRedirector>();
            return level;
        }

        static ActivateCheckpoint Checkpoint(Transform level, int id, float x, float y, float z, bool last = false)
        {
            ActivateCheckpoint checkpoint = Trigger<ActivateCheckpoint>("Checkpoint" + id, level, new Vector3(x, y + 2.5f, z), new Vector3(40f, 12f, 4f));
            checkpoint.tag = "Checkpoint";
            checkpoint.checkpointID = id;
            checkpoint.lastCheckpoint = last;
            checkpoint.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "glass" };
            return checkpoint;
        }

        static void Forest(Assets assets)
        {
            Transform level = Race(assets, out _);

            // Upper track from the start to the drop at z 1000, the lower track 100 below it.
            Track(level, "Track start", 0f, -20f, 400f);
            Track(level, "Track magnetic", 0f, 400f, 500f, "MagneticTrack");
            Track(level, "Track middle", 0f, 500f, 550f);
            Track(level, "Track negative", 0f, 550f, 600f, "NegativeTrack");
            Track(level, "Track drop", 0f, 600f, 1000f);
            Track(level, "Track lower", -100f, 900f, 2500f);

            Checkpoint(level, 0, 0f, 0f, 0f);
            Trigger<KillTrigger>("KillZone", level, new Vector3(12f, 2f, 70f), new Vector3(8f, 6f, 60f));
            Trigger<BoostTrigger>("BoostPad", level, new Vector3(0f, 1f, 200f), new Vector3(40f, 4f, 6f));
            Checkpoint(level, 1, 0f, 0f, 300f);
            Checkpoint(level, 2, 0f, 0f, 700f);
            Trigger<JumpTrigger>("JumpRamp", level, new Vector3(0f, 1f, 960f), new Vector3(40f, 4f, 6f)).JumpSpeed = 60f;
            Checkpoint(level, 3, 0f, -100f, 1500f);

            ExplosionTrigger rock = Trigger<ExplosionTrigger>("CheckpointRock", level, new Vector3(0f, -95f, 1500f), new Vector3(40f, 10f, 4f));
            for (int i = 0; i < 4; i++)
                Make("Rock piece " + i, rock.transform, i * 8f - 12f, 0f, 0f).AddComponent<CheckpointWallhit>().parent = rock.gameObject;

            Trigger<WhiteFadeTrigger>("WhiteFadeTrigger", level, new Vector3(0f, -95f, 1700f), new Vector3(40f, 10f, 4f));
            Make("WhiteFadeTarget", level, 0f, -97.5f, 2000f).tag = "WhiteFadeTarget";
            Checkpoint(level, 4, 0f, -100f, 2000f, true);
            Trigger<DeathTrigger>("DeathVolume", level, new Vector3(0f, -40f, 1250f), new Vector3(60f, 220f, 2600f));

            TrackGhost ghost = Make("TrackGhost").AddComponent<TrackGhost>();
            ghost.ghostPrefab = assets.ghost;
            ghost.ghostRecordTicksrate = 10f;

            Make("Windmill", level, 60f, 20f, 300f).AddComponent<Rotator>().speed = new Vector3(0f, 0f, 90f);
            GameObject waterfall = Make("Waterfall", level, -60f, -50f, 1000f);
            waterfall.AddComponent<MeshRenderer>().sharedMaterial = new Material(null) { name = "Water" };
            waterfall.AddComponent<TextureScroller>().speed = 0.5f;
        }

        static void Tutorial(Assets assets)
        {
            Transform level = Race(assets, out GameObject start);

            Transform canvas = Make("TutorialCanvas").transform;
            canvas.gameObject.AddComponent<Canvas>();
            for (int i = 1; i <= 3; i++)
            {
                GameObject window = Popup("Window" + i, canvas);
                window.tag = "TutorialWindow" + i;
                Picture("Window" + i + " picture", window.transform);
            }
            GameObject text = Popup("TutorialText", canvas);
            text.tag = "TutorialText";
            text.AddComponent<Text>();

            TutorialController tutorial = Make("TutorialController").AddComponent<TutorialController>();
            tutorial.tag = "TutorialController";
            tutorial.TutorialKeyboardList = new List<Sprite>();
            tutorial.TutorialControllerList = new List<Sprite>();
            for (int i = 1; i <= 3; i++)
            {
                tutorial.TutorialKeyboardList.Add(new Sprite { name = "Keyboard" + i });
                tutorial.TutorialControllerList.Add(new Sprite { name = "Controller" + i });
            }

            // Stage 1: boost over a gap; stage 2: drift on an open square; stage 3: a trick off a
            // drop; then the finish.
            Transform stage2 = Make("Stage2", level, 300f, 2.5f, 0f).transform;
            Transform stage3 = Make("Stage3", level, 600f, 2.5f, 0f).transform;
            Transform finish = Make("Finish", level, 900f, 2.5f, 0f).transform;

            Track(level, "Boost run", 0f, -20f, 300f);
            Track(level, "Boost landing", -30f, 360f, 500f);
            Checkpoint(level, 0, 0f, 0f, 0f);
            Trigger<StartTutorial>("StartTutorial", level, new Vector3(0f, 2f, 0f), new Vector3(40f, 6f, 10f));
            TutorialTransform boosted = Trigger<TutorialTransform>("BoostDone", level, new Vector3(0f, -28f, 450f), new Vector3(40f, 6f, 6f));
            boosted.TransformTo = stage2;
            boosted.TransformBack = start.transform;

            Box("Drift square", level, new Vector3(300f, -5f, 40f), new Vector3(400f, 10f, 400f), TerrainLayer);
            Checkpoint(level, 1, 300f, 0f, 0f);
            DriftTracker drift = Trigger<DriftTracker>("DriftTracker", level, new Vector3(300f, 2f, 40f), new Vector3(40f, 6f, 6f));
            drift.MaxDriftTime = 10f;
            drift.ToTransform = stage3;
            Trigger<DriftFail>("DriftFail", level, new Vector3(300f, 2f, 235f), new Vector3(400f, 6f, 6f)).transformTo = stage2;

            Track(level, "Trick run", 0f, -20f, 300f, "Untagged", 600f);
            Track(level, "Trick landing", -200f, 250f, 1400f, "Untagged", 600f);
            Checkpoint(level, 2, 600f, 0f, 0f);
            Trigger<TrickTutorialStart>("TrickTutorialStart", level, new Vector3(600f, 2f, 20f), new Vector3(40f, 6f, 6f));
            TutorialTrickTransform trick = Trigger<TutorialTrickTransform>("TrickDone", level, new Vector3(600f, -198f, 900f), new Vector3(40f, 6f, 6f));
            trick.RequiredPoints = 500;
            trick.TransformTo = finish;
            trick.TransformBack = stage3;

            Track(level, "Finish run", 0f, -20f, 300f, "Untagged", 900f);
            Checkpoint(level, 3, 900f, 0f, 200f, true);
            Make("WhiteFadeTarget", level, 900f, 2.5f, 250f).tag = "WhiteFadeTarget";
            Trigger<DeathTrigger>("DeathVolume", level, new Vector3(480f, -100f, 620f), new Vector3(1040f, 320f, 1600f));
        }

        static GameObject Popup(string name, Transform canvas)
        {
            GameObject popup = Make(name, canvas);
            popup.AddComponent<CanvasGroup>().alpha = 0f;
            popup.AddComponent<Popup>().fadeTime = Engine.FrameTime;
            return popup;
        }
    }
}
