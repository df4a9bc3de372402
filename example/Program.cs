// The start: plays the scene with one command a line from standard input and prints each frame as text.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace IxdaRel
{
    public static class Program
    {
        public static void Main()
        {
            Scene scene = new Scene();
            // Sixty frames run before the first draw, so every script's Awake and Start have run
            // and the board shows settled.
            scene.Idle();
            Console.WriteLine(Draw(scene));
            string line;
            while ((line = Console.ReadLine()) != null) {
                // An unknown line advances no frames and leaves the scene as it was, so only the
                // error is printed.
                Console.WriteLine(scene.Command(line) ? $"> {line}\n{Draw(scene)}" : $"> {line}: not a command");
            }
        }

        // The frame as the renderer would draw it from the sprite renderers and texts (sprites by name, in sorting order, untinted).
        static string Draw(Scene scene)
        {
            Dictionary<(int, int), string> cells = new Dictionary<(int, int), string>();
            // Only renderers with a sprite and no parent land on the grid, in ascending sorting
            // order, so a later one overwrites an earlier one in the same cell. The player at
            // order 2 covers a lower-order sprite there, and HUD icons, having parents, appear in
            // the HUD line instead.
            foreach (SpriteRenderer renderer in Engine.Components.OfType<SpriteRenderer>().Where(r => r.sprite != null && r.transform.parent == null).OrderBy(r => r.sortingOrder)) {
                Vector3 position = renderer.transform.position;
                // Rounds to the nearest whole cell: x 2.4 gives floor(2.9) = 2, and x 2.5 gives
                // floor(3.0) = 3.
                cells[(Mathf.FloorToInt(position.x + 0.5f), Mathf.FloorToInt(position.y + 0.5f))] = renderer.sprite.name;
            }
            string Cells(int from, int to, int row) => string.Join(" ", Enumerable.Range(from, to - from + 1).Select(column => cells.GetValueOrDefault((column, row), " ")));

            List<string> lines = new List<string>();
            // Rows above the board, from the highest occupied row down; blank rows are dropped.
            for (int row = cells.Keys.Max(cell => cell.Item2); row >= TileMap.RowCount; row--) {
                string hints = Cells(0, TileMap.ColumnCount - 1, row);
                if (hints.Trim().Length > 0) {
                    // Twenty-six spaces line these rows up with the board: twelve left cells
                    // joined by spaces take 23 characters, plus the 3 of " | ".
                    lines.Add(new string(' ', 26) + hints);
                }
            }
            for (int row = TileMap.RowCount - 1; row >= 0; row--) {
                lines.Add(Cells(-12, -1, row) + " | " + Cells(0, TileMap.ColumnCount - 1, row));
            }
            lines.Add($"floor {Scene.Hud(scene.floorUI)}   hit points {Scene.Hud(scene.hitPointsUI)}   score {Scene.Hud(scene.scoreUI)}");
            Color background = scene.camera.backgroundColor;
            // Channels go back to two hex digits each: the first palette colour 0x1a1c2c gives r =
            // 26/255, which becomes 26 and then "1a".
            lines.Add($"background #{(int)Math.Round(background.r * 255):x2}{(int)Math.Round(background.g * 255):x2}{(int)Math.Round(background.b * 255):x2}   camera size {scene.camera.orthographicSize}   textures {scene.textures[0].filterMode}");
            if (scene.settingsUI.canvas.enabled) {
                for (int i = 0; i < scene.options.Length; i++) {
                    OptionsUIItem option = scene.options[i];
                    lines.Add($"{(scene.settingsUI.selected == i ? ">" : " ")} {option.titleText.text}{(option.hasValue ? ": < " + option.valueText.text + " >" : "")}");
                }
            }
            if (scene.settingsUI.popUpUICanvas.enabled && scene.settingsUI.popUpCanvas.enabled) {
                lines.Add($"[ {scene.popUpPromptText.text} ]");
            }
            return string.Join("\n", lines);
        }
    }
}
