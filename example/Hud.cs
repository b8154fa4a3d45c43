// The HUD prefab of a race, wired as the inspector would.
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    static class Hud
    {
        public static GameObject Create()
        {
            GameObject root = Build.Prefab("HUD");
            root.AddComponent<Canvas>();
            root.AddComponent<GraphicRaycaster>();
            MenuControllerPlay hud = root.AddComponent<MenuControllerPlay>();
            Transform t = root.transform;

            hud.fade = Picture("Fade", t);
            hud.fade.color = new Color(0f, 0f, 0f, 0f);
            hud.boostMeterFill = Picture("BoostMeter", t);
            Make("Electric", t).AddComponent<Animator>().gameObject.AddComponent<ElectricAnimation>();
            hud.totalScoreText = Label("TotalScore", t, "0");
            hud.tempScoreText = Label("TempScore", t, "0");
            hud.minimapImage = Picture("Minimap", t);
            hud.speedMeterText = Label("Speed", t, "0 km/h");
            hud.timer = Label("Timer", t, "00:00:00");
            hud.fadeSpeed = 1f;
            hud.countdownObj = Label("Countdown", t, "").gameObject;
            hud.countdownObj.SetActive(false);
            hud.boostEffectMaterial = new Material(null) { name = "Speed warp" };
            hud.boostEffectMinMaxValues = new Vector2(100f, 250f);
            hud.whiteFade = Picture("WhiteFade", t);
            hud.whiteFade.color = new Color(1f, 1f, 1f, 0f);
            hud.whiteFadeOffset = 20f;
            Make("ScoreManager", t).AddComponent<Animator>();
            Label("Score", t, "").gameObject.AddComponent<UIPointControl>();

            hud.pauseMenu = Menu("PauseMenu", t);
            PauseMenu pause = hud.pauseMenu.gameObject.AddComponent<PauseMenu>();
            pause.resume = Item(hud.pauseMenu, "Resume", () => GameController.instance.TogglePause()).gameObject.AddComponent<Button>();
            pause.restart = Item(hud.pauseMenu, "Restart", () => GameController.instance.Restart()).gameObject.AddComponent<Button>();
            pause.quit = Item(hud.pauseMenu, "Quit", () => GameController.instance.ChangeLevel("menu_main")).gameObject.AddComponent<Button>();

            GameObject finish = Make("FinishPopup", t);
            finish.AddComponent<CanvasGroup>().alpha = 0f;
            finish.AddComponent<Popup>().fadeTime = 0.25f;
            Label("Finish", finish.transform, "Finish!");

            hud.highscoreEnter = Menu("NameEntry", t);
            hud.highscoreEnter.onMenuOpen = Event(() => GameObject.Find("FinishPopup").GetComponent<Popup>().ShowPopupForTime(1.5f));
            Item(hud.highscoreEnter, "Confirm", hud.ConfirmPressed);
            hud.nameInput = Label("NameInput", hud.highscoreEnter.transform, "");
            TextCaret caret = hud.nameInput.gameObject.AddComponent<TextCaret>();
            Set(caret, "_onDuration", 0.5f);
            Set(caret, "_offDuration", 0.5f);
            Set(caret, "_caretOffset", new Vector2(1f, 0f));
            Set(caret, "_caret", Make("Caret", hud.nameInput.transform));
            hud.textField = hud.highscoreEnter.gameObject.AddComponent<TextEditField>();
            Set(hud.textField, "_controller", hud);
            Set(hud.textField, "textField", hud.nameInput);
            Set(hud.textField, "textCaret", caret);

            hud.highscoreDisplay = Menu("Scoreboard", t);
            Item(hud.highscoreDisplay, "Continue", hud.ConfirmPressed);
            ScoreLoader loader = hud.highscoreDisplay.gameObject.AddComponent<ScoreLoader>();
            loader.topScore = new Text[5];
            for (int i = 0; i < loader.topScore.Length; i++) loader.topScore[i] = Label("Rank" + (i + 1), hud.highscoreDisplay.transform, "");
            loader.currentScore = Label("YourRank", hud.highscoreDisplay.transform, "");
            Label("Title", hud.highscoreDisplay.transform, "Highscores").gameObject.AddComponent<TextRainbowfier>();

            hud.endMenu = new[] { hud.highscoreEnter, hud.highscoreDisplay };
            return root;
        }
    }
}
