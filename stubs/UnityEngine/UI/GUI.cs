// Stand-in for Unity's immediate-mode GUI (Event, EventType, GUI) used by OnGUI methods: compile-only, as
// nothing sends OnGUI headless.
namespace UnityEngine
{
    public enum EventType { MouseDown = 0, MouseUp = 1 }

    public sealed class Event
    {
        // The event OnGUI is handling; null outside OnGUI.
        public static Event current { get; }

        public EventType type { get; }
    }

    public class GUI
    {
        // Draws nothing headless; returns the text unchanged, as an untouched field does.
        public static string TextField(Rect position, string text)
        {
            return text;
        }
    }
}
