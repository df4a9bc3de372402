/*
 * Each frame paints the camera background with the darkest color of the palette that the graphics
 * color mode selects, so a color mode change shows at once.
 */
using UnityEngine;

namespace IxdaRel
{
    public class BackgroundColorController : MonoBehaviour
    {
        public Camera camera;

        [SerializeField]
        TileSprites sprites;

        [SerializeField]
        GraphicsSettings graphicsSettings;

        void Update()
        {
            camera.backgroundColor = sprites.colors[graphicsSettings.colorMode].colors[(int)TileColorIndex.Darkest];
        }
    }
}
