// The prefabs and their inspector values, as Unity's asset database would give them. Art is a
// blank placeholder.
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using static Example.Build;

namespace Example
{
    class Assets
    {
        public GameObject gameController, inputSystem, ghost;
        public readonly string[] maps = { "Forest", "Tutorial" };

        public Assets()
        {
            gameController = Prefab("GameController");
            GameController gc = gameController.AddComponent<GameController>();
            gc.boards = new[] { Board("Board_Basic", 1f, 1f, 1f), Board("Board_Speed", 1.3f, 0.8f, 0.9f), Board("Board_Trick", 0.9f, 1.1f, 1.5f) };
            gc.skins = new[] { Skin("Skin_Red"), Skin("Skin_Blue") };
            gc.hats = new[] { Prefab("Hat_Cap"), Prefab("Hat_Crown") };
            gc.playerControllerPrefab = PlayerControllerPrefab();

            inputSystem = Prefab("InputSystem");
            inputSystem.AddComponent<InputSystem>().inputs = Bindings.All();

            ghost = Prefab("Ghost");
            ghost.SetActive(false);
            ghost.AddComponent<GhostAnimators>().animator = new[] { ghost.AddComponent<Animator>(), Make("Ghost board", ghost.transform).AddComponent<Animator>() };
        }

        static GameObject Board(string name, float speed, float turning, float tricks)
        {
            GameObject board = Prefab(name);
            board.AddComponent<Animator>();
            BoardValues values = board.AddComponent<BoardValues>();
            values.speed = speed;
            values.turning = turning;
            values.tricks = tricks;
            BoardActions actions = board.AddComponent<BoardActions>();
            actions.trail = board.AddComponent<TrailRenderer>();
            actions.normalTrailMaterial = new Material(null) { name = "Trail normal" };
            actions.boostTrailMaterial = new Material(null) { name = "Trail boost" };
            return board;
        }

        static GameObject Skin(string name)
        {
            GameObject skin = Prefab(name);
            skin.AddComponent<Animator>();
            Make("Board anchor", skin.transform, 0f, -0.5f, 0f).AddComponent<BoardCreator>();
            Make("Hat anchor", skin.transform, 0f, 1.8f, 0f).AddComponent<HatCreator>();
            return skin;
        }

        GameObject PlayerControllerPrefab()
        {
            GameObject root = Prefab("PlayerController");
            PlayerController pc = root.AddComponent<PlayerController>();
            pc.playerPrefab = PlayerPrefab();
            pc.cameraPrefab = new GameObject[maps.Length];
            for (int i = 0; i < maps.Length; i++) pc.cameraPrefab[i] = CameraPrefab("Camera_" + maps[i]);
            pc.uiPrefab = Hud.Create();
            GameObject minimap = Prefab("MinimapCamera");
            minimap.AddComponent<Camera>();
            minimap.AddComponent<Minimap>().minimapTex = new[] { new RenderTexture { name = "Minimap" } };
            pc.minimapCameraPrefab = minimap;
            return root;
        }

        static GameObject CameraPrefab(string name)
        {
            GameObject cam = Prefab(name);
            cam.tag = "MainCamera";
            cam.AddComponent<Camera>();
            cam.AddComponent<CameraController>();
            cam.AddComponent<SunShafts>().enabled = false;
            cam.AddComponent<OneColorOverlay>().color = new Color(0.1f, 0.2f, 0.1f, 0.2f);
            return cam;
        }

        static GameObject PlayerPrefab()
        {
            GameObject root = Prefab("PlayerPrefab");
            GameObject player = Make("Player", root.transform);
            player.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 4f);
            player.AddComponent<Rigidbody>();
            player.AddComponent<AudioSource>();
            AudioController audio = player.AddComponent<AudioController>();
            audio.deathClip = new AudioClip { name = "death" };
            audio.dashClip = new AudioClip { name = "dash" };
            audio.trickSuccessClip = new AudioClip { name = "trick success" };
            audio.landingClip = new AudioClip { name = "landing" };

            GameObject meshX = Make("MeshX", player.transform);
            GameObject meshY = Make("MeshY", meshX.transform);
            GameObject mesh = Make("Mesh", meshY.transform);
            PlayerCreator creator = mesh.AddComponent<PlayerCreator>();

            ThirdPersonController tpc = player.AddComponent<ThirdPersonController>();
            tpc.meshX = meshX;
            tpc.meshY = meshY;
            tpc.mesh = mesh;
            tpc.playerCreator = creator;
            tpc.TrickWaveObj = Make("TrickWave", player.transform);
            tpc.TrickWaveObj.AddComponent<Animator>();
            tpc.BoostEffect = Make("BoostEffect", player.transform);
            Particles("Boost flame", tpc.BoostEffect.transform);
            Particles("Boost sparks", tpc.BoostEffect.transform);
            tpc.sparksLeft = Particles("Sparks left", player.transform).gameObject;
            tpc.sparksRight = Particles("Sparks right", player.transform).gameObject;
            tpc.White = Color.white;
            tpc.Orange = new Color(1f, 0.5f, 0f);
            tpc.Blue = new Color(0.2f, 0.4f, 1f);
            tpc.TerrainLayer = 1 << TerrainLayer;
            tpc.WallLayer = 1 << WallLayer;
            tpc.MaxSpeed = 200f;
            tpc.shiftSpeed = 250f;
            tpc.acceleration = 150f;
            tpc.deceleration = 0.01f;
            tpc.angleAcc = 5f;
            tpc.gravity = 50f;
            tpc.gravityRot = 5f;
            tpc.rSpeed = 10f;
            tpc.rotSpeed = 90f;
            tpc.meshRotSpeed = 360f;
            tpc.boostDepletion = 40f;
            tpc.DriftTurnScale = 1f;

            PlayerActions actions = player.AddComponent<PlayerActions>();
            actions.playerHolder = mesh;
            actions.meshGo = mesh;
            actions.deathGo = Make("Death effect", player.transform);
            actions.deathGo.SetActive(false);
            actions.deathPartSys = new[] { Particles("Death burst", actions.deathGo.transform), Particles("Death smoke", actions.deathGo.transform) };
            actions.checkpointExitSpeed = 60f;
            actions.handTrailMaterial = new Material(null) { name = "Hand trail" };
            actions.trailFadeSpeed = 2f;
            actions.trailOriginColor = new Color(1f, 1f, 1f, 0f);

            GameObject lightning = Make("Lightning", player.transform, 0f, 6f, 0f);
            LightningController lc = lightning.AddComponent<LightningController>();
            lc.playerMovement = tpc;
            lc.lightningPrefab = LightningPrefab();
            lc.splineMoverValues = new SplineMoverValues { sideOffset0 = 1f, sideOffset1 = 1f, sideOffset2 = 1f, angleOffset0 = 20f, angleOffset1 = 20f, duration = 0.5f };
            lc.maxActiveLightnings = 3;
            lc.spawnInterval = 0.2f;
            lc.spawnDurationAfterBoost = 0.5f;
            return root;
        }

        static GameObject LightningPrefab()
        {
            GameObject bolt = Prefab("Lightning bolt");
            BezierSpline spline = bolt.AddComponent<BezierSpline>();
            Set(spline, "points", new[] {
                new Vector3(2f, 0f, -3f), new Vector3(3f, 1f, -2f), new Vector3(3f, 1f, -1f), new Vector3(2f, 0f, 0f),
                new Vector3(1f, -1f, 1f), new Vector3(1f, -1f, 2f), new Vector3(2f, 0f, 3f) });
            LightningCreator creator = bolt.AddComponent<LightningCreator>();
            creator.raycastLayer = 1 << TerrainLayer;
            GameObject effect = Prefab("Lightning effect");
            effect.AddComponent<LineRenderer>();
            effect.AddComponent<LightningEffect>().offset = 0.3f;
            creator.lightningEffectPrefab = effect;
            return bolt;
        }
    }
}
