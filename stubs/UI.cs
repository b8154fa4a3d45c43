// Stand-in of Unity's UI, event-system and UnityEvent types: state holders with no drawing and no
// pointer. Not Unity itself.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public float planeDistance = 100f;
        public Camera worldCamera;
    }

    /// <summary>
    /// This stub derives from Component, so it has no enabled flag, while Unity's CanvasGroup is a
    /// Behaviour.
    /// </summary>
    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public struct UICharInfo
    {
        public Vector2 cursorPos;
        public float charWidth;
    }

    /// <summary>Lays a Text out on one line: one entry a character, then an end entry.</summary>
    public class TextGenerator
    {
        readonly UI.Text owner;
        internal TextGenerator(UI.Text owner) { this.owner = owner; }

        public UICharInfo[] GetCharactersArray()
        {
            string text = owner.text ?? "";
            // Each character is half the font size wide and all sit on one line; Unity's generator
            // measures the font's glyphs and wraps text within the rect.
            float width = owner.fontSize * 0.5f;
            UICharInfo[] chars = new UICharInfo[text.Length + 1];
            for (int i = 0; i <= text.Length; i++)
                chars[i] = new UICharInfo { cursorPos = new Vector2(i * width, 0f), charWidth = i < text.Length ? width : 0f };
            return chars;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        /// <summary>
        /// This plain field can hold null, which GetCharactersArray turns into an empty string;
        /// Unity's Text setter stores null as an empty string.
        /// </summary>
        public string text = "";
        public int fontSize = 14;
        /// <summary>
        /// Each read builds a new generator, whereas Unity keeps one cached generator per Text.
        /// </summary>
        public TextGenerator cachedTextGenerator { get { return new TextGenerator(this); } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        /// <summary>
        /// Nothing clamps this field, while Unity's fillAmount setter clamps it to 0..1.
        /// </summary>
        public float fillAmount = 1f;
    }

    public class Button : Behaviour
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    /// <summary>There is no pointer here, so nothing is ever hit.</summary>
    public class GraphicRaycaster : Behaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }

    public class PointerEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        [SerializeField] List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveListener(UnityAction call) { calls.Remove(call); }
        /// <summary>
        /// Only listeners added in code run here; Unity's UnityEvent also calls the persistent
        /// listeners set in the Inspector.
        /// </summary>
        public void Invoke() { foreach (UnityAction call in calls.ToArray()) call(); }
    }
}
