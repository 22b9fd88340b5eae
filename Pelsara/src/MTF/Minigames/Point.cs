using System;

namespace Pelsara.MTF.Minigames
{
    /// <summary>
    /// A pair of whole numbers: a grid size, a cell, or a range from x to y.
    /// </summary>
    [Serializable]
    public struct Point
    {
        public int x;
        public int y;

        public Point(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ")";
        }
    }
}
