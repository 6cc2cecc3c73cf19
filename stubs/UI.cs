// Stand-in for Unity (the engine is not rebuilt): UnityEngine.UI and UnityEngine.Events, with only
// the members that src/ calls.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void Invoke() { foreach (var call in calls.ToArray()) call(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void Invoke(T0 arg0) { foreach (var call in calls.ToArray()) call(arg0); }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Slider : MonoBehaviour
    {
        /// <summary>
        /// Not clamped between 0 and maxValue, unlike Unity's Slider.
        /// </summary>
        public float value;
        public float maxValue = 1;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }

    public class Dropdown : MonoBehaviour
    {
        private int _value;
        public List<OptionData> options;
        /// <summary>
        /// Starts null in this stub, so changing value throws until something assigns the event,
        /// unlike Unity, which creates it.
        /// </summary>
        public UnityEvent<int> onValueChanged;

        /// <summary>Setting another value invokes onValueChanged.</summary>
        public int value
        {
            get => _value;
            set
            {
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }

        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) => this.text = text;
        }
    }

    public class Toggle : MonoBehaviour
    {
        private bool _isOn;
        /// <summary>
        /// Also starts null here, unlike Unity's Toggle.
        /// </summary>
        public UnityEvent<bool> onValueChanged;

        /// <summary>Setting another value invokes onValueChanged.</summary>
        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
