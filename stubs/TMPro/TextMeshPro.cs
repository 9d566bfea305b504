// Stand-in for TextMesh Pro's TextMeshPro: world-space text with a sorting order; draws nothing.
namespace TMPro
{
    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder { get; set; }
    }
}
