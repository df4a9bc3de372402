/*
 * Same kind of preset for a 6 by 5 grid: 30 flags in five lines of six.
 */
namespace IxdaRel
{
    public class TileMap6x5Preset
    {
        public readonly bool[] areTraps = new bool[30] 
        {
            false, false, false, false, false, false,
            false, false, false, false, false, false,
            false, false, false, false, false, false,
            false, false, false, false, false, false,
            false, false, false, false, false, false,
        };
    }
}
