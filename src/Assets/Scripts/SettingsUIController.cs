/*
 * Runs the settings menu and its pop-up every frame. It reads confirm, toggle and move keys,
 * either the fixed defaults or the keys stored in inputSettings, and switches menus.menuType
 * between None, Settings and PopUp. Two 0 to 1 timers grow or shrink the panels, and the canvases
 * are turned on or off as those timers reach their ends, so a panel's contents appear only once it
 * is fully grown. OnGUI captures the rebinding keys one by one, while Update shows the prompt for
 * each and finishes the rebinding after the eighth key. Colours are applied again from the current
 * colour mode only when the mode or the selection changes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace IxdaRel
{
    public class SettingsUIController : MonoBehaviour
    {
        public Image backgroundSpriteRenderer;
        public Image backgroundShadowSpriteRenderer;
        public Image popUpBackgroundSpriteRenderer;
        public Image popUpShadowSpriteRenderer;
        public Canvas canvas;
        public Canvas uiCanvas;
        public Canvas popUpUICanvas;
        public Canvas popUpCanvas;
        [SerializeField] Text titleText;
        [SerializeField] Image itemBackgroundSpriteRenderer;
        [SerializeField] OptionsUIItem[] optionsUIItems;
        [SerializeField] Text popUpTitleText;
        [SerializeField] Text popUpPromptTitleText;
        public GraphicsSettings graphicsSettings;
        public TileSprites sprites;
        [SerializeField] Menus menus;
        [SerializeField] InputSettings inputSettings;
        MenuType previousMenuType;
        /// <summary>
        /// Open progress of the settings panel, from 0 (hidden) to 1 (fully grown);
        /// popUpAnimationTime does the same for the pop-up.
        /// </summary>
        float animationTime;
        float popUpAnimationTime;
        /// <summary>
        /// Index into optionsUIItems of the highlighted row; the up and down keys keep it within 0
        /// and the last index.
        /// </summary>
        public byte selected;
        /// <summary>
        /// Starts at -1, which differs from every mode the wrap logic allows, so the first Update
        /// applies all colours once.
        /// </summary>
        sbyte previousColorMode = -1;
        /// <summary>
        /// -1 means no rebinding is running; 0 to 7 is the slot of the next key to capture, and 8
        /// means all slots are done. The previous value lets Update change the prompt only when the
        /// index moves.
        /// </summary>
        short configurationKeyIndex = -1, previousConfigurationKeyIndex = -1;
        void Start()
        {
            // All four canvases start hidden; Update turns them on as the open animations
            // progress.
            canvas.enabled = uiCanvas.enabled = popUpUICanvas.enabled = popUpCanvas.enabled = false;
        }
        void OnGUI()
        {
            // Keys are captured in OnGUI because Event.current gives the KeyCode of the key
            // pressed; input is taken only while the index is between 0 and 7.
            if (configurationKeyIndex >= 0 && configurationKeyIndex < 8 && Input.anyKeyDown)
            {
                Event e = Event.current;
                if (e.isKey)
                {
                    KeyCode pressedKeyCode = e.keyCode;
                    bool isKeyInUse = false;
                    // Rejects a key already bound to an earlier slot in this pass. For example, at
                    // index 3 the key is compared with slots 0, 1 and 2. Later slots are not
                    // checked.
                    for (short i = 0; i < configurationKeyIndex; ++i)
                    {
                        if (pressedKeyCode == inputSettings.GetKeyCode(i))
                        {
                            isKeyInUse = true;
                            break;
                        }
                    }
                    // Moving the index forward is the change that Update watches in order to show
                    // the next prompt.
                    if (!isKeyInUse && pressedKeyCode != KeyCode.None)
                    {
                        inputSettings.SetKeyCode(configurationKeyIndex, pressedKeyCode);
                        ++configurationKeyIndex;
                    }
                }
            }
        }
        void Update()
        {
            // With default keys, E, F, Space or Return confirm; otherwise the configured confirm
            // key is used.
            bool inputIsAcceptedConfirmKey = inputSettings.shouldUseDefaultMoveKeys && (Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.F) || Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)) || !inputSettings.shouldUseDefaultMoveKeys && Input.GetKeyDown(inputSettings.menuConfirmKey);
            // With default keys Escape toggles the menu; otherwise the configured toggle key does.
            bool inputIsAcceptedToggleKey = inputSettings.shouldUseDefaultMoveKeys && Input.GetKeyDown(KeyCode.Escape) || !inputSettings.shouldUseDefaultMoveKeys && Input.GetKeyDown(inputSettings.menuToggleKey);
            // Closing by the toggle key, or by confirming the last item, works only once the
            // settings contents are visible, so key presses during the open animation are not
            // counted.
            if ((inputIsAcceptedToggleKey || inputIsAcceptedConfirmKey && selected == optionsUIItems.Length - 1) && menus.menuType == MenuType.Settings && canvas.enabled)
                menus.menuType = MenuType.None;
            else if (inputIsAcceptedToggleKey && menus.menuType == MenuType.None)
                menus.menuType = MenuType.Settings;
            else if (inputIsAcceptedConfirmKey && menus.menuType == MenuType.Settings && canvas.enabled)
            {
                // Item 2 opens the rebinding pop-up and clears both texts and both indices.
                // Capture starts at index 0 only after the pop-up has finished growing.
                if (selected == 2)
                {
                    menus.menuType = MenuType.PopUp;
                    popUpAnimationTime = 0f;
                    popUpTitleText.text = "";
                    popUpPromptTitleText.text = "";
                    configurationKeyIndex = previousConfigurationKeyIndex = -1;
                }
                else if (selected == 3)
                {
                    // Item 3 brings back the default keys and shows a notice pop-up. Confirm or
                    // toggle on that visible pop-up returns to Settings.
                    inputSettings.shouldUseDefaultMoveKeys = true;
                    menus.menuType = MenuType.PopUp;
                    popUpAnimationTime = 0f;
                    popUpTitleText.text = "";
                    popUpPromptTitleText.text = "Keyboard controls reset";
                }
            }
            else if ((inputIsAcceptedConfirmKey || inputIsAcceptedToggleKey) && menus.menuType == MenuType.PopUp && popUpCanvas.enabled && selected == 3)
                menus.menuType = MenuType.Settings;
            // Taken before any movement so the colour pass can tell that the highlight moved this
            // frame.
            byte previousSelected = selected;
            // On the frame the menu type changes, only canvases are switched and neither timer
            // advances; the timer steps resume on the next frame.
            if (menus.menuType != previousMenuType)
            {
                if (menus.menuType == MenuType.Settings)
                    uiCanvas.enabled = true;
                else if (menus.menuType == MenuType.None)
                    canvas.enabled = false;
                if (menus.menuType == MenuType.PopUp)
                    popUpUICanvas.enabled = true;
                // Any menu change hides the pop-up's contents; they come back only when
                // popUpAnimationTime reaches 1 while in PopUp.
                popUpCanvas.enabled = false;
            }
            else
            {
                if (menus.menuType == MenuType.Settings)
                {
                    // The timer gains 2 per second, so opening takes about half a second; the
                    // contents appear once it passes 0.95.
                    animationTime += Time.deltaTime * 2f;
                    if (animationTime > 0.95f && !canvas.enabled)
                        canvas.enabled = true;
                    if (inputSettings.shouldUseDefaultMoveKeys)
                    {
                        if ((Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) && selected > 0)
                            --selected;
                        else if ((Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) && selected < optionsUIItems.Length - 1)
                            ++selected;
                    }
                    else if (Input.GetKeyDown(inputSettings.moveUpKey) && selected > 0)
                        --selected;
                    else if (Input.GetKeyDown(inputSettings.moveDownKey) && selected < optionsUIItems.Length - 1)
                        ++selected;
                    // Right and left change the value of the highlighted row; rows 0 and 1 are the
                    // only ones with values that change.
                    if (inputSettings.shouldUseDefaultMoveKeys && (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) || !inputSettings.shouldUseDefaultMoveKeys && Input.GetKeyDown(inputSettings.moveRightKey))
                    {
                        if (selected == 0)
                        {
                            // Colour mode wraps around. With three names, right goes from 2 to 0
                            // and left goes from 0 to 2.
                            ++graphicsSettings.colorMode;
                            if (graphicsSettings.colorMode >= graphicsSettings.colorModeValueNames.Length)
                                graphicsSettings.colorMode = 0;
                        }
                        else if (selected == 1)
                        {
                            // Scale mode has two states, so left and right both flip it.
                            graphicsSettings.isScaleModeOn = !graphicsSettings.isScaleModeOn;
                            optionsUIItems[1].valueText.text = graphicsSettings.isScaleModeOn ? "On" : "Off";
                        }
                    }
                    else if (inputSettings.shouldUseDefaultMoveKeys && (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) || !inputSettings.shouldUseDefaultMoveKeys && Input.GetKeyDown(inputSettings.moveLeftKey))
                    {
                        if (selected == 0)
                        {
                            --graphicsSettings.colorMode;
                            if (graphicsSettings.colorMode < 0)
                                graphicsSettings.colorMode = (sbyte)(graphicsSettings.colorModeValueNames.Length - 1);
                        }
                        else if (selected == 1)
                        {
                            graphicsSettings.isScaleModeOn = !graphicsSettings.isScaleModeOn;
                            optionsUIItems[1].valueText.text = graphicsSettings.isScaleModeOn ? "On" : "Off";
                        }
                    }
                }
                else if (menus.menuType == MenuType.None)
                {
                    // When closing, the timer falls, and the background canvas is hidden once it
                    // reaches 0.
                    animationTime -= Time.deltaTime * 2f;
                    if (animationTime <= 0f && uiCanvas.enabled)
                        uiCanvas.enabled = false;
                }
                // Clamping keeps the scale factors below in the 0 to 1 range even when a frame's
                // step overshoots.
                animationTime = Mathf.Clamp(animationTime, 0f, 1f);
                if (menus.menuType == MenuType.PopUp)
                {
                    popUpAnimationTime += Time.deltaTime * 2f;
                    if (popUpAnimationTime >= 1f && !popUpCanvas.enabled)
                    {
                        // The contents appear when the pop-up is fully grown; for rebinding, this
                        // is also when key capture begins.
                        popUpCanvas.enabled = true;
                        if (selected == 2)
                            configurationKeyIndex = 0;
                    }
                }
                else
                {
                    // In any other menu type the pop-up shrinks, and its background canvas is
                    // hidden at 0.
                    popUpAnimationTime -= Time.deltaTime * 2f;
                    if (popUpAnimationTime <= 0f && popUpUICanvas.enabled)
                        popUpUICanvas.enabled = false;
                }
                popUpAnimationTime = Mathf.Clamp(popUpAnimationTime, 0f, 1f);
            }
            // Sizes come from the timers. At animationTime 0.5 the background is scaled 5 by 5,
            // and its shadow is 176 by 176 (0.5 × 11 × 32).
            backgroundSpriteRenderer.transform.localScale = new Vector3(animationTime * 10f, animationTime * 10f, 1f);
            // When fully open, the pop-up is scaled 8 by 6 and its shadow is 288 by 224.
            popUpBackgroundSpriteRenderer.transform.localScale = new Vector3(popUpAnimationTime * 8f, popUpAnimationTime * 6f, 1f);
            backgroundShadowSpriteRenderer.rectTransform.sizeDelta = new Vector2(animationTime * 11f * 32f, animationTime * 11f * 32f);
            popUpShadowSpriteRenderer.rectTransform.sizeDelta = new Vector2(popUpAnimationTime * 9f * 32f, popUpAnimationTime * 7f * 32f);
            if (graphicsSettings.colorMode != previousColorMode || previousSelected != selected)
            {
                // The palette is picked by colour mode. Colour 2 marks the highlighted row, the
                // main background and the pop-up texts; colour 0 is used for everything else.
                TileColors colors = sprites.colors[graphicsSettings.colorMode];
                backgroundSpriteRenderer.color = colors.colors[2];
                popUpBackgroundSpriteRenderer.color = colors.colors[0];
                backgroundShadowSpriteRenderer.color = colors.colors[0];
                popUpShadowSpriteRenderer.color = colors.colors[0];
                titleText.color = colors.colors[0];
                popUpTitleText.color = colors.colors[2];
                popUpPromptTitleText.color = colors.colors[2];
                // Every row is first reset to colour 0, then the selected row is painted with
                // colour 2, which clears the old highlight.
                for (int i = 0; i < optionsUIItems.Length; ++i)
                {
                    optionsUIItems[i].titleText.color = colors.colors[0];
                    // Rows without a value have no value text or arrows to colour.
                    if (optionsUIItems[i].hasValue)
                    {
                        optionsUIItems[i].valueText.color = colors.colors[0];
                        optionsUIItems[i].leftArrowImage.color = colors.colors[0];
                        optionsUIItems[i].rightArrowImage.color = colors.colors[0];
                    }
                }
                optionsUIItems[selected].titleText.color = colors.colors[2];
                if (optionsUIItems[selected].hasValue)
                {
                    optionsUIItems[selected].valueText.color = colors.colors[2];
                    optionsUIItems[selected].leftArrowImage.color = colors.colors[2];
                    optionsUIItems[selected].rightArrowImage.color = colors.colors[2];
                }
                itemBackgroundSpriteRenderer.color = colors.colors[0];
            }
            // Runs once for each change of index during rebinding. It shows the prompt for the
            // next key, and after the eighth key (index 8) it goes back to Settings.
            if (previousConfigurationKeyIndex != configurationKeyIndex && menus.menuType == MenuType.PopUp && selected == 2)
            {
                switch (configurationKeyIndex)
                {
                    case 0: popUpPromptTitleText.text = "Input move up key"; break;
                    case 1: popUpPromptTitleText.text = "Input move down key"; break;
                    case 2: popUpPromptTitleText.text = "Input move left key"; break;
                    case 3: popUpPromptTitleText.text = "Input move right key"; break;
                    case 4: popUpPromptTitleText.text = "Input confirm item key"; break;
                    case 5: popUpPromptTitleText.text = "Input open or close menu key"; break;
                    case 6: popUpPromptTitleText.text = "Input flag \"!\" key"; break;
                    case 7: popUpPromptTitleText.text = "Input flag \"?\" key"; break;
                    // Index -1, before capture starts, or 8 leaves the prompt empty.
                    default: popUpPromptTitleText.text = ""; break;
                }
                previousConfigurationKeyIndex = configurationKeyIndex;
                if (configurationKeyIndex >= 8)
                {
                    menus.menuType = MenuType.Settings;
                    configurationKeyIndex = -1;
                    // Input reading switches to the configured keys once all eight have been
                    // captured.
                    inputSettings.shouldUseDefaultMoveKeys = false;
                }
            }
            // The highlight bar sits at 80 for item 0 and moves down 32 for each item, so item 3
            // sits at 80 − 96 = −16. The result is scaled by animationTime.
            itemBackgroundSpriteRenderer.transform.localPosition = new Vector3(0f, animationTime * (80f - selected * 32f), 0f);
            // Width grows with the square of the timer, so the bar widens later than it grows
            // tall. At 0.5 it is 2.5 wide and 0.5 tall.
            itemBackgroundSpriteRenderer.transform.localScale = new Vector3(animationTime * animationTime * 10f, animationTime, 1f);
            // Value labels are written again every frame, so changes made elsewhere also show.
            optionsUIItems[0].valueText.text = graphicsSettings.colorModeValueNames[graphicsSettings.colorMode];
            optionsUIItems[1].valueText.text = graphicsSettings.isScaleModeOn ? "On" : "Off";
            // Stored last so that the next frame can detect what changed this frame.
            previousColorMode = graphicsSettings.colorMode;
            previousMenuType = menus.menuType;
        }
    }
    /// <summary>
    /// One row of the settings list; hasValue marks rows that have value text and arrows to colour.
    /// </summary>
    [System.Serializable]
    public class OptionsUIItem
    {
        public Text titleText;
        public Text valueText;
        public Image leftArrowImage;
        public Image rightArrowImage;
        public bool hasValue;
    }
}
