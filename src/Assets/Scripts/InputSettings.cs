/*
 * Stores the eight rebindable keys and exposes them by index 0 to 7: up, down, left, right,
 * confirm, toggle, then the two flag keys. The settings file saves and loads them in this index
 * order.
 */
using UnityEngine;

namespace IxdaRel {
    public class InputSettings : MonoBehaviour
    {
        /// <summary>
        /// When true, player input reads fixed WASD, arrow and 1/2 keys instead of the stored
        /// bindings.
        /// </summary>
        public bool shouldUseDefaultMoveKeys;

        public KeyCode moveUpKey;
        public KeyCode moveDownKey;
        public KeyCode moveLeftKey;
        public KeyCode moveRightKey;

        public KeyCode menuConfirmKey;
        public KeyCode menuToggleKey;

        public KeyCode flagExclamationMarkKey;
        public KeyCode flagQuestionMarkKey;

        public KeyCode GetKeyCode(short KeyIndex) {
            switch (KeyIndex) {
                case 0: return moveUpKey;
                case 1: return moveDownKey;
                case 2: return moveLeftKey;
                case 3: return moveRightKey;
                case 4: return menuConfirmKey;
                case 5: return menuToggleKey;
                case 6: return flagExclamationMarkKey;
                case 7: return flagQuestionMarkKey;
                // Indices outside 0 to 7 return KeyCode.None, and SetKeyCode leaves every field
                // unchanged for them.
                default: return default;
            }
        }

        public void SetKeyCode(short KeyIndex, KeyCode KeyCode) {
            switch (KeyIndex) {
                case 0: moveUpKey = KeyCode; break;
                case 1: moveDownKey = KeyCode; break;
                case 2: moveLeftKey = KeyCode; break;
                case 3: moveRightKey = KeyCode; break;
                case 4: menuConfirmKey = KeyCode; break;
                case 5: menuToggleKey = KeyCode; break;
                case 6: flagExclamationMarkKey = KeyCode; break;
                case 7: flagQuestionMarkKey = KeyCode; break;
            }
        }
    }
}
