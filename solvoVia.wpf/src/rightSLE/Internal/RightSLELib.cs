/*
 * Small int value types for a window rectangle, a size and a point, each with a Copy that rebuilds
 * the value through its constructor.
 */
#pragma warning disable 1591
using System.Windows.Input;

namespace rightSLE.Internal {
    /// <summary>
    /// Passed by ref to GetWindowRect and SystemParametersInfo, which write into these four fields
    /// in declared order, so their order must not change.
    /// </summary>
    public struct winRect {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public winRect(int l, int t, int r, int b) { Left = l; Top = t; Right = r; Bottom = b; }
        public winRect Copy() { return new winRect(Left, Top, Right, Bottom); }
    }

    public struct winSize {
        public int x;
        public int y;

        public winSize(int cx, int cy) { x = cx; y = cy; }
        public winSize Copy() { return new winSize(x, y); }
    }

    public struct winPoint {
        public int x;
        public int y;

        public winPoint(int cx, int cy) { x = cx; y = cy; }
        public winPoint Copy() { return new winPoint(x, y); }
    }

    public static class SendKeys {
        public static void Send(Key key) {}
    }
}
