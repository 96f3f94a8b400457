// Stand-in for the Unity engine's UI: graphics that keep their colour; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
    }

    public class RawImage : Graphic
    {
        public Rect uvRect;
    }
}
