// Stand-in for TextMeshPro (TMPro.TextMeshPro): a text component that holds its text, size and colour; nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : MonoBehaviour
    {
        public string text = "";
        public float fontSize = 36f;
        public Color color = Color.white;
    }
}
