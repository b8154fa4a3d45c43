/*
 * Holds four pause-menu buttons, and in Start finds the MenuControllerPlay above it and the
 * ButtonRedirector on the scene object named Controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour {

    public Button resume;
    public Button restart;
    public Button options;
    public Button quit;

    private ButtonRedirector redirector;
    private MenuControllerPlay controller;
    private bool isOpenBool;
	// Use this for initialization
	protected void Start () {
        controller = GetComponentInParent<MenuControllerPlay>();
        redirector = GameObject.Find("Controller").GetComponent<ButtonRedirector>();
    }
}
