/*
 * Palette for one color mode; TileColorIndex names entries 0 and 3.
 */
using System;
using UnityEngine;

namespace IxdaRel
{
    public enum TileColorIndex : byte { Darkest = 0, GameUI = 3 };

    [Serializable]
    public class TileColors
    {
        public Color[] colors;
    }
}
