/*
 * A tile kind: one sprite per color mode, and whether it is a trap.
 */
using System;
using UnityEngine;

namespace IxdaRel
{
    [Serializable]
    public class TileDefinition
    {
        public Sprite[] sprites;
        public TileType type;
    }
}
