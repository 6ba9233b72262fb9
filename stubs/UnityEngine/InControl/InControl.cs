// Stand-in for the InControl input plug-in's namespace. The game imports it (camera controllers)
// but calls nothing from it: its own global InputManager is the one used.
namespace InControl
{
    public enum InputControlType { None = 0 }
}
