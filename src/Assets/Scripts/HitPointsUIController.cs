/*
 * Each frame shows the hit points icon and a single digit sprite for the player's hit points, both
 * from the palette the color mode selects.
 */
using UnityEngine;

namespace IxdaRel {
    public class HitPointsUIController : MonoBehaviour
    {
        public Player player;

        public GraphicsSettings graphicsSettings;

        public TileSprites sprites;

        public SpriteRenderer iconSpriteRenderer;

        public SpriteRenderer spriteRenderer;

        void Update()
        {
            SwappableTileSprites swappableTileSprites = sprites.swappableTileSprites[graphicsSettings.colorMode];
            if (iconSpriteRenderer.sprite != swappableTileSprites.hitPointsIcon) {
                iconSpriteRenderer.sprite = swappableTileSprites.hitPointsIcon;
            }
            // Hit points index the number sprites directly, so 3 shows the sprite at index 3.
            spriteRenderer.sprite = swappableTileSprites.numbers[player.hitPoints];
        }
    }
}
