// Stand-in for TextMesh Pro's TMP_Dropdown.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        private int _value;

        public List<OptionData> options { get; } = new();
        public UnityEvent<int> onValueChanged { get; } = new();

        public int value
        {
            get => _value;
            set
            {
                // Unlike TextMesh Pro, the value is not clamped to the options range.
                if (_value == value) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void AddOptions(List<OptionData> optionList)
        {
            options.AddRange(optionList);
        }

        public class OptionData
        {
            public string text { get; set; }

            public OptionData(string text)
            {
                this.text = text;
            }
        }
    }
}
