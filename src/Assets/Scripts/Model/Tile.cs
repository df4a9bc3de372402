namespace IxdaRel
{
    public enum TileType : byte { Free = 0, Trap = 1 };

    public static class TileIndex
    {
        public const byte Trap = 2;             // Index of the trap in "tileDefinitions" array
    }

    /// <summary>
    /// Tiles are structs, so fields must be written through the array element. Changing a local
    /// copy leaves the map unchanged.
    /// </summary>
    public struct Tile
    {
        public bool isRevealed;
        public byte index;                      // Index to "tileDefinitions" array

        /// <summary>
        /// Set only for non-trap tiles. Traps keep 0.
        /// </summary>
        public byte numberOfTraps;
        public bool isExit;
        public bool isMarked;
        public byte markIndex;
        /// <summary>
        /// Indexes TileColors.colors. Generate only produces 0 or 1.
        /// </summary>
        public byte colorIndex;

        public bool wasLeft;
    }
}
