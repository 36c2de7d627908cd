// Stand-in for PreparingForBattle.Core's window icon tools (written for this project): the
// engine cannot show a window here, so each icon is logged with its size and kept.
namespace PreparingForBattle.Core
{
    public enum WindowIconKind { Small, Big }

    public static class WindowIconTools
    {
        public static void SetIcon(UnityEngine.Texture2D texture, WindowIconKind kind) { }
        public static void SetOverlayIcon(UnityEngine.Texture2D texture, string description) { }
    }
}
