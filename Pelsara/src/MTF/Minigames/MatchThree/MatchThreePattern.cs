using System.Collections.Generic;

namespace Pelsara.MTF.Minigames.MatchThree
{
    /// <summary>
    /// A match shape and the bonus gem it creates. Values runs from the weakest to the strongest
    /// shape; the manager tries them from the end, so a stronger shape wins over a weaker one.
    /// </summary>
    public class MatchThreePattern
    {
        public static readonly IList<MatchThreePattern> Values = new List<MatchThreePattern>
        {
            new MatchThreePattern(GemBonus.None, "XXX"),
            new MatchThreePattern(GemBonus.None, "X", "X", "X"),
            new MatchThreePattern(GemBonus.LineClearHorizontal, "XXXX"),
            new MatchThreePattern(GemBonus.LineClearVertical, "X", "X", "X", "X"),
            new MatchThreePattern(GemBonus.Bomb, "X..", "X..", "XXX"),
            new MatchThreePattern(GemBonus.Bomb, "..X", "..X", "XXX"),
            new MatchThreePattern(GemBonus.Bomb, "XXX", "X..", "X.."),
            new MatchThreePattern(GemBonus.Bomb, "XXX", "..X", "..X"),
            new MatchThreePattern(GemBonus.Bomb, "XXX", ".X.", ".X."),
            new MatchThreePattern(GemBonus.Bomb, ".X.", ".X.", "XXX"),
            new MatchThreePattern(GemBonus.Bomb, "X..", "XXX", "X.."),
            new MatchThreePattern(GemBonus.Bomb, "..X", "XXX", "..X"),
            new MatchThreePattern(GemBonus.ColorBomb, "XXXXX"),
            new MatchThreePattern(GemBonus.ColorBomb, "X", "X", "X", "X", "X"),
        };

        /// <summary>
        /// Columns by rows of the shape's bounding box.
        /// </summary>
        public readonly Point size;

        private readonly bool[,] cells;
        private readonly GemBonus bonus;

        public GemBonus Bonus { get { return bonus; } }

        /// <summary>
        /// Cell x, y of the shape, y counting up from the bottom row as on the grid.
        /// </summary>
        public bool this[int x, int y] { get { return cells[x, y]; } }

        /// <summary>
        /// Rows are given top first, 'X' marking a gem of the match.
        /// </summary>
        private MatchThreePattern(GemBonus bonus, params string[] rows)
        {
            this.bonus = bonus;
            size = new Point(rows[0].Length, rows.Length);
            cells = new bool[size.x, size.y];
            for (int y = 0; y < size.y; y++)
            {
                for (int x = 0; x < size.x; x++)
                {
                    cells[x, y] = rows[size.y - 1 - y][x] == 'X';
                }
            }
        }
    }
}
