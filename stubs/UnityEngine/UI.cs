// Stand-in for Unity's UI, TextMeshPro, event system and Animator (written for this project,
// not Unity's code). Value setters fire onValueChanged only when the value changes.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [System.NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Any name is kept as a parameter, and one never set reads false; Unity's Animator has
        /// only its controller's parameters and warns when another name is set or read.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    /// <summary>The enabled event system is current; it holds the selected object and sends the
    /// pointer's exit and enter from its Update, so after the handlers' Start, as Unity does.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        [System.NonSerialized] GameObject selected, hovered, pointed;
        public GameObject currentSelectedGameObject => selected;
        public void SetSelectedGameObject(GameObject selected) => this.selected = selected;

        /// <summary>The host moves the pointer onto target; its events go on this system's next Update.</summary>
        public void PointAt(GameObject target) => pointed = target;

        void Update()
        {
            if (pointed == hovered) return;
            if (hovered != null) foreach (var h in hovered.GetComponents<IPointerExitHandler>()) Execute(() => h.OnPointerExit(new PointerEventData()));
            hovered = pointed;
            foreach (var h in hovered.GetComponents<IPointerEnterHandler>()) Execute(() => h.OnPointerEnter(new PointerEventData()));
        }

        /// <summary>Calls a game's UI handler; an exception is logged and the game goes on, as Unity does.</summary>
        public static void Execute(System.Action handler)
        {
            try { handler(); }
            catch (System.Exception e) { Debug.LogException(e); }
        }

        /// <summary>
        /// The system enabled last becomes current, and disabling it leaves none even while another
        /// is enabled; Unity keeps a list of the enabled systems and makes the first of them
        /// current.
        /// </summary>
        void OnEnable() => current = this;

        void OnDisable()
        {
            if (current == this) current = null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Image : Graphic { }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (value == on) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}

namespace TMPro
{
    using UnityEngine;
    using UnityEngine.UI;

    public class TMP_Text : Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : Selectable
    {
        [System.Serializable] public class OptionData { public string text; }
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public List<OptionData> options = new List<OptionData>();
        int current;

        /// <summary>Clamped to the options; with none, it stays as it is.</summary>
        public int value
        {
            get => current;
            set
            {
                if (options.Count == 0) return;
                int v = Mathf.Clamp(value, 0, options.Count - 1);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<OptionData> data) => options.AddRange(data);
    }

    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        /// <summary>The text that shows the field's value.</summary>
        public TMP_Text textComponent;
        string current = "";

        public string text
        {
            get => current;
            set
            {
                value ??= "";
                if (value == current) return;
                current = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
