/*
 * Holds the sound effects volume that is saved and loaded with the other settings.
 */
using UnityEngine;

namespace IxdaRel {
    public class AudioSettings : MonoBehaviour {
        public byte soundEffectsVolume = 5;
    }
}
