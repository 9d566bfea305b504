// Stand-in for TextMesh Pro's TMP_Text: a Graphic holding its text and font size; no layout, no drawing.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        private readonly TMP_TextInfo _textInfo = new TMP_TextInfo();

        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;

        /// <summary>Layout results; there is no layout, so it holds no links.</summary>
        public TMP_TextInfo textInfo { get { return _textInfo; } }

        public void SetText(string sourceText)
        {
            text = sourceText;
        }

        public void SetText(string sourceText, bool syncTextInputBox)
        {
            text = sourceText;
        }
    }
}
