/*
 * Run lengths for one row or column hint, with twelve digit renderers; count says how many are
 * filled.
 */
using UnityEngine;

namespace IxdaRel
{
    public class NonogramHints
    {
        public readonly byte[] numberOfTraps = new byte[12];
        public byte count;
        public SpriteRenderer backgroundSpriteRenderer;
        public readonly SpriteRenderer[] spriteRenderers = new SpriteRenderer[12];
    }
}
