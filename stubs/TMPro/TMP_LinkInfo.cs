// Stand-in for TextMesh Pro's TMP_LinkInfo: the id and text of a <link> in a laid-out text.
namespace TMPro
{
    public struct TMP_LinkInfo
    {
        internal string linkId { get; set; }
        internal string linkText { get; set; }

        public string GetLinkID()
        {
            return linkId;
        }

        public string GetLinkText()
        {
            return linkText;
        }
    }
}
