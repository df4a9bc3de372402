/*
 * Shows the player's floor as up to three digit sprites beside an exit-tile icon. Awake builds
 * three child renderers spaced 0.375 units apart. Each Update clears them and fills them from the
 * left with number sprites from the current palette, so the display follows both floor and color
 * mode changes.
 */
using UnityEngine;

namespace IxdaRel {
    public class FloorUIController : MonoBehaviour
    {
        public Player player;

        public GraphicsSettings graphicsSettings;

        public TileSprites sprites;

        public SpriteRenderer iconSpriteRenderer;

        /// <summary>
        /// Digit slots, left to right; created in Awake and refilled every Update.
        /// </summary>
        readonly SpriteRenderer[] spriteRenderers = new SpriteRenderer[3];

        void Awake()
        {
            for (int i = 0; i < spriteRenderers.Length; i++) {
                GameObject spriteRendererGameObject = new GameObject($"Floor Digit {i}");
                spriteRendererGameObject.transform.SetParent(transform);
                spriteRendererGameObject.transform.localPosition = new Vector3(0.375f * i, 0f, 0f);
                spriteRenderers[i] = spriteRendererGameObject.AddComponent<SpriteRenderer>();
            }
        }
        
        void Update()
        {
            SwappableTileSprites swappableTileSprites = sprites.swappableTileSprites[graphicsSettings.colorMode];
            // The icon is assigned only when the palette's sprite differs from the one shown.
            if (iconSpriteRenderer.sprite != swappableTileSprites.exitTile) {
                iconSpriteRenderer.sprite = swappableTileSprites.exitTile;
            }
            // Clearing first leaves no stale digits when the number gets shorter, e.g. going from
            // floor 12 back to 0 blanks the second slot.
            for (int i = 0; i < spriteRenderers.Length; i++) {
                spriteRenderers[i].sprite = null;
            }
            if (player.floor < 10) {
                spriteRenderers[0].sprite = swappableTileSprites.numbers[player.floor];
            } else if (player.floor < 100) {
                // Floor 47: 47 / 10f = 4.7 floors to 4, and 47 % 10 gives 7.
                spriteRenderers[0].sprite = swappableTileSprites.numbers[Mathf.FloorToInt(player.floor / 10f)];
                spriteRenderers[1].sprite = swappableTileSprites.numbers[player.floor % 10];
            } else if (player.floor < 1000) {
                spriteRenderers[0].sprite = swappableTileSprites.numbers[Mathf.FloorToInt(player.floor / 100f)];
                // Floor 305: 305 / 100f gives 3, 305 / 10f % 10f = 0.5 floors to 0, and 305 % 10
                // gives 5; floors of 1000 or more match no branch and leave every slot blank.
                spriteRenderers[1].sprite = swappableTileSprites.numbers[Mathf.FloorToInt(player.floor / 10f % 10f)];
                spriteRenderers[2].sprite = swappableTileSprites.numbers[player.floor % 10];
            }
        }
    }
}
