/*
 * Runs each job of the game through the scene as a player would, by feeding command lines to Run
 * and then reading tiles, sprites, HUD text and data files. Every test starts with Load, which
 * builds a fresh scene whose data folder is a new temporary one made by the Play base, so files
 * written by one test are not seen by another. SetTile fixes chosen tiles beforehand, so a move's
 * outcome does not depend on the random board. HUD values are read through Scene.Hud, and new
 * boards are checked with AssertBoardRules.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace IxdaRel
{
    // One test for each job in shared/jobs.md, in its order.
    public class JobTests : Play
    {
        [Fact]
        public void LoadingTheSceneStartsFloorZero()
        {
            Load();
            Assert.True(TileAt(0, 0).isRevealed);
            AssertBoardRules(Vector2Int.zero);
            // The HUD starts on floor 0, three hit points and a score of zero.
            Assert.Equal(("E0", "+3", "*0"), (Scene.Hud(scene.floorUI), Scene.Hud(scene.hitPointsUI), Scene.Hud(scene.scoreUI)));
        }

        [Fact]
        public void KeysMoveThePlayerUntilABorderAMarkOrAMenuBlocksIt()
        {
            Load();
            // Only (1,0) and (1,1) are made free; the steps below stay on these two tiles or run
            // into the border.
            SetTile(1, 0, 0);
            SetTile(1, 1, 0);
            Run("D");
            Assert.Equal((1, 0), PlayerPoint);
            Assert.True(TileAt(1, 0).isRevealed);
            Assert.NotEqual("#", TileSprite(1, 0));
            // UpArrow steps onto (1,1), the first S returns to (1,0) and the second S is expected
            // to stop at the bottom border, so the player ends on (1,0).
            Run("UpArrow", "S", "S");
            Assert.Equal((1, 0), PlayerPoint);
            // (2,0) is marked first, so stepping right onto it must leave the player on (1,0).
            Run("Alpha1 2 0", "RightArrow");
            Assert.Equal((1, 0), PlayerPoint);
            // With the menu opened by Escape, W is expected not to move the player.
            Run("Escape", "W");
            Assert.Equal((1, 0), PlayerPoint);
        }

        [Fact]
        public void AClickMovesToANeighbouringTileOnly()
        {
            Load();
            SetTile(0, 1, 0);
            // (3,3) is far off and (1,1) is diagonal to (0,0), so neither click moves the player;
            // only the orthogonal neighbour (0,1), made free above, does.
            Run("click 3 3", "click 1 1");
            Assert.Equal((0, 0), PlayerPoint);
            Run("click 0 1");
            Assert.Equal((0, 1), PlayerPoint);
        }

        [Fact]
        public void MarksCycleOnHiddenTilesAndGoWhenRevealed()
        {
            Load();
            SetTile(1, 0, 0);
            // Each right click on the hidden tile (5,5) steps its mark through !, ? and back to
            // the plain hidden #.
            Run("rclick 5 5");
            Assert.Equal("!", TileSprite(5, 5));
            Run("rclick 5 5");
            Assert.Equal("?", TileSprite(5, 5));
            Run("rclick 5 5");
            Assert.Equal("#", TileSprite(5, 5));
            // Alpha2 puts ? and Alpha1 puts ! on the given tile, while a right click on the
            // revealed start tile (0,0) must leave it unmarked.
            Run("Alpha2 1 0", "Alpha1 6 6", "rclick 0 0");
            Assert.Equal(("?", "!"), (TileSprite(1, 0), TileSprite(6, 6)));
            Assert.False(TileAt(0, 0).isMarked);
            // Revealing (1,0) by stepping onto it drops its ? mark and shows it as the free tile.
            Run("D");
            Assert.False(TileAt(1, 0).isMarked);
            Assert.Equal(".", TileSprite(1, 0));
        }

        [Fact]
        public void TrapsCostHitPointsAndTheLastOneStartsOver()
        {
            Load();
            // Each step onto a trap costs a hit point: 3 to 2 here, then 2 to 1 on the next W.
            SetTile(1, 0, 2);
            SetTile(1, 1, 2);
            Run("D");
            Assert.Equal("+2", Scene.Hud(scene.hitPointsUI));
            Run("W");
            // The floor is set to 3 so that the reset to floor 0 can be seen; the third trap takes
            // the hit points to 0.
            scene.player.floor = 3;
            SetTile(1, 2, 2);
            Run("W");
            Assert.Equal("+0", Scene.Hud(scene.hitPointsUI));
            // At zero hit points the next key press is expected to start over: three hit points,
            // floor 0, the player back on (0,0), and a new board on which (1,2) is hidden again.
            Run("W");
            Assert.Equal((3, 0), (scene.player.hitPoints, scene.player.floor));
            Assert.Equal((0, 0), PlayerPoint);
            Assert.False(TileAt(1, 2).isRevealed);
        }

        [Fact]
        public void TheExitShowsBesideThePlayerAndLeadsToTheNextFloor()
        {
            Load();
            SetTile(1, 0, 0);
            // The exit lies two steps away, so it should only show once the player stands beside
            // it on (1,0).
            SetTile(2, 0, 0, isExit: true);
            Run("D");
            Assert.Equal("E", TileSprite(2, 0));
            // Stepping onto the exit raises the floor to 1 and builds the new board around the
            // player's point (2,0), which must be revealed and keep the start rules.
            Run("D");
            Assert.Equal("E1", Scene.Hud(scene.floorUI));
            Assert.Equal((2, 0), PlayerPoint);
            Assert.True(TileAt(2, 0).isRevealed);
            AssertBoardRules(new Vector2Int(2, 0));
        }

        [Fact]
        public void TheScoreIsSavedAndReadBack()
        {
            // The saved score is read at load; the two exits reach floors 1 and 2, and only the
            // second is expected to earn a point, 1203 to 1204, which is also written back.
            File.WriteAllText(DataFile("Play.txt"), "1203\n");
            Load();
            Assert.Equal("*1203", Scene.Hud(scene.scoreUI));
            TakeExit();
            TakeExit();
            Assert.Equal("*1204", Scene.Hud(scene.scoreUI));
            Assert.Equal("1204", File.ReadAllText(DataFile("Play.txt")).Trim());
        }

        [Fact]
        public void TheSettingsMenuOpensMovesAndCloses()
        {
            Load();
            // Down twice then up leaves item 1 selected.
            Run("Escape", "DownArrow", "DownArrow", "UpArrow");
            Assert.True(scene.settingsUI.canvas.enabled);
            Assert.Equal(1, scene.settingsUI.selected);
            Run("Escape");
            Assert.False(scene.settingsUI.canvas.enabled);
            // The menu command reopens it with the selection kept, so three downs from 1 give 4,
            // and Return on item 4 closes the menu.
            Run("menu");
            Assert.True(scene.settingsUI.canvas.enabled);
            Run("S", "S", "S", "Return");
            Assert.Equal(4, scene.settingsUI.selected);
            Assert.False(scene.settingsUI.canvas.enabled);
        }

        [Fact]
        public void TheColourModeChangesTheBackgroundTintsAndSprites()
        {
            Load();
            // The right click marks (5,5) so that a marked sprite exists to check; Right on option
            // 0 then switches to colour mode 1, named Green.
            Run("rclick 5 5", "Escape", "RightArrow");
            Assert.Equal("Green", scene.options[0].valueText.text);
            // Everything is checked against set 1: the background takes palette colour 0, tiles
            // take their own colorIndex, and the hints, HUD icons and hit-points digit (3) come
            // from the same sprite set.
            TileColors palette = scene.tileSprites.colors[1];
            SwappableTileSprites sprites = scene.tileSprites.swappableTileSprites[1];
            Assert.Equal(palette.colors[0], scene.camera.backgroundColor);
            Assert.Same(scene.tileSprites.playerSprites[1], scene.playerRenderer.sprite);
            Assert.Equal(palette.colors[TileAt(6, 6).colorIndex], Renderer("Tile Sprite 6 6").color);
            Assert.Same(sprites.markedTiles[0], Renderer("Tile Sprite 5 5").sprite);
            Assert.All(Engine.Components.OfType<SpriteRenderer>().Where(r => r.name.StartsWith("Hint ") && r.sortingOrder == 1 && r.sprite != null), hint => Assert.Contains(hint.sprite, sprites.numbers));
            Assert.Same(sprites.exitTile, scene.floorUI.iconSpriteRenderer.sprite);
            Assert.Same(sprites.hitPointsIcon, scene.hitPointsUI.iconSpriteRenderer.sprite);
            Assert.Same(sprites.scoreIcon, scene.scoreUI.iconSpriteRenderer.sprite);
            Assert.Same(sprites.numbers[3], scene.hitPointsUI.spriteRenderer.sprite);
            // Left goes back to mode 0 and its palette.
            Run("LeftArrow");
            Assert.Equal(scene.tileSprites.colors[0].colors[0], scene.camera.backgroundColor);
        }

        [Fact]
        public void TheScaleModeChangesTheCameraSizeAndFiltering()
        {
            Load();
            // Option 1 is the scale mode: On gives orthographic size 10 and trilinear filtering,
            // Off gives the screen height over 64 and point filtering.
            Run("Escape", "DownArrow", "RightArrow");
            Assert.Equal(("On", 10f, FilterMode.Trilinear), (scene.options[1].valueText.text, scene.camera.orthographicSize, scene.textures[1].filterMode));
            Run("LeftArrow");
            Assert.Equal(("Off", Screen.height / 64f, FilterMode.Point), (scene.options[1].valueText.text, scene.camera.orthographicSize, scene.textures[1].filterMode));
        }

        [Fact]
        public void EightNewKeysReplaceTheDefaultsAndARepeatedOneIsRefused()
        {
            Load();
            SetTile(1, 0, 0);
            // Option 2 asks for eight keys in the order of GetKeyCode's indices, move up first.
            Run("Escape", "DownArrow", "DownArrow", "Return");
            Assert.Equal("Input move up key", scene.popUpPromptText.text);
            // The second K repeats a key already given, so it is refused and the prompt moves only
            // to the third key, move left.
            Run("I", "K", "K");
            Assert.Equal("Input move left key", scene.popUpPromptText.text);
            // J to X complete the eight, with Escape as the sixth; afterwards D no longer moves
            // the player, while L, the new right key, does.
            Run("J", "L", "Q", "Escape", "Z", "X", "Escape", "D");
            Assert.False(scene.inputSettings.shouldUseDefaultMoveKeys);
            Assert.Equal(new[] { KeyCode.I, KeyCode.K, KeyCode.J, KeyCode.L, KeyCode.Q, KeyCode.Escape, KeyCode.Z, KeyCode.X }, Enumerable.Range(0, 8).Select(i => scene.inputSettings.GetKeyCode((short)i)));
            Assert.Equal((0, 0), PlayerPoint);
            Run("L");
            Assert.Equal((1, 0), PlayerPoint);
        }

        [Fact]
        public void ResetKeysGoesBackToTheDefaults()
        {
            Load();
            scene.inputSettings.shouldUseDefaultMoveKeys = false;
            // Option 3 restores the defaults and shows a pop-up; Escape closes only the pop-up and
            // leaves the settings menu open.
            Run("Escape", "DownArrow", "DownArrow", "DownArrow", "Return");
            Assert.True(scene.inputSettings.shouldUseDefaultMoveKeys);
            Assert.Equal("Keyboard controls reset", scene.popUpPromptText.text);
            Run("Escape");
            Assert.Equal(MenuType.Settings, scene.menus.menuType);
            Assert.False(scene.settingsUI.popUpCanvas.enabled);
        }

        [Fact]
        public void SettingsAreSavedWhenTheMenuOpensOrClosesAndReadAtStart()
        {
            Load();
            Run("Escape");
            // Opening the menu writes the file: colour mode, scale mode, whether the default keys
            // are used, the eight key codes in GetKeyCode's order (273 is UpArrow in KeyCode), and
            // one more value.
            Assert.Equal("0 False True 273 274 276 275 13 27 49 50 5", string.Join(" ", File.ReadAllLines(DataFile("Settings-1-1-0.txt"))));
            // Colour mode 1 and scale mode on are saved when the menu closes, and the second Load
            // reads them back.
            Run("RightArrow", "S", "RightArrow", "Escape");
            Assert.Equal("1 True True", string.Join(" ", File.ReadAllLines(DataFile("Settings-1-1-0.txt")).Take(3)));
            Load();
            Assert.Equal((1, true), (scene.graphicsSettings.colorMode, scene.graphicsSettings.isScaleModeOn));
        }
    }
}
