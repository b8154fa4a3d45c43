/*
 * One entry of a Menu. It passes activation and left or right input on to inspector events, and
 * drives its Animator with Normal and Highlighted triggers, firing the select event only when it
 * becomes highlighted. References are fetched lazily, so calls that arrive before Start still find
 * the Animator and Menu.
 */
using UnityEngine;
using UnityEngine.Events;

public class MenuSelectable : MonoBehaviour
{
    [SerializeField]
    private UnityEvent _action;
    [SerializeField]
    private UnityEvent _onSelect;
    [SerializeField]
    private UnityEvent _onRightSelect;
    [SerializeField]
    private UnityEvent _onLeftSelect;

    Animator _animator;
    Menu _menu;
    string animatorState = STATE_NORMAL;
    bool _refsChecked;
    /// <summary>
    /// Stays -1 until the parent Menu numbers its items in child order.
    /// </summary>
    int _itemID = -1;

    const string STATE_NORMAL = "Normal";
    const string STATE_HIGHLIGHTED = "Highlighted";

    public int itemID
    {
        get
        {
            return _itemID;
        }
        set
        {
            _itemID = value;
        }
    }

    public Menu menu
    {
        get
        {
            return _menu;
        }
    }

    void Start()
    {
        GetRefs();
    }

    void GetRefs()
    {
        _animator = GetComponent<Animator>();
        _menu = GetComponentInParent<Menu>();
        _refsChecked = true;
    }

    public void ActivateMenuItem()
    {
        if (!_refsChecked)
            GetRefs();

        _action.Invoke();
    }

    public void SetAnimationTrigger(string triggerName)
    {
        if (!_refsChecked)
            GetRefs();

        // A repeated trigger is ignored, so setting every item to Normal does not retrigger items
        // that are already Normal, and _onSelect fires once per highlight.
        if (triggerName != animatorState)
        {
            animatorState = triggerName;
            _animator.SetTrigger(animatorState);
            if(triggerName == STATE_HIGHLIGHTED)
            {
                _onSelect.Invoke();
            }
        }
    }

    public void SelectionLeft()
    {
        _onLeftSelect.Invoke();
    }

    public void SelectionRight()
    {
        _onRightSelect.Invoke();
    }
}
