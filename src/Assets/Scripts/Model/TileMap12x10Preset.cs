/*
 * Holds a fixed trap layout for a 12 by 10 grid as a flat array of 120 flags, written as ten lines
 * of twelve.
 */
namespace IxdaRel
{
    public class TileMap12x10Preset
    {
        /// <summary>
        /// Reading each line as a row, the flag for column c of row r sits at r * 12 + c; for
        /// example, column 3 of row 2 is entry 27. C# requires the initializer to hold exactly 120
        /// values.
        /// </summary>
        public readonly bool[] areTraps = new bool[120]
        {
            false, false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false, false,
            false, false, false, false, false, false, false, false, false, false, false, false,
        };
    }
}
