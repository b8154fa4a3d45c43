/*
 * Lets the player type into a UI Text while active. Each frame it appends the characters Unity
 * reports as typed and treats backspace as deleting the last character. Changing active turns the
 * TextCaret blink on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TextEditField : MonoBehaviour
{
    private bool _active;
    [SerializeField]
    private MenuControllerBase _controller;
    [SerializeField]
    private Text textField;
    [SerializeField]
    private TextCaret textCaret;

    public bool active
    {
        get
        {
            return _active;
        }
        set
        {
            // The caret is only touched on a real change, so setting the same value twice does
            // nothing.
            if (value != _active)
            {
                if (value)
                {
                    textCaret.ActivateCaret();
                }
                else
                {
                    textCaret.DeactivateCaret();
                }
            }
            _active = value;
        }
    }

	private void Update()
    {
        if (_active)
        {
            // Enter arrives here as '\n' or '\r' and is appended like any other character.
            string input = Input.inputString; //Returns all the chars that are valid
            char inputChar;
            for (int i = 0; i < input.Length; i++)
            {
                inputChar = input[i];
                if (inputChar == '\b') //'\b' for backspace
                {
                    // A backspace on empty text is ignored rather than cutting past the start.
                    if (textField.text.Length != 0)
                    {
                        textField.text = textField.text.Substring(0, textField.text.Length - 1);
                    }
                }
                else
                {
                    textField.text += inputChar;
                }
            }
        }
    }

    private void Caret()
    {

    }
}
