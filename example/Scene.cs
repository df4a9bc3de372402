// The scene that Unity would load, built in code: the game's objects, their components and serialized fields,
// blank placeholder sprites named after what they stand for, and the palettes. Command plays typed input on it.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace IxdaRel
{
    public class Scene
    {
        /// <summary>
        /// One palette per colour mode. PerMode and the TileColors below build one entry per
        /// palette, so the two palettes give two of each, matching the two names in
        /// colorModeValueNames.
        /// </summary>
        static readonly Color[][] palettes = {
            new[] { Rgb(0x1a1c2c), Rgb(0x333c57), Rgb(0xf4f4f4), Rgb(0x5d275d) },
            new[] { Rgb(0x0f380f), Rgb(0x306230), Rgb(0x9bbc0f), Rgb(0x8bac0f) },
        };

        public readonly Camera camera;
        public readonly GraphicsSettings graphicsSettings;
        public readonly InputSettings inputSettings;
        public readonly Menus menus;
        public readonly TileSprites tileSprites;
        public readonly TileMap tileMap;
        public readonly TileMapController tileMapController;
        public readonly Player player;
        public readonly SpriteRenderer playerRenderer;
        public readonly PersistentScores persistentScores;
        public readonly FloorUIController floorUI;
        public readonly HitPointsUIController hitPointsUI;
        public readonly ScoreUIController scoreUI;
        /// <summary>
        /// Draw reports only the first texture's filterMode.
        /// </summary>
        public readonly Texture[] textures = { new Texture { name = "Tiles" }, new Texture { name = "UI" } };
        public readonly SettingsUIController settingsUI;
        /// <summary>
        /// Five settings rows, filled in the constructor in the order of optionTitles.
        /// </summary>
        public readonly OptionsUIItem[] options = new OptionsUIItem[5];
        public readonly Text popUpPromptText;
        public readonly Image menuButton;

        public Scene()
        {
            // Clears the engine's component list first; without this, a second Scene would leave
            // the previous one's objects in Engine.Components, and Draw and Hud would show both.
            Engine.Reset();

            GameObject cameraObject = new GameObject("Main Camera");
            // With an orthographicSize of 5 and a 1280 by 720 screen, this centre shows y from 1
            // to 11 and x about 8.9 either side of 0.
            cameraObject.transform.position = new Vector3(0f, 6f, -10f);
            camera = cameraObject.AddComponent<Camera>();

            GameObject settings = new GameObject("Settings");
            graphicsSettings = settings.AddComponent<GraphicsSettings>();
            graphicsSettings.colorModeValueNames = new[] { "Dusk", "Green" };
            inputSettings = settings.AddComponent<InputSettings>();
            inputSettings.shouldUseDefaultMoveKeys = true;
            KeyCode[] defaultKeys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.Return, KeyCode.Escape, KeyCode.Alpha1, KeyCode.Alpha2 };
            // Assigns the eight default keys to indices 0 to 7 in the order of defaultKeys.
            for (short i = 0; i < 8; i++) {
                inputSettings.SetKeyCode(i, defaultKeys[i]);
            }
            AudioSettings audioSettings = settings.AddComponent<AudioSettings>();
            menus = settings.AddComponent<Menus>();
            // Set fills the component's serialized fields by name, as loading a scene would; a
            // misspelled name makes GetField return null and SetValue throw a
            // NullReferenceException.
            Set(settings.AddComponent<SaveAndLoadSettingsController>(), ("graphicsSettings", graphicsSettings), ("inputSettings", inputSettings), ("audioSettings", audioSettings), ("menus", menus));

            tileSprites = new GameObject("Tile Sprites").AddComponent<TileSprites>();
            // Every sprite is blank; its name is the character that Draw and Hud print for it.
            tileSprites.hiddenTile = Art("#");
            tileSprites.nonogramHintsBackground = Art(" ");
            // PerMode calls the factory once per palette, so each mode gets its own Sprite object
            // even where the names match.
            tileSprites.playerSprites = PerMode(() => Art("@"));
            // Two Free tiles that both print as "." and one Trap tile printed as "^".
            tileSprites.tileDefinitions = new[] {
                new TileDefinition { sprites = PerMode(() => Art(".")), type = TileType.Free },
                new TileDefinition { sprites = PerMode(() => Art(".")), type = TileType.Free },
                new TileDefinition { sprites = PerMode(() => Art("^")), type = TileType.Trap },
            };
            tileSprites.swappableTileSprites = PerMode(() => new SwappableTileSprites {
                markedTiles = new[] { Art("!"), Art("?") },
                exitTile = Art("E"),
                numbers = Enumerable.Range(0, 10).Select(digit => Art(digit.ToString())).ToArray(),
                hitPointsIcon = Art("+"),
                scoreIcon = Art("*"),
            });
            tileSprites.colors = Array.ConvertAll(palettes, palette => new TileColors { colors = palette });

            BackgroundColorController backgroundColorController = cameraObject.AddComponent<BackgroundColorController>();
            backgroundColorController.camera = camera;
            Set(backgroundColorController, ("sprites", tileSprites), ("graphicsSettings", graphicsSettings));
            CameraSize cameraSize = cameraObject.AddComponent<CameraSize>();
            cameraSize.camera = camera;
            cameraSize.graphicsSettings = graphicsSettings;

            GameObject board = new GameObject("Tile Map");
            tileMap = board.AddComponent<TileMap>();
            tileMapController = board.AddComponent<TileMapController>();
            Set(tileMapController, ("tileMap", tileMap), ("tileSprites", tileSprites), ("graphicsSettings", graphicsSettings));

            GameObject playerObject = new GameObject("Player");
            playerRenderer = playerObject.AddComponent<SpriteRenderer>();
            // Order 2 makes Draw write the player after any root renderer with a lower order in
            // the same cell, so the player stays visible.
            playerRenderer.sortingOrder = 2;
            player = playerObject.AddComponent<Player>();
            Set(playerObject.AddComponent<PlayerController>(), ("tileMap", tileMap), ("tileMapController", tileMapController), ("camera", camera), ("spriteRenderer", playerRenderer),
                ("player", player), ("graphicsSettings", graphicsSettings), ("inputSettings", inputSettings), ("sprites", tileSprites), ("menus", menus));

            GameObject scores = new GameObject("Persistent Scores");
            persistentScores = scores.AddComponent<PersistentScores>();
            Set(scores.AddComponent<PersistentScoresController>(), ("persistentScores", persistentScores), ("player", player));

            // HUD elements sit at y = -2, below the board's row 0, at x 0, 4 and 7. The first
            // field given is the model each reads: the player, or the persistent scores for the
            // score.
            floorUI = AddHud<FloorUIController>("Floor UI", 0f, ("player", player));
            hitPointsUI = AddHud<HitPointsUIController>("Hit Points UI", 4f, ("player", player));
            // Hit points gets a second child renderer besides its icon; Hud prints both children's
            // sprite names in the order they were added.
            hitPointsUI.spriteRenderer = HudRenderer(hitPointsUI);
            scoreUI = AddHud<ScoreUIController>("Score UI", 7f, ("persistentScores", persistentScores));

            Set(new GameObject("Textures").AddComponent<TextureController>(), ("textures", textures), ("graphicsSettings", graphicsSettings));

            settingsUI = new GameObject("Settings UI").AddComponent<SettingsUIController>();
            settingsUI.backgroundSpriteRenderer = Ui<Image>("Background");
            settingsUI.backgroundShadowSpriteRenderer = Ui<Image>("Background Shadow");
            settingsUI.popUpBackgroundSpriteRenderer = Ui<Image>("Pop-up Background");
            settingsUI.popUpShadowSpriteRenderer = Ui<Image>("Pop-up Shadow");
            settingsUI.canvas = new GameObject("Canvas").AddComponent<Canvas>();
            settingsUI.uiCanvas = new GameObject("UI Canvas").AddComponent<Canvas>();
            settingsUI.popUpUICanvas = new GameObject("Pop-up UI Canvas").AddComponent<Canvas>();
            settingsUI.popUpCanvas = new GameObject("Pop-up Canvas").AddComponent<Canvas>();
            settingsUI.graphicsSettings = graphicsSettings;
            settingsUI.sprites = tileSprites;
            string[] optionTitles = { "Colour mode", "Scale mode", "Configure keys", "Reset keys", "Close" };
            for (int i = 0; i < options.Length; i++) {
                // Only the first two options, colour mode and scale mode, get a value text and
                // arrows. The rest keep null there with hasValue false, which Draw checks before
                // reading valueText.
                bool hasValue = i < 2;
                options[i] = new OptionsUIItem {
                    titleText = Ui<Text>(optionTitles[i]),
                    valueText = hasValue ? Ui<Text>(optionTitles[i] + " Value") : null,
                    leftArrowImage = hasValue ? Ui<Image>(optionTitles[i] + " Left Arrow") : null,
                    rightArrowImage = hasValue ? Ui<Image>(optionTitles[i] + " Right Arrow") : null,
                    hasValue = hasValue,
                };
                options[i].titleText.text = optionTitles[i];
            }
            Text titleText = Ui<Text>("Title");
            titleText.text = "Settings";
            popUpPromptText = Ui<Text>("Pop-up Prompt");
            Set(settingsUI, ("titleText", titleText), ("itemBackgroundSpriteRenderer", Ui<Image>("Item Background")), ("optionsUIItems", options),
                ("popUpTitleText", Ui<Text>("Pop-up Title")), ("popUpPromptTitleText", popUpPromptText), ("menus", menus), ("inputSettings", inputSettings));

            menuButton = Ui<Image>("Menu Button Background");
            // The centre is 48 pixels in from the top right corner, at (1232, 672); with size 64,
            // a click counts within 32 pixels of it either way, as RectangleContainsScreenPoint
            // measures.
            menuButton.transform.position = new Vector3(Screen.width - 48f, Screen.height - 48f, 0f);
            menuButton.rectTransform.sizeDelta = new Vector2(64f, 64f);
            Set(new GameObject("Game UI").AddComponent<GameUIController>(), ("canvas", new GameObject("Game UI Canvas").AddComponent<Canvas>()), ("menuButtonBackground", menuButton),
                ("menuButtonImage", Ui<Image>("Menu Button")), ("menuButtonShadow", Ui<Image>("Menu Button Shadow")), ("menus", menus), ("graphicsSettings", graphicsSettings), ("tileSprites", tileSprites));
        }

        // One line of input: a KeyCode name, optionally followed by the tile X Y the mouse is over;
        // "click X Y" or "rclick X Y" for the left or right mouse button over a tile; "menu" clicks the menu button.
        // Presses it for one frame, then runs about a second of idle frames. False for a line it does not know.
        public bool Command(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // 0 for "click", 1 for "rclick", and -1 for any other first word or when there are not
            // exactly three words.
            int mouseButton = words.Length == 3 ? Array.IndexOf(new[] { "click", "rclick" }, words[0]) : -1;
            KeyCode key = KeyCode.None;
            int x = 0, y = 0;
            // The mouse goes to the menu button's centre with a left click and no key.
            if (line.Trim() == "menu") {
                Input.mousePosition = menuButton.transform.position;
                mouseButton = 0;
            } else if (mouseButton < 0 && !(words.Length is 1 or 3 && Enum.TryParse(words[0], out key) && Enum.IsDefined(key))
                || words.Length == 3 && !(int.TryParse(words[1], out x) && int.TryParse(words[2], out y))) {
                // Rejected when the line is neither a mouse command nor one or three words led by
                // a defined KeyCode name, or when three words carry a non-integer coordinate. "5"
                // parses as a number to KeyCode 5, which IsDefined then refuses; "A 3 4" is A with
                // the mouse over tile (3, 4). For a mouse command the KeyCode test is skipped, so
                // key stays None.
                return false;
            } else if (words.Length == 3) {
                // Inverse of Camera.ScreenToWorldPoint: 720 / (2 × 5) = 72 pixels per unit, so
                // tile (3, 4) with the camera at (0, 6) is pixel (640 + 3 × 72, 360 − 2 × 72) =
                // (856, 216).
                float pixelsPerUnit = Screen.height / (2f * camera.orthographicSize);
                Vector3 center = camera.transform.position;
                Input.mousePosition = new Vector3(Screen.width / 2f + (x - center.x) * pixelsPerUnit, Screen.height / 2f + (y - center.y) * pixelsPerUnit, 0f);
            }
            // Input lasts exactly this one frame; the idle frames after it run with no key and no
            // button, so a key is seen as pressed once.
            Engine.Frame(key, mouseButton);
            Idle();
            return true;
        }

        // About a second of game time with no input.
        public void Idle()
        {
            // Sixty frames at a fixed deltaTime of 1/60 advance Time.time by one second.
            for (int i = 0; i < 60; i++) {
                Engine.Frame();
            }
        }

        // A HUD element as drawn: its icon and digits, the sprite renderers under it, left to right.
        public static string Hud(Component hud) => string.Concat(Engine.Components.OfType<SpriteRenderer>().Where(r => r.transform.parent == hud.transform && r.sprite != null).Select(r => r.sprite.name));

        /// <summary>
        /// Splits 0xRRGGBB into channels from 0 to 1 with full alpha: 0x5d275d gives r = 93/255, g
        /// = 39/255, b = 93/255.
        /// </summary>
        static Color Rgb(int rgb) => new Color((rgb >> 16) / 255f, (rgb >> 8 & 0xff) / 255f, (rgb & 0xff) / 255f, 1f);

        static Sprite Art(string name) => new Sprite { name = name };

        /// <summary>
        /// The palette is only counted, not passed, so the result has one freshly made element per
        /// palette.
        /// </summary>
        static T[] PerMode<T>(Func<T> make) => palettes.Select(palette => make()).ToArray();

        /// <summary>
        /// Each call makes its own GameObject; adding a Graphic gives it a RectTransform.
        /// </summary>
        static T Ui<T>(string name) where T : Graphic, new() => new GameObject(name).AddComponent<T>();

        // A HUD element below the board, with its icon renderer.
        T AddHud<T>(string name, float x, (string field, object value) model) where T : MonoBehaviour, new()
        {
            GameObject gameObject = new GameObject(name);
            gameObject.transform.position = new Vector3(x, -2f, 0f);
            T hud = gameObject.AddComponent<T>();
            // Every HUD gets the same settings and sprites. Only the model field differs, and the
            // icon renderer is a new child made here.
            Set(hud, model, ("graphicsSettings", graphicsSettings), ("sprites", tileSprites), ("iconSpriteRenderer", HudRenderer(hud)));
            return hud;
        }

        static SpriteRenderer HudRenderer(Component hud)
        {
            // Draw skips this renderer because it has a parent; Hud finds it through that parent
            // instead.
            GameObject gameObject = new GameObject(hud.name + " Sprite");
            gameObject.transform.SetParent(hud.transform);
            return gameObject.AddComponent<SpriteRenderer>();
        }

        static void Set(object component, params (string field, object value)[] fields)
        {
            // Fields are set in the order given; non-public instance fields are looked up too, so
            // private serialized fields can be filled.
            foreach ((string field, object value) in fields) {
                component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, value);
            }
        }
    }
}
