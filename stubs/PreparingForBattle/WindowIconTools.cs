// Stand-in for PreparingForBattle.Core's window icon tools (written for this project): the
// engine cannot show a window here, so each icon is logged with its size and kept.
using System.Collections.Generic;
using UnityEngine;

namespace PreparingForBattle.Core
{
    public enum WindowIconKind { Small, Big }

    public static class WindowIconTools
    {
        /// <summary>Stand-in only: the icons given, in order, with their kind ("Small", "Big" or "Overlay").</summary>
        public static readonly List<(string kind, Texture2D texture)> icons = new List<(string, Texture2D)>();

        static void Keep(string kind, Texture2D texture)
        {
            icons.Add((kind, texture));
            Debug.Log("Window icon " + kind + ": " + texture.width + "x" + texture.height);
        }

        public static void SetIcon(Texture2D texture, WindowIconKind kind) => Keep(kind.ToString(), texture);
        public static void SetOverlayIcon(Texture2D texture, string description) =>
            Keep(description == "" ? "Overlay" : "Overlay \"" + description + "\"", texture);
    }
}
