// Stand-in for the engine: UnityEngine.UI, UnityEvent, RectTransform, Canvas and CanvasGroup as data holders; nothing is drawn. A Button's onClick can be invoked.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _calls.Add(call);
        public void RemoveListener(UnityAction call) => _calls.Remove(call);
        public void RemoveAllListeners() => _calls.Clear();
        public void Invoke() { foreach (var c in _calls.ToArray()) c(); }
    }
}

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }

    public class Canvas : Behaviour { public Camera worldCamera { get; set; } }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Material _material;
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        /// <summary>
        /// When no material is set, this stub creates a new material with no shader for each
        /// graphic, whereas Unity returns the shared default UI material.
        /// </summary>
        public Material material { get => _material ??= new Material((Shader)null); set => _material = value; }
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public void SetNativeSize()
        {
            // This stub copies the sprite's pixel size as is, whereas Unity also divides by the
            // pixels per unit and sets the anchors together.
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : Graphic { public Texture texture { get; set; } }
    public class Text : Graphic { public string text { get; set; } = ""; }

    public class Selectable : MonoBehaviour { public bool interactable { get; set; } = true; }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float _value;
        /// <summary>
        /// Changing either bound here leaves the current value where it was, whereas Unity's slider
        /// clamps it again.
        /// </summary>
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public float value { get => _value; set => _value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class InputField : Selectable { public string text { get; set; } = ""; }
    public class ScrollRect : MonoBehaviour { }
}
