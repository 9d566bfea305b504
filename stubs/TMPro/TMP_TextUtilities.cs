// Stand-in for TextMesh Pro's TMP_TextUtilities: a plain rect test; link hit-testing finds no link.
using UnityEngine;

namespace TMPro
{
    public static class TMP_TextUtilities
    {
        /// <summary>Whether the screen position lies in the rect, in the rect's own space.</summary>
        public static bool IsIntersectingRectTransform(RectTransform rectTransform, Vector3 position, Camera camera)
        {
            return rectTransform.rect.Contains(rectTransform.InverseTransformPoint(position));
        }

        /// <summary>The index of the link under the position in textInfo.linkInfo; there is no layout, so -1.</summary>
        public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
        {
            return -1;
        }
    }
}
