/*
 * Shows the saved point total as up to nine digit sprites after a score icon, using number sprites
 * from the current palette. Awake builds nine child renderers spaced 0.375 units apart. Update
 * clears them each frame and writes the digits from the left.
 */
using UnityEngine;

namespace IxdaRel {
    public class ScoreUIController : MonoBehaviour
    {
        public PersistentScores persistentScores;

        public GraphicsSettings graphicsSettings;

        public TileSprites sprites;

        public SpriteRenderer iconSpriteRenderer;

        readonly SpriteRenderer[] spriteRenderers = new SpriteRenderer[9];

        /// <summary>
        /// powersOfTen[j] shifts the digit at position j, counted from the right, into the ones
        /// place.
        /// </summary>
        readonly int[] powersOfTen = new int[9] {
            1,
            10,
            100,
            1000,
            10000,
            100000,
            1000000,
            10000000,
            100000000
        };

        void Awake()
        {
            for (int i = 0; i < spriteRenderers.Length; i++) {
                GameObject spriteRendererGameObject = new GameObject($"Score Digit {i}");
                spriteRendererGameObject.transform.SetParent(transform);
                spriteRendererGameObject.transform.localPosition = new Vector3(0.375f * i, 0f, 0f);
                spriteRenderers[i] = spriteRendererGameObject.AddComponent<SpriteRenderer>();
            }
        }
        
        void Update()
        {
            SwappableTileSprites swappableTileSprites = sprites.swappableTileSprites[graphicsSettings.colorMode];
            if (iconSpriteRenderer.sprite != swappableTileSprites.scoreIcon) {
                iconSpriteRenderer.sprite = swappableTileSprites.scoreIcon;
            }

            // Clearing first leaves no stale digits from a longer number or a negative total.
            for (int i = 0; i < spriteRenderers.Length; i++) {
                spriteRenderers[i].sprite = null;
            }
            
            int points = persistentScores.originalModePoints;
            // Negative totals show no digits at all.
            if (points < 0) {
                return;
            } else if (points == 0) {
                // Zero gets its own case because Log10(0) is negative infinity.
                spriteRenderers[0].sprite = swappableTileSprites.numbers[0];
            } else {
                // Digit count: for 4567, Log10 gives 3.66, plus 1 is 4.66, floored to 4.
                int digits = Mathf.FloorToInt(Mathf.Log10(points) + 1);
                // The ones digit goes in the last used slot: 4567 % 10 = 7 in slot 3.
                spriteRenderers[digits - 1].sprite = swappableTileSprites.numbers[points % 10];
                for (int i = digits - 2; i >= 0; i--) {
                    // Slot i holds the digit at power digits - 1 - i: for 4567, slot 0 gets 4567 /
                    // 1000 % 10 = 4.
                    int j = digits - 1 - i;
                    spriteRenderers[i].sprite = swappableTileSprites.numbers[points / powersOfTen[j] % 10];
                }
            }
        }
    }
}
