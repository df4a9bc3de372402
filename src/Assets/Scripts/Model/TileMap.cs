/*
 * Holds a fixed 12 by 10 grid of tiles, indexed by column then row.
 */
using UnityEngine;

namespace IxdaRel
{
    public class TileMap : MonoBehaviour
    {
        public const int ColumnCount = 12;
        public const int RowCount = 10;
        public readonly Tile[,] tiles = new Tile[TileMap.ColumnCount, TileMap.RowCount];
    }
}
