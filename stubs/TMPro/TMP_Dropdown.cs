// Stand-in for TextMesh Pro's TMP_Dropdown: the selected option index; onValueChanged fires when it changes.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Dropdown : MonoBehaviour
    {
        private int _value;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get { return _value; }
            set
            {
                if (value == _value) return;
                _value = value;
                onValueChanged.Invoke(_value);
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }
    }
}
