/*
 * Holds the point total that the scores controller loads, raises and saves.
 */
using UnityEngine;

namespace IxdaRel {
    public class PersistentScores : MonoBehaviour
    {
        public int originalModePoints;
    }
}
