// Stand-in for TMPro.TextMeshProUGUI (TextMeshPro plug-in): a UI text.
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : Graphic
    {
        public string text { get; set; } = string.Empty;

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
    }
}
