/*
 * Loads graphics, input and audio settings from a text file in Application.persistentDataPath at
 * startup and writes them back whenever the menu type changes to anything but PopUp. Each value is
 * one line, written with WriteLine and read back with Parse in the same order. Awake reads
 * Settings-1-1-0.txt when present and otherwise Settings.txt, a layout with only six key lines or
 * none at all. Saving always writes Settings-1-1-0.txt, so after the first save Settings.txt is no
 * longer read.
 */
using System.IO;
using UnityEngine;

namespace IxdaRel {
    public class SaveAndLoadSettingsController : MonoBehaviour
    {
        [SerializeField]
        GraphicsSettings graphicsSettings;

        [SerializeField]
        InputSettings inputSettings;

        [SerializeField]
        AudioSettings audioSettings;

        [SerializeField]
        Menus menus;

        MenuType lastMenuType;

        void Awake()
        {
            // Line order: color mode, scale mode, default-keys flag, eight key codes as ints in
            // GetKeyCode order, volume; with neither file present the inspector values stay.
            if (File.Exists(Application.persistentDataPath + "/Settings-1-1-0.txt")) {

                using StreamReader streamReader = new(Application.persistentDataPath + "/Settings-1-1-0.txt");
                string graphicsSettingsColorMode = streamReader.ReadLine();

                // Color mode is applied only when the line is one character, e.g. 3; a saved -1 or
                // 12 is skipped and the current value kept.
                if (graphicsSettingsColorMode.Length == 1) {
                    graphicsSettings.colorMode = sbyte.Parse(graphicsSettingsColorMode);
                }

                string graphicsSettingsIsScaleModeOn = streamReader.ReadLine();
                // bool.Parse reads the True or False text that WriteLine writes for a bool.
                graphicsSettings.isScaleModeOn = bool.Parse(graphicsSettingsIsScaleModeOn);


                string inputSettingsShouldUseDefaultMoveKeys = streamReader.ReadLine();
                inputSettings.shouldUseDefaultMoveKeys = bool.Parse(inputSettingsShouldUseDefaultMoveKeys);

                // A Parse call throws on a line it cannot read, so the settings after that line
                // keep their prior values.
                for (short i = 0; i < 8; i++) {
                    string keyCode = streamReader.ReadLine();
                    inputSettings.SetKeyCode(i, (KeyCode)int.Parse(keyCode));
                }

                string audioSoundEffects = streamReader.ReadLine();
                audioSettings.soundEffectsVolume = byte.Parse(audioSoundEffects);

            } else if (File.Exists(Application.persistentDataPath + "/Settings.txt")) {

                using StreamReader streamReader = new(Application.persistentDataPath + "/Settings.txt");
                string graphicsSettingsColorMode = streamReader.ReadLine();

                if (graphicsSettingsColorMode.Length == 1) {
                    graphicsSettings.colorMode = sbyte.Parse(graphicsSettingsColorMode);
                }

                string graphicsSettingsIsScaleModeOn = streamReader.ReadLine();
                graphicsSettings.isScaleModeOn = bool.Parse(graphicsSettingsIsScaleModeOn);

                string inputSettingsShouldUseDefaultMoveKeys = streamReader.ReadLine();
                // ReadLine returns null at end of file, so a file holding only the two graphics
                // lines gets the full default bindings below.
                if (inputSettingsShouldUseDefaultMoveKeys != null)
                {
                    inputSettings.shouldUseDefaultMoveKeys = bool.Parse(inputSettingsShouldUseDefaultMoveKeys);

                    // This layout stores only indices 0 to 5; the two flag keys get 1 and 2.
                    for (short i = 0; i < 6; i++) {
                        string keyCode = streamReader.ReadLine();
                        inputSettings.SetKeyCode(i, (KeyCode)int.Parse(keyCode));
                    }

                    inputSettings.flagExclamationMarkKey = KeyCode.Alpha1;
                    inputSettings.flagQuestionMarkKey = KeyCode.Alpha2;
                }
                else
                {
                    inputSettings.shouldUseDefaultMoveKeys = true;
                    inputSettings.moveUpKey = KeyCode.UpArrow;
                    inputSettings.moveDownKey = KeyCode.DownArrow;
                    inputSettings.moveLeftKey = KeyCode.LeftArrow;
                    inputSettings.moveRightKey = KeyCode.RightArrow;
                    inputSettings.menuConfirmKey = KeyCode.Return;
                    inputSettings.menuToggleKey = KeyCode.Escape;
                    inputSettings.flagExclamationMarkKey = KeyCode.Alpha1;
                    inputSettings.flagQuestionMarkKey = KeyCode.Alpha2;
                }
            }
        }

        void Update()
        {
            // Saves on every change of menu type except a change into PopUp, e.g. when the
            // settings menu closes to None.
            if (menus.menuType != lastMenuType && menus.menuType != MenuType.PopUp) {

                using StreamWriter streamWriter = new(Application.persistentDataPath + "/Settings-1-1-0.txt", false);
                // The file was opened with append set to false, so each save replaces its
                // contents.
                streamWriter.WriteLine(graphicsSettings.colorMode);
                streamWriter.WriteLine(graphicsSettings.isScaleModeOn);
                streamWriter.WriteLine(inputSettings.shouldUseDefaultMoveKeys);
                for (short i = 0; i < 8; i++) {
                    streamWriter.WriteLine((int)inputSettings.GetKeyCode(i));
                }
                streamWriter.WriteLine(audioSettings.soundEffectsVolume);
            }
            // Stored every frame, so each change is saved once.
            lastMenuType = menus.menuType;
        }
    }
}
