// Stand-in for the parts of the TextMesh Pro package that the scripts in src/ call. Not the package's code.
using UnityEngine;

namespace TMPro
{
    public abstract class TMP_InputValidator
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }

    public enum TextAlignmentOptions { Center }

    public class TextMeshPro : Component
    {
        public string text;
        public TextAlignmentOptions alignment;
        public float fontSize;
        public Color32 color;
    }
}
