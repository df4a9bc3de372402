/*
 * Sprites chosen per color mode: marks, exit, digits, and hit-point and score icons.
 */
using System;
using UnityEngine;

namespace IxdaRel
{
    [Serializable]
    public class SwappableTileSprites
    {
        public Sprite[] markedTiles;
        public Sprite exitTile;

        public Sprite[] numbers;

        public Sprite hitPointsIcon;
        public Sprite scoreIcon;
    }
}
