using System;
using UnityEngine;

namespace IxdaRel
{
    [Serializable]
    public class TileColors
    {
        public Color[] colors;
    }
}
