/*
 * Runs a tutorial pause screen. On start it finds the game controller to read the active input
 * set, looks up three tutorial windows and a text popup by tag, and puts the matching controller
 * or keyboard sprites on the windows. It then shows the first window with "Boost to the other
 * side!" and freezes time. A looping coroutine copies the stored text into the label and, while
 * time is frozen, waits two real seconds before polling for any held key. A key press restores
 * time and sends PopupEvent to each window that has been shown.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

using System.Collections.Generic;

public class TutorialController : MonoBehaviour {
    //Name: Tutorial Library
    //It is an api for setting the tutorial screens and logic.
    //It is also used to pause the game and give an overlay.
    //Script Type: Library
    //Variables/Structs/Arrays/Lists:
    //bool Paused; true = game is paused
    //GameObject Window1; 
    //GameObject Window2;
    //GameObject Window3;
    //GameObject text;
    //List<Sprite> TutorialControllerList;
    //List<Sprite> TutorialKeyboardList;

    private bool Paused;
    public GameObject Window1;
    public GameObject Window2;
    public GameObject Window3;
    public GameObject Text;
    public List<Sprite> TutorialControllerList;
    public List<Sprite> TutorialKeyboardList;
    public GameController GameCont;
    public int InputSet;
    private bool window1 = false;
    private bool window2 = false;
    private bool window3 = false;
    private bool textBool = false;
    private bool checkable=false;
    private bool trigger=true;
    private string ShownText;
    private Text timer;

    void Start() {
        // Find returns null when no "GameController(Clone)" object exists; GameCont then keeps
        // its inspector value.
        GameObject gameControllerObject = GameObject.Find("GameController(Clone)");
        if (gameControllerObject) {
            GameCont = gameControllerObject.GetComponent<GameController>();
        }
        // Runs after the lookup, so a found clone overrides the inspector value; InputSet 1 picks
        // controller sprites and 0 picks keyboard sprites in SetTutorialScreens.
        if (GameCont) {
            InputSet = GameCont.currentInputSet;
        }
        checkable = false;
        trigger = true;
        Window1 = GameObject.FindGameObjectWithTag("TutorialWindow1");
        Window2 = GameObject.FindGameObjectWithTag("TutorialWindow2");
        Window3 = GameObject.FindGameObjectWithTag("TutorialWindow3");
        Text = GameObject.FindGameObjectWithTag("TutorialText");
        // timer is the first Text in the tutorial text object or its children; TextUpdate writes
        // ShownText into it on each loop pass.
        timer = Text.GetComponentInChildren<Text>();
        // The loop is started before PauseGame, and it only reaches the key-check branch once
        // timeScale differs from 1.
        StartCoroutine(SpareUpdate());

        SetTutorialScreens();
        ShowWindow1();
        PauseGame();
        ShowText(true);
        SetText("Boost to the other side!");
        StartCoroutine(StartTimer());
    }

    public IEnumerator StartTimer() {
        yield return new WaitForSeconds(0.1f);

    }

    public IEnumerator SpareUpdate() {

        while (true) {
            yield return new WaitForSeconds(0f);
            TextUpdate();
            if (Time.timeScale != 1){
                // trigger lets only one delay coroutine start per pause; it turns true again only
                // when a key unpauses, so the next pause starts a fresh two-second delay.
                if (trigger == true) {
                    StartCoroutine(CheckAnyDelay());
                    trigger = false;
                }
                if (checkable == true) {
                    CheckAnykey();
                }
            }
        }
        
    }

    //for some reason we really need this because anykey is unreliable :(
    public IEnumerator CheckAnyDelay() {
        // Real time is used because scaled waits do not advance while timeScale is 0.
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(2));
        checkable = true;
        

    }

    public void SetTutorialScreens() {
        // Any other InputSet value leaves the windows' existing sprites. The list for the branch
        // taken needs at least three entries, and a null entry skips that window.
        if (InputSet == 1) {
            if (TutorialControllerList[0])
                Window1.GetComponentInChildren<Image>().sprite = TutorialControllerList[0];
            if (TutorialControllerList[1])
                Window2.GetComponentInChildren<Image>().sprite = TutorialControllerList[1];
            if (TutorialControllerList[2])
                Window3.GetComponentInChildren<Image>().sprite = TutorialControllerList[2];
        }
        if (InputSet == 0) {
            if (TutorialKeyboardList[0])
                Window1.GetComponentInChildren<Image>().sprite = TutorialKeyboardList[0];
            if (TutorialKeyboardList[1])
                Window2.GetComponentInChildren<Image>().sprite = TutorialKeyboardList[1];
            if (TutorialKeyboardList[2])
                Window3.GetComponentInChildren<Image>().sprite = TutorialKeyboardList[2];
        }
    }
    public static class CoroutineUtil {
        public static IEnumerator WaitForRealSeconds(float time) {
            float start = Time.realtimeSinceStartup;
            // Example: started at realtime 10.0 with time 2, it yields each frame until realtime
            // reaches 12.0, whatever timeScale is.
            while (Time.realtimeSinceStartup < start + time) {
                yield return null;
            }
        }
    }
    //stops the flow of time
    public void PauseGame() {
        Time.timeScale = 0;
        Paused = true;
    }

    //when a key is pressed, unpause time
    public void CheckAnykey() {
        // anyKey is true while any key or button is held, so a key held through the delay unpauses
        // as soon as checkable turns true.
        if (Input.anyKey) {
            Time.timeScale = 1;
            Paused = false;
            checkable = false;
            trigger = true;
            // These flags are set by ShowWindow1 to ShowWindow3 and are not cleared here, so every
            // window shown so far gets PopupEvent on each unpause.
            if(window1)
                Window1.GetComponent<Popup>().PopupEvent();
            if (window2)
                Window2.GetComponent<Popup>().PopupEvent();
            if (window3)
                Window3.GetComponent<Popup>().PopupEvent();

        }
    }
    public void ShowWindow1() {
        Window1.GetComponent<Popup>().ShowPopupUntilEvent(0);
        window1 = true;
    }
    public void ShowWindow2() {
        Window2.GetComponent<Popup>().ShowPopupUntilEvent(0);
        window2 = true;
    }
    public void ShowWindow3() {
        Window3.GetComponent<Popup>().ShowPopupUntilEvent(0);
        window3 = true;
    }
    public void ShowText(bool TShowFHide) {

        // true shows the text popup with the same argument the windows use; false sends PopupEvent
        // to it, as CheckAnykey does for the windows.
        if (TShowFHide) {
            Text.GetComponent<Popup>().ShowPopupUntilEvent(0);
            textBool = true;

        }
        if (!TShowFHide) {
            Text.GetComponent<Popup>().PopupEvent();
         
        }

    }
    public void SetText(string SetText) {
        
        // The value is only stored here; the label changes on the next SpareUpdate pass through
        // TextUpdate.
        ShownText = SetText;

    }

    public void TextUpdate() {

        timer.text = ShownText;
    }
}
