/*
 * Sets the orthographic size every frame to height / 64: scale mode fixes height at 640, which
 * gives 10, otherwise height follows the screen.
 */
using UnityEngine;

namespace IxdaRel {
    public class CameraSize : MonoBehaviour
    {
        public Camera camera;

        public GraphicsSettings graphicsSettings;
        
        void Update()
        {
            float height = graphicsSettings.isScaleModeOn ? 40f * 16f : Screen.height;
            camera.orthographicSize = height / (2f * 16f * 2f);
        }
    }
}
