// Stand-in for TextMeshPro (namespace TMPro): a text component that keeps its text.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public string text { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }
}
