/*
 * Shows a blinking caret object just after the last character of a UI Text. Activating starts a
 * coroutine that switches the caret on and off for the set durations, and while active, Update
 * moves it to the end of the generated text every frame. Deactivating stops the blink and hides
 * the caret.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextCaret : MonoBehaviour
{
    [SerializeField]
    private float _onDuration;
    [SerializeField]
    private float _offDuration;
    [SerializeField]
    private Vector2 _caretOffset;
    [SerializeField]
    private GameObject _caret;
    private Text _text;
    private Transform _textTransform;
    private bool _active;
    private Coroutine _coroutine;

    private void Start()
    {
        _textTransform = GetComponent<Transform>();
        _text = GetComponent<Text>();
        _caret.SetActive(false);
    }

    private void Update()
    {
        if (_active)
        {
            _caret.transform.localPosition = GetLastCharLocalPos();
        }
    }

    private Vector3 GetLastCharLocalPos()
    {
        // Uses the layout the Text last generated; with no characters the caret goes to the local
        // origin.
        UICharInfo[] charactersArray = _text.cachedTextGenerator.GetCharactersArray();
        int charCount = charactersArray.Length;
        Vector3 retVec = Vector3.zero;
        if (charCount > 0)
        {
            Vector2 lastCursorPos = charactersArray[charCount - 1].cursorPos;

            float charWidthSum = 0;
            foreach (var charInfo in charactersArray)
            {
                charWidthSum += charInfo.charWidth;
            }
            // x is the last character's cursor position plus _caretOffset.x average character
            // widths, and y is just _caretOffset.y. Example: cursor x 40, widths summing 60 over 6
            // characters and an offset of 1.5 give 40 + 15 = 55.
            retVec = new Vector3(lastCursorPos.x + _caretOffset.x * (charWidthSum / charCount), _caretOffset.y, 0);
        }
        
        return retVec;
    }

    public void ActivateCaret()
    {
        // The guard keeps a second blink coroutine from starting while one is running.
        if (!_active)
        {
            _active = true;
            _coroutine = StartCoroutine(CaretBlink(_onDuration, _offDuration));
        }
    }

    public void DeactivateCaret()
    {
        if (_active)
        {
            _active = false;
            // Stopping during the on phase would leave the caret shown, so it is hidden here.
            StopCoroutine(_coroutine);
            _caret.SetActive(false);
        }
    }

    private IEnumerator CaretBlink(float onDuration, float offDuration)
    {
        while (true)
        {
            _caret.SetActive(true);
            yield return new WaitForSeconds(onDuration);
            _caret.SetActive(false);
            yield return new WaitForSeconds(offDuration);
        }
    }
}
