// Stand-in for Unity's UI (UnityEngine.UI) and TextMesh Pro (TMPro): the components the HUD and
// the crafting panel hold, with their values; no layout engine and no drawing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
    }

    public class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
    }

    public static class LayoutRebuilder
    {
        /// <summary>The stand-in lays nothing out: positions stay as they were set.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
