/*
 * Drives the in-game menu button: a click on it while no menu is open sets the shared Menus state
 * to Settings. Its images grow or shrink with an animation value that rises while no menu is open
 * and falls otherwise. Colors come from the current palette and are reapplied on each menu type
 * change, so a color mode chosen in a menu shows on the button. The canvas is hidden once the
 * button has fully shrunk and shown again when the menus close.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxdaRel {
    public class GameUIController : MonoBehaviour
    {
        [SerializeField]
        Canvas canvas;

        [SerializeField]
        Image menuButtonBackground;

        [SerializeField]
        Image menuButtonImage;

        [SerializeField]
        Image menuButtonShadow;

        [SerializeField]
        Menus menus;

        [SerializeField]
        GraphicsSettings graphicsSettings;

        [SerializeField]
        TileSprites tileSprites;

        MenuType lastMenuType;

        /// <summary>
        /// Button scale from 0 to 1, clamped after each step.
        /// </summary>
        float animationTime;
        void Start()
        {
            menuButtonBackground.color = tileSprites.colors[graphicsSettings.colorMode].colors[(int)TileColorIndex.GameUI];
            menuButtonImage.color = tileSprites.colors[graphicsSettings.colorMode].colors[(int)TileColorIndex.Darkest];
            menuButtonShadow.color = tileSprites.colors[graphicsSettings.colorMode].colors[(int)TileColorIndex.Darkest];

            canvas.enabled = true;
        }
        
        void Update()
        {
            // The click must land inside the button background's screen rectangle.
            if (menus.menuType == MenuType.None && Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint(menuButtonBackground.rectTransform, Input.mousePosition)) {
                menus.menuType = MenuType.Settings;
            }

            // A frame where the menu type changes only recolors and shows the canvas; the
            // animation resumes on the next frame.
            if (menus.menuType != lastMenuType) {
                menuButtonBackground.color = tileSprites.colors[graphicsSettings.colorMode].colors[(int)TileColorIndex.GameUI];
                menuButtonImage.color = tileSprites.colors[graphicsSettings.colorMode].colors[(int)TileColorIndex.Darkest];
                menuButtonShadow.color = tileSprites.colors[graphicsSettings.colorMode].colors[(int)TileColorIndex.Darkest];

                if (menus.menuType == MenuType.None) {
                    canvas.enabled = true;
                }
            } else {
                if (menus.menuType == MenuType.None) {
                    // Four units per second, so a full grow or shrink takes 0.25 seconds; the icon
                    // appears only once the button is above 0.95 of full size.
                    animationTime += Time.deltaTime * 4f;
                    if (animationTime > 0.95f && !menuButtonImage.enabled) {
                        menuButtonImage.enabled = true;
                    }
                } else {
                    animationTime -= Time.deltaTime * 4f;
                    // The canvas is hidden only after the shrink reaches zero, so the shrinking
                    // button stays visible on the way down.
                    if (animationTime <= 0f && canvas.enabled) {
                        canvas.enabled = false;
                    }
                    if (menuButtonImage.enabled) {
                        menuButtonImage.enabled = false;
                    }
                }
                animationTime = Mathf.Clamp(animationTime, 0f, 1f);
            }
            // The shadow is a square of side animationTime * 64, e.g. 32 at half size, while the
            // background scales by the same value.
            menuButtonShadow.rectTransform.sizeDelta = new Vector2(animationTime * 2f * 32f, animationTime * 2f * 32f);
            menuButtonBackground.rectTransform.localScale = new Vector3(animationTime, animationTime, 1f);

            // Stored every frame, so the recolor branch runs once per change.
            lastMenuType = menus.menuType;
        }
    }
}
