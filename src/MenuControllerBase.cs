/*
 * Drives the current Menu from the shared InputSystem. A coroutine started in Start runs once per
 * frame, measures real elapsed time so menus keep responding when Time.timeScale is zero, and uses
 * that time for a repeat delay on directional movement. Submit activates the highlighted item and
 * back moves to the menu's fallback, while mouse hovering and clicking are resolved with a UI
 * raycast. Menus are swapped by setting their isOpen flag, which opens or closes them through
 * their animator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuControllerBase : MonoBehaviour
{
    public Menu currentMenu;
    public bool menuMasterControlsActive;
    public bool menuMovementControlsActive;

    protected float moveTimer;
    /// <summary>
    /// Seconds between repeated moves while a direction is held; at 0.15 that is about six to seven
    /// moves per second.
    /// </summary>
    protected float moveDelay = 0.15f;

    protected Vector3 _lastMousePos = Vector3.zero;
    protected Camera _canvasCamera;
    protected GraphicRaycaster _gRaycaster;
    /// <summary>
    /// Starts at 0, so the first measured _deltaTime covers all time since startup and the first
    /// held direction fires immediately.
    /// </summary>
    float _lastFrameTime;
    protected float _deltaTime;
    /// <summary>
    /// Reused for every raycast with only its position updated, which avoids a new allocation each
    /// time.
    /// </summary>
    protected PointerEventData ped = new PointerEventData(null);

    /// <summary>
    /// Write-only switch that sets the master and movement flags together.
    /// </summary>
    public bool menuControlsActive
    {
        set
        {
            menuMasterControlsActive = value;
            menuMovementControlsActive = value;
        }
    }

    protected virtual void Start()
    {
        GetRefs();
        OpenMenuAtStart();
        StartCoroutine(TimeScaleIndependentUpdateRoutine());
    }

    protected void OpenMenuAtStart()
    {
        if (currentMenu)
        {
            menuControlsActive = true;
            AddMenu(currentMenu);
        }
    }

    protected void GetRefs()
    {
        _canvasCamera = GetComponent<Canvas>().worldCamera;
        _gRaycaster = GetComponent<GraphicRaycaster>();
    }

    protected virtual void TimeScaleIndependentUpdate()
    {
        MenuControllerInput();
    }

    IEnumerator TimeScaleIndependentUpdateRoutine()
    {
        while (true)
        {
            // realtimeSinceStartup ignores Time.timeScale, so movement timing still advances while
            // the game is paused.
            _deltaTime = Time.realtimeSinceStartup - _lastFrameTime;
            _lastFrameTime = Time.realtimeSinceStartup;
            TimeScaleIndependentUpdate();
            yield return null;
        }
    }

    private void MenuMouseInput()
    {
        if (menuMasterControlsActive)
        {
            bool mouseDown = Input.GetMouseButtonDown(0);
            // Raycasts only when the mouse has moved or been clicked, otherwise a still cursor
            // would keep overriding keyboard or controller selection every frame.
            if (Input.mousePosition != _lastMousePos || mouseDown)
            {
                _lastMousePos = Input.mousePosition;

                if (!_canvasCamera)
                    GetRefs();

                ped.position = Input.mousePosition;
                List<RaycastResult> results = new List<RaycastResult>();
                _gRaycaster.Raycast(ped, results);

                if (results.Count > 0)
                {
                    // Only the first hit is considered, so a non-selectable graphic in front
                    // blocks the item behind it.
                    MenuSelectable selectable = results[0].gameObject.GetComponent<MenuSelectable>();
                    if (selectable)
                    {
                        // Selects on the item's own menu, which may not be currentMenu.
                        selectable.menu.SetSelection(selectable.itemID);
                        if (mouseDown)
                        {
                            selectable.menu.SelectItem();
                        }
                    }
                } 
            }
        }
    }

    private void MenuControllerInput()
    {
        if (menuMasterControlsActive && InputSystem.instance)
        {
            int inputY = InputSystem.instance.GetMenuVertical();
            int inputX = InputSystem.instance.GetMenuHorizontal();
            bool submit = InputSystem.instance.GetMenuSubmit();
            bool back = InputSystem.instance.GetMenuBack();

            if (menuMovementControlsActive)
            {
                // The timer counts down by real time; once it reaches zero the first held
                // direction fires and resets it. Holding down therefore moves at once, then about
                // every 0.15 s. Vertical and horizontal are checked separately, so both can fire
                // in the same frame.
                moveTimer -= _deltaTime;
                if (moveTimer <= 0)
                {
                    if (inputY == 1)
                    {
                        moveTimer = moveDelay;
                        currentMenu.SelectionUp();
                    }
                    else if (inputY == -1)
                    {
                        moveTimer = moveDelay;
                        currentMenu.SelectionDown();
                    }
                    if (inputX == 1)
                    {
                        moveTimer = moveDelay;
                        currentMenu.SelectionRight();
                    }
                    else if (inputX == -1)
                    {
                        moveTimer = moveDelay;
                        currentMenu.SelectionLeft();
                    }
                }
            }
            // Submit and back ignore the movement flag and the timer, and submit takes priority
            // when both arrive together.
            if (submit)
            {
                currentMenu.SelectItem();
            }
            else if (back)
            {
                FallbackMenu();
            }
        }
    }

    //Switch to a different menu
    public void SwitchMenu(Menu newMenu)
    {
        // The isOpen setter only acts on a change, so switching to the menu already open closes it
        // and reopens it, which resets its selection to the top item.
        if (currentMenu != null)
            currentMenu.isOpen = false;

        currentMenu = newMenu;
        currentMenu.isOpen = true;
    }

    //Switch to the fallback menu
    public void FallbackMenu() 
    {
        // Without a fallback menu, back does nothing.
        if (currentMenu != null && currentMenu.fallbackMenu != null)
        {
            currentMenu.isOpen = false;
            currentMenu = currentMenu.fallbackMenu;
            currentMenu.isOpen = true;
        }
    }

    //Add a different menu
    public void AddMenu(Menu newMenu) 
    {
        // The previous menu is not closed, so it stays open.
        currentMenu = newMenu;
        currentMenu.isOpen = true;
    }

    //Close a menu
    public void CloseMenu(Menu newMenu) 
    {
        if (currentMenu != null)
            currentMenu.isOpen = false;

        // The previous menu is closed but newMenu is only stored, not opened.
        currentMenu = newMenu;
    }
}
