/*
 * Holds the current floor and hit points, which start at three.
 */
using UnityEngine;

namespace IxdaRel {
    public class Player : MonoBehaviour
    {
        public int floor;

        public int hitPoints = 3;
    }
}
