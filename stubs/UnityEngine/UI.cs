// Stands in for the Unity engine, which is not rebuilt: UI components. Nothing is drawn; enabled is
// whether they are shown.
namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}
