/*
 * Scene component holding sprite and palette tables; colors, swappableTileSprites and each
 * definition's sprites are indexed by colorMode.
 */
using UnityEngine;

namespace IxdaRel
{
    public class TileSprites : MonoBehaviour
    {
        public Sprite[] playerSprites;

        public TileDefinition[] tileDefinitions;

        public Sprite hiddenTile;

        public SwappableTileSprites[] swappableTileSprites;

        public Sprite nonogramHintsBackground;

        public TileColors[] colors;
    }
}
