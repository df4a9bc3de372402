/*
 * Sets the listed textures to trilinear filtering when scale mode is on and to point filtering
 * when it is off. It does this at start and again whenever the setting changes.
 */
using UnityEngine;

namespace IxdaRel
{
    public class TextureController : MonoBehaviour
    {
        [SerializeField] Texture[] textures;
        [SerializeField] GraphicsSettings graphicsSettings;
        bool wasScaleModeOn;
        void Start()
        {
            for (int i = 0; i < textures.Length; ++i)
                textures[i].filterMode = graphicsSettings.isScaleModeOn ? FilterMode.Trilinear : FilterMode.Point;
        }
        void Update()
        {
            // Compares with the value from the last frame so the textures are updated only on a
            // change.
            if (wasScaleModeOn != graphicsSettings.isScaleModeOn)
            {
                for (int i = 0; i < textures.Length; ++i)
                    textures[i].filterMode = graphicsSettings.isScaleModeOn ? FilterMode.Trilinear : FilterMode.Point;
            }
            wasScaleModeOn = graphicsSettings.isScaleModeOn;
        }
    }
}
