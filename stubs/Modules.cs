// Stand-ins for Unity's SceneManager and TextMeshPro, as in UnityEngine.cs.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(sceneBuildIndex);
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component { public string text; }
}
