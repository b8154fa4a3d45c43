using UnityEngine;
using UnityEngine.Events;

public class Menu : MonoBehaviour
{
    public Menu fallbackMenu;
    public UnityEvent onMenuClose;
    public UnityEvent onMenuOpen;

    Animator _animator;
    CanvasGroup _canvasGroup;
    MenuSelectable[] _menuItems;
    int _currentSelection;
    MenuControllerBase _menuController;

    /// <summary>
    /// Opening state lives in the animator's IsOpen bool, so reads and writes fetch references
    /// lazily when Start has not run yet.
    /// </summary>
    public bool isOpen
    {
        get
        {
            if (!_animator)
                GetRefs();

            return _animator.GetBool("IsOpen");
        }
        set
        {
            if (!_animator)
                GetRefs();

            // Open and Close run only on a real change, so repeated sets fire no duplicate events
            // or resets.
            if (value && !_animator.GetBool("IsOpen"))
            {
                Open(value);
            }
            else if (!value && _animator.GetBool("IsOpen"))
            {
                Close(value);
            }
        }
    }

    public int currentSelection
    {
        get
        {
            return _currentSelection;
        }
    }

    void Open(bool value)
    {
        // Every open starts on the first item.
        Reset();
        _canvasGroup.blocksRaycasts = _canvasGroup.interactable = true;
        _animator.SetBool("IsOpen", value);
        // All items go back to Normal first so only one stays highlighted.
        foreach (MenuSelectable item in _menuItems)
        {
            item.SetAnimationTrigger("Normal");
        }
        // Throws if the menu has no MenuSelectable children.
        _menuItems[_currentSelection].SetAnimationTrigger("Highlighted");
        onMenuOpen.Invoke();
    }

    void Close(bool value)
    {
        _canvasGroup.blocksRaycasts = _canvasGroup.interactable = false;
        _animator.SetBool("IsOpen", value);
        onMenuClose.Invoke();
    }

    void Start()
    {
        InitializeMenu();
    }

    void InitializeMenu()
    {
        RectTransform rt;
        //Always start with a proper scale
        rt = GetComponent<RectTransform>();
        // Zero offsets stretch the rect exactly to its anchors.
        rt.offsetMin = rt.offsetMax = new Vector2(0, 0);

        GetRefs();
    }

    public void Reset()
    {
        _currentSelection = 0;
    }

    void GetRefs()
    {
        //Get current references
        _animator = GetComponent<Animator>();
        _canvasGroup = GetComponent<CanvasGroup>();
        _menuItems = GetComponentsInChildren<MenuSelectable>();
        _menuController = GetComponentInParent<MenuControllerBase>();

        //Number the menu items from top to bottom
        for (int i = 0; i < _menuItems.Length; i++)
        {
            // IDs follow hierarchy order, and mouse selection uses them as indices into
            // _menuItems.
            _menuItems[i].itemID = i;
        }
    }

    public void SelectionDown()
    {
        //If the new selection is lower than the number of menu items,
        //Set the new selection
        if (_currentSelection < _menuItems.Length - 1)
        {
            // The selection stops at the ends and does not wrap.
            SetSelection(_currentSelection + 1);
        }
    }

    public void SelectionUp()
    {
        //If the new selection is higher than -1 (top selection is 0),
        //Set the new selection
        if (_currentSelection > 0)
        {
            SetSelection(_currentSelection - 1);
        }
    }

    public void SelectionLeft()
    {
        _menuItems[_currentSelection].SelectionLeft();
    }

    public void SelectionRight()
    {
        _menuItems[_currentSelection].SelectionRight();
    }

    public void SelectItem()
    {
        _menuItems[_currentSelection].ActivateMenuItem();
    }

    //Set the current selection (from keyboard or controller input only)
    public void SetSelection(int selection)
    {
        //Deselect the current menu item
        _menuItems[_currentSelection].SetAnimationTrigger("Normal");

        //Select the requested menu item
        _currentSelection = selection;
        _menuItems[_currentSelection].SetAnimationTrigger("Highlighted");
    }

    //Set the current selection (from mouse input only)
    public void SetSelection(MenuSelectable selection)
    {
        //Deselect the current menu item
        _menuItems[_currentSelection].SetAnimationTrigger("Normal");

        //Select the requested menu item
        _currentSelection = selection.itemID;
        _menuItems[_currentSelection].SetAnimationTrigger("Highlighted");
    }
}
