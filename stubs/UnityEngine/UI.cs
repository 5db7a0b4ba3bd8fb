// Stand-in for Unity's UI Text, GUILayout and Gizmos: plain state, nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine
{
    public static class GUILayout
    {
        public static void BeginVertical(string style)
        {
        }

        public static void EndVertical()
        {
        }

        public static void Label(string text)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }
}
