/*
 * Spawns NumberOfNPC objects at the origin, each drawing a yellow "@" at font size 96. It uses
 * TextMeshPro when SpawnType is 0 and otherwise the built-in TextMesh with TheFont.
 */
using UnityEngine; 


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType;
        public int NumberOfNPC = 12;

        public Font TheFont;

        private void Awake()
        {
        }


        void Start()
        {

            // Every copy gets the same position, so they all overlap at one point.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    TextMeshPro text = new GameObject().AddComponent<TextMeshPro>();
                    text.transform.position = new Vector3(0, 0, 0);
                    text.alignment = TextAlignmentOptions.Center;
                    text.fontSize = 96;
                    text.text = "@";
                    text.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    TextMesh text = new GameObject().AddComponent<TextMesh>();
                    text.transform.position = new Vector3(0, 0, 0);
                    // This branch needs TheFont assigned, because its material goes on the
                    // renderer so the glyphs draw from that font.
                    text.GetComponent<Renderer>().sharedMaterial = this.TheFont.material;
                    text.font = TheFont;
                    text.anchor = TextAnchor.MiddleCenter;
                    text.fontSize = 96;
                    text.color = new Color32(255, 255, 0, 255);
                    text.text = "@";
                }


            }
        }
    }
}
