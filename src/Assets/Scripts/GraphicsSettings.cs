/*
 * Holds the palette index and scale mode flag that renderers read each frame.
 */
using UnityEngine;

namespace IxdaRel {
    public class GraphicsSettings : MonoBehaviour
    {
        public sbyte colorMode = 0;

        public string[] colorModeValueNames;
        
        public bool isScaleModeOn;
    }
}
