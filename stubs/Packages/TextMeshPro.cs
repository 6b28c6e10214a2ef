// Stand-in for TextMesh Pro (TMPro): a text component that holds its text.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Text
    {
    }
}
