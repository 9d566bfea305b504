// Stand-in for the UI Slider: a value kept within minValue..maxValue; onValueChanged fires when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        private float _value;
        private float _minValue;
        private float _maxValue = 1f;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get { return _minValue; }
            set { _minValue = value; this.value = _value; }
        }

        public float maxValue
        {
            get { return _maxValue; }
            set { _maxValue = value; this.value = _value; }
        }

        public float value
        {
            get { return _value; }
            set
            {
                float clamped = System.Math.Clamp(value, _minValue, _maxValue);
                if (clamped == _value) return;
                _value = clamped;
                onValueChanged.Invoke(_value);
            }
        }

        public class SliderEvent : UnityEvent<float>
        {
        }
    }
}
