// Stand-in for Unity's UI (UnityEngine.UI) and event system (UnityEngine.EventSystems): plain
// records of what the scripts set.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The scene's input dispatcher; the scripts only switch it off and on around ads.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
    }
}
