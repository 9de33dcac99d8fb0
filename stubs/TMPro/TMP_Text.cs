// Stand-in for TextMesh Pro (not the real package): TMP_Text, TextMeshProUGUI and TextMeshPro.
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : Graphic
    {
        public virtual string text { get; set; } = "";

        /// <summary>Sets the text from an array of characters.</summary>
        public void SetCharArray(char[] sourceText)
        {
            text = sourceText == null ? "" : new string(sourceText);
        }
    }

    /// <summary>Text drawn in a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text { }

    /// <summary>Text drawn in the world.</summary>
    public class TextMeshPro : TMP_Text { }
}
