// Stand-in for TextMesh Pro's TMP_InputField: holds the text; onEndEdit holds the listeners the host invokes.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_InputField : MonoBehaviour
    {
        public string text { get; set; } = "";
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        public class SubmitEvent : UnityEvent<string>
        {
        }
    }
}
