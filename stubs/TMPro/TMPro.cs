// Stand-in for the TextMeshPro package: text components keep their settings, and ForceMeshUpdate
// lays the text out as one quad per character, 10 units wide, in one sub-mesh.
using UnityEngine;

namespace TMPro
{
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }

    public enum TextAlignmentOptions { TopLeft, Center, CaplineLeft }

    public struct TMP_CharacterInfo
    {
        public bool isVisible;
        public int materialReferenceIndex;
        public int vertexIndex;
    }

    public struct TMP_MeshInfo
    {
        public Mesh mesh;
        public Vector3[] vertices;
    }

    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
    }

    public class TMP_Text : MonoBehaviour
    {
        private readonly Mesh mesh = new Mesh();

        public string text = "";
        public int maxVisibleCharacters = 99999;
        public Color color = new Color(1, 1, 1, 1);
        public FontStyles fontStyle;
        public float fontSize = 36;
        public TextAlignmentOptions alignment;
        public TMP_TextInfo textInfo { get; } = new TMP_TextInfo();

        /// <summary>A character is visible when it is not blank and within maxVisibleCharacters.</summary>
        public void ForceMeshUpdate()
        {
            int count = text.Length;
            var vertices = new Vector3[count * 4];
            textInfo.characterCount = count;
            textInfo.characterInfo = new TMP_CharacterInfo[count];
            for (int i = 0; i < count; i++)
            {
                textInfo.characterInfo[i] = new TMP_CharacterInfo
                {
                    isVisible = !char.IsWhiteSpace(text[i]) && i < maxVisibleCharacters,
                    vertexIndex = i * 4,
                };
                for (int j = 0; j < 4; j++)
                {
                    vertices[i * 4 + j] = new Vector3(i * 10 + (j / 2) * 10, (j % 2) * 10, 0);
                }
            }
            textInfo.meshInfo = new[] { new TMP_MeshInfo { mesh = mesh, vertices = vertices } };
        }

        /// <summary>Nothing is drawn here: the mesh keeps the vertices it was given.</summary>
        public void UpdateGeometry(Mesh updated, int index) { }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value;
    }

    public abstract class TMP_InputValidator : ScriptableObject
    {
        public abstract char Validate(ref string text, ref int pos, char ch);
    }
}
