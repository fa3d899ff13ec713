// Stand-in for Unity UI's Toggle.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        private bool _isOn;

        public UnityEvent<bool> onValueChanged { get; } = new();

        public bool isOn
        {
            get => _isOn;
            // Ignores toggle groups, which Unity UI's Toggle enforces.
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
