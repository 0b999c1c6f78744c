// Stand-in for UnityEngine.UI.Graphic and Image (Unity UI): what a UI element shows.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }
}
