// Stand-in for TextMesh Pro's TMP_TextInfo: layout results of a text; with no layout there are no links.
namespace TMPro
{
    public class TMP_TextInfo
    {
        public TMP_LinkInfo[] linkInfo = new TMP_LinkInfo[0];
    }
}
