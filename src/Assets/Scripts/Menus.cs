/*
 * Holds which menu is open; gameplay input runs only while it is None.
 */
using UnityEngine;

namespace IxdaRel {
    public class Menus : MonoBehaviour
    {
        public MenuType menuType;
    }
}
