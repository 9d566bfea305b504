// Stand-in for TextMesh Pro's TMP_InputValidator: the base of an asset that filters typed characters.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
