// Stand-in for TextMesh Pro's TextMeshProUGUI: UI text; draws nothing.
namespace TMPro
{
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
