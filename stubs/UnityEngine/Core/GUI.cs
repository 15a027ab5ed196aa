// Stand-in for UnityEngine.GUI (the immediate-mode GUI): only its state flags; nothing is drawn.
namespace UnityEngine
{
    public static class GUI
    {
        public static bool changed { get; set; }
    }
}
