// Stand-in for Unity's UnityEngine.UI controls (the engine cannot be had here): a Button runs onClick when the
// start clicks it (active, enabled and interactable); setting an InputField's text or a Dropdown's value to a new
// value fires onValueChanged, as in Unity.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// This stub reads the Image on the same object and has no setter, unlike Unity, where
        /// image is the target graphic cast to Image and can be assigned.
        /// </summary>
        public Image image
        {
            get { return GetComponent<Image>(); }
        }

        public virtual bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>
        /// The button in the event data is never checked here, unlike Unity, which clicks only for
        /// the left pointer button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable())
            {
                return;
            }
            onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        private string _text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get { return _text; }
            set
            {
                value = value ?? string.Empty;
                if (_text == value)
                {
                    return;
                }
                _text = value;
                onValueChanged.Invoke(_text);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData()
            {
            }

            public string text { get; set; }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private int _value;

        public List<OptionData> options { get; set; } = new List<OptionData>();

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get { return _value; }
            set
            {
                if (options.Count == 0)
                {
                    return;
                }
                value = Mathf.Clamp(value, 0, options.Count - 1);
                if (_value == value)
                {
                    return;
                }
                _value = value;
                onValueChanged.Invoke(_value);
            }
        }
    }
}
