// Stands in for TextMeshPro (namespace TMPro): the scripts import the namespace but use none of its members.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.MaskableGraphic { }
}
