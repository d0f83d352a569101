// Stand-ins for TextMeshPro (TMPro.TextMeshProUGUI) and the post-processing stack
// (UnityEngine.Rendering.PostProcessing.PostProcessLayer): plain components, nothing drawn.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessLayer : Behaviour { }
}
