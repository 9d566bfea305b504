// Stand-in for the UI Slider: a value kept within 0..1; onValueChanged fires when it changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        private float _value;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get { return _value; }
            set
            {
                float clamped = System.Math.Clamp(value, 0f, 1f);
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
