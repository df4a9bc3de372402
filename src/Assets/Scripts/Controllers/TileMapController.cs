/*
 * Builds and draws a grid of hidden tiles, some of them traps, with run-length hints for each
 * column and row. Awake creates one SpriteRenderer per tile, plus a background and twelve digit
 * slots for each column and row, then calls Generate for a map starting at the bottom-left tile.
 * Generate fills the shared tileMap with random traps and carves a trap-free walk from the start
 * to an exit. It then caps trap runs, counts neighbouring traps, builds the hints and paints every
 * tile. Update compares each tile's flags and the current colorMode with what its renderer shows,
 * redraws what differs, and remembers the mode in previousColorMode.
 */
using UnityEngine;

namespace IxdaRel
{
    public class TileMapController : MonoBehaviour
    {
        /// <summary>
        /// Grid indexed [column, row]; Generate rewrites every tile, and Update redraws each frame
        /// from whatever isRevealed, isMarked and markIndex it holds.
        /// </summary>
        [SerializeField]
        private TileMap tileMap;

        /// <summary>
        /// Sorting order for tile renderers only; hint backgrounds are fixed at 0 and hint digits
        /// at 1.
        /// </summary>
        [SerializeField]
        private int sortingOrder = 1;

        /// <summary>
        /// Sprite, palette and tile-definition tables; tileDefinitions[index].type decides which
        /// tiles count as traps.
        /// </summary>
        [SerializeField]
        private TileSprites tileSprites;

        /// <summary>
        /// Its colorMode indexes colors, swappableTileSprites and each definition's sprites, so all
        /// three need an entry for every mode.
        /// </summary>
        [SerializeField]
        private GraphicsSettings graphicsSettings;

        /// <summary>
        /// One renderer per tile, placed at world (column, row), so the grid spans x 0 to
        /// ColumnCount-1 and y 0 to RowCount-1.
        /// </summary>
        private readonly SpriteRenderer[,] spriteRenderers = new SpriteRenderer[TileMap.ColumnCount, TileMap.RowCount];
        /// <summary>
        /// One hint set per row, drawn to the left of the grid.
        /// </summary>
        private readonly NonogramHints[] nonogramHintRows = new NonogramHints[TileMap.RowCount];
        /// <summary>
        /// One hint set per column, drawn above the grid.
        /// </summary>
        private readonly NonogramHints[] nonogramHintColumns = new NonogramHints[TileMap.ColumnCount];
        /// <summary>
        /// Starting at -1, which no colorMode that indexes the arrays can equal, makes the first
        /// Update take its mode-changed path and redraw everything.
        /// </summary>
        private sbyte previousColorMode = -1;

        /// <summary>
        /// Creates all renderers before calling Generate, which writes to them; tileSprites and
        /// graphicsSettings must already be assigned, because the background color is read first.
        /// </summary>
        private void Awake()
        {
            // Hint backgrounds use palette entry Darkest of the current mode; Update recolors them
            // when the mode changes.
            var backgroundColor = tileSprites.colors[graphicsSettings.colorMode].colors[(int)TileColorIndex.Darkest];

            for (int i = 0; i < TileMap.ColumnCount; i++)
            {
                nonogramHintColumns[i] = new NonogramHints();

                var gameObject = new GameObject("Hint Column Background " + i);
                // Sits at y 10.25, just above the top row at y 9; it has no sprite until Generate
                // finds a trap run in this column.
                gameObject.transform.position = new Vector3(i - 0.25f, 10.25f, 0F);
                nonogramHintColumns[i].backgroundSpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
                nonogramHintColumns[i].backgroundSpriteRenderer.sprite = null;
                nonogramHintColumns[i].backgroundSpriteRenderer.color = backgroundColor;
                nonogramHintColumns[i].backgroundSpriteRenderer.sortingOrder = 0;

                var name = "Hint Column " + i + " ";
                // Twelve slots match the fixed NonogramHints arrays; slot j sits at y 10.5 + j, so
                // the first run, from the lowest rows, is nearest the grid.
                for (int j = 0; j < 12; j++)
                {
                    var hintGameObject = new GameObject(name + j);
                    hintGameObject.transform.position = new Vector3(i, 10.5f + j, 0F);
                    nonogramHintColumns[i].spriteRenderers[j] = hintGameObject.AddComponent<SpriteRenderer>();
                    nonogramHintColumns[i].spriteRenderers[j].sprite = null;
                    nonogramHintColumns[i].spriteRenderers[j].sortingOrder = 1;
                }
            }

            for (int i = 0; i < TileMap.RowCount; i++)
            {
                nonogramHintRows[i] = new NonogramHints();

                var gameObject = new GameObject("Hint Row Background " + i);
                // Starts at x -12.75, left of column 0; Generate moves and stretches it to fit the
                // number of runs.
                gameObject.transform.position = new Vector3(-12.75f, i - 0.25f, 0F);
                nonogramHintRows[i].backgroundSpriteRenderer = gameObject.AddComponent<SpriteRenderer>();
                nonogramHintRows[i].backgroundSpriteRenderer.sprite = null;
                nonogramHintRows[i].backgroundSpriteRenderer.color = backgroundColor;
                nonogramHintRows[i].backgroundSpriteRenderer.sortingOrder = 0;

                for (int j = 0; j < 12; j++)
                {
                    var hintGameObject = new GameObject("Hint Row " + i + " " + j);
                    // Slot j sits at x -12.5 + j, so slot 11 at x -1.5 is the one next to the
                    // grid; Generate fills slots from that end.
                    hintGameObject.transform.position = new Vector3(-12.5f + j, i, 0F);
                    nonogramHintRows[i].spriteRenderers[j] = hintGameObject.AddComponent<SpriteRenderer>();
                    nonogramHintRows[i].spriteRenderers[j].sprite = null;
                    nonogramHintRows[i].spriteRenderers[j].sortingOrder = 1;
                }
            }

            for (int i = 0; i < TileMap.ColumnCount; i++)
            {
                for (int j = 0; j < TileMap.RowCount; j++)
                {
                    var gameObject = new GameObject("Tile Sprite " + i + " " + j);
                    gameObject.transform.position = new Vector3(i, j, 0F);
                    spriteRenderers[i, j] = gameObject.AddComponent<SpriteRenderer>();
                    spriteRenderers[i, j].sprite = tileSprites.hiddenTile;
                    spriteRenderers[i, j].sortingOrder = sortingOrder;
                }
            }

            // The first map is built around the tile at (0, 0).
            Generate(Vector2Int.zero);
        }

        /// <summary>
        /// Rebuilds the whole map: tile contents, exit, neighbour counts, hints and sprites.
        /// StartingPoint must lie inside the grid, because the walk below indexes tiles from it and
        /// only stays in bounds when it starts there.
        /// </summary>
        public void Generate(Vector2Int StartingPoint)
        {
            for (int i = 0; i < TileMap.ColumnCount; i++)
            {
                for (int j = 0; j < TileMap.RowCount; j++)
                {
                    // Random.Range with int arguments excludes the upper bound, so colorIndex is 0
                    // or 1, and each tile index below is 0 or 1 unless set to TileIndex.Trap.
                    tileMap.tiles[i, j].colorIndex = (byte)Random.Range(0, 2);
                    tileMap.tiles[i, j].isRevealed = false;
                    tileMap.tiles[i, j].isMarked = false;
                    tileMap.tiles[i, j].isExit = false;
                    tileMap.tiles[i, j].wasLeft = false;
                    spriteRenderers[i, j].color = tileSprites.colors[graphicsSettings.colorMode].colors[tileMap.tiles[i, j].colorIndex];
                    // About 60% of tiles start as traps; every later step only turns traps into
                    // non-traps, never the reverse.
                    if (Random.Range(0F, 1F) < 0.60F)
                    {
                        tileMap.tiles[i, j].index = TileIndex.Trap;
                    }
                    else
                    {
                        tileMap.tiles[i, j].index = (byte)Random.Range(0, 2);
                    }
                }
            }

            var position = StartingPoint;
            // Rerolls the up to nine tiles around the start (fewer at an edge) to index 0 or 1, so
            // neither the start nor its neighbours hold TileIndex.Trap.
            for (int i = -1; i <= 1; i++)
            {
                if (position.x + i >= 0 && position.x + i < TileMap.ColumnCount)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        if (position.y + j >= 0 && position.y + j < TileMap.RowCount)
                        {
                            tileMap.tiles[position.x + i, position.y + j].index = (byte)Random.Range(0, 2);
                        }
                    }
                }
            }

            // Random walk from the start; each real step rerolls the tile it lands on to 0 or 1,
            // leaving a path without TileIndex.Trap from start to exit. A direction blocked by the
            // edge leaves delta zero, so that attempt moves nowhere but still counts.
            var attempts = 0;
            do
            {
                var delta = new Vector2Int(0, 0);

                var direction = Random.Range(0, 4);
                // 11 and 9 are used as the last column and row indices, here and in the neighbour
                // count below, so these checks assume a 12 by 10 grid.
                if (position.x > 0 && direction == 0)
                {
                    delta.x -= 1;
                }
                else if (position.x < 11 && direction == 1)
                {
                    delta.x += 1;
                }
                else if (position.y < 9 && direction == 2)
                {
                    delta.y += 1;
                }
                else if (position.y > 0 && direction == 3)
                {
                    delta.y -= 1;
                }

                if (delta != Vector2Int.zero)
                {
                    position += delta;
                    tileMap.tiles[position.x, position.y].index = (byte)Random.Range(0, 2);
                }

                attempts += 1;
            }
            while (attempts < 48 || (Mathf.Abs(position.x - StartingPoint.x) < 4 || Mathf.Abs(position.y - StartingPoint.y) < 4));

            // The exit is wherever the walk stopped; the redraws below and in Update give it
            // exitTile.
            tileMap.tiles[position.x, position.y].isExit = true;

            // Caps vertical trap runs at 9: trapCount counts consecutive traps, and the tile after
            // nine of them is rerolled to 0 or 1 whatever it was. Non-trap tiles are also rerolled
            // between 0 and 1. Example: a column of ten traps keeps rows 0 to 8 and loses row 9.
            for (int i = 0; i < TileMap.ColumnCount; i++)
            {
                byte trapCount = 0;
                for (int j = 0; j < TileMap.RowCount; j++)
                {
                    if (tileSprites.tileDefinitions[tileMap.tiles[i, j].index].type != TileType.Trap || trapCount == 9)
                    {
                        tileMap.tiles[i, j].index = (byte)Random.Range(0, 2);
                        trapCount = 0;
                    }
                    else
                    {
                        trapCount += 1;
                    }
                }
            }

            // Same cap along each row; it only removes traps, so it cannot lengthen the column
            // runs capped above, and no hint value exceeds 9.
            for (int i = 0; i < TileMap.RowCount; i++)
            {
                byte trapCount = 0;
                for (int j = 0; j < TileMap.ColumnCount; j++)
                {
                    if (tileSprites.tileDefinitions[tileMap.tiles[j, i].index].type != TileType.Trap || trapCount == 9)
                    {
                        tileMap.tiles[j, i].index = (byte)Random.Range(0, 2);
                        trapCount = 0;
                    }
                    else
                    {
                        trapCount += 1;
                    }
                }
            }

            // Counts traps among the eight surrounding cells for non-trap tiles only, giving 0 to
            // 8; trap tiles keep 0.
            for (int i = 0; i < TileMap.ColumnCount; i++)
            {
                for (int j = 0; j < TileMap.RowCount; j++)
                {
                    tileMap.tiles[i, j].numberOfTraps = 0;
                    if (tileSprites.tileDefinitions[tileMap.tiles[i, j].index].type != TileType.Trap)
                    {
                        if (i > 0)
                        {
                            if (tileSprites.tileDefinitions[tileMap.tiles[i - 1, j].index].type == TileType.Trap)
                            {
                                tileMap.tiles[i, j].numberOfTraps += 1;
                            }

                            if (j > 0)
                            {
                                if (tileSprites.tileDefinitions[tileMap.tiles[i - 1, j - 1].index].type == TileType.Trap)
                                {
                                    tileMap.tiles[i, j].numberOfTraps += 1;
                                }
                            }

                            if (j < 9)
                            {
                                if (tileSprites.tileDefinitions[tileMap.tiles[i - 1, j + 1].index].type == TileType.Trap)
                                {
                                    tileMap.tiles[i, j].numberOfTraps += 1;
                                }
                            }
                        }

                        if (i < 11)
                        {
                            if (tileSprites.tileDefinitions[tileMap.tiles[i + 1, j].index].type == TileType.Trap)
                            {
                                tileMap.tiles[i, j].numberOfTraps += 1;
                            }

                            if (j > 0)
                            {
                                if (tileSprites.tileDefinitions[tileMap.tiles[i + 1, j - 1].index].type == TileType.Trap)
                                {
                                    tileMap.tiles[i, j].numberOfTraps += 1;
                                }
                            }

                            if (j < 9)
                            {
                                if (tileSprites.tileDefinitions[tileMap.tiles[i + 1, j + 1].index].type == TileType.Trap)
                                {
                                    tileMap.tiles[i, j].numberOfTraps += 1;
                                }
                            }
                        }

                        if (j > 0)
                        {
                            if (tileSprites.tileDefinitions[tileMap.tiles[i, j - 1].index].type == TileType.Trap)
                            {
                                tileMap.tiles[i, j].numberOfTraps += 1;
                            }
                        }

                        if (j < 9)
                        {
                            if (tileSprites.tileDefinitions[tileMap.tiles[i, j + 1].index].type == TileType.Trap)
                            {
                                tileMap.tiles[i, j].numberOfTraps += 1;
                            }
                        }
                    }
                }
            }

            // One run counter, reset for each column and row.
            byte trapCountInRow;
            // Digit and exit sprites come from the set for the current colorMode.
            SwappableTileSprites swappableTileSprites = tileSprites.swappableTileSprites[graphicsSettings.colorMode];
            // Builds column hints from row 0 upward, adding one entry per run of consecutive
            // traps. Example: traps at rows 1, 2, 3 and 6 give numberOfTraps [3, 1] and count 2. A
            // column of 10 has at most 5 runs, well under the 12 slots.
            for (int i = 0; i < TileMap.ColumnCount; i++)
            {
                nonogramHintColumns[i].count = 0;
                trapCountInRow = 0;
                for (int j = 0; j < TileMap.RowCount; j++)
                {
                    if (tileSprites.tileDefinitions[tileMap.tiles[i, j].index].type == TileType.Trap)
                    {
                        trapCountInRow += 1;
                    }
                    else
                    {
                        if (trapCountInRow > 0)
                        {
                            nonogramHintColumns[i].numberOfTraps[nonogramHintColumns[i].count] = trapCountInRow;
                            nonogramHintColumns[i].count += 1;
                            trapCountInRow = 0;
                        }
                    }
                }

                // Closes a run that reaches the last row, which the else branch never sees.
                if (trapCountInRow > 0)
                {
                    nonogramHintColumns[i].numberOfTraps[nonogramHintColumns[i].count] = trapCountInRow;
                    nonogramHintColumns[i].count += 1;
                }

                // The background's y scale becomes count * 2 - 1, for example 3 for two runs; with
                // no runs a null sprite hides it.
                if (nonogramHintColumns[i].count > 0)
                    {
                        nonogramHintColumns[i].backgroundSpriteRenderer.sprite = tileSprites.nonogramHintsBackground;
                        nonogramHintColumns[i].backgroundSpriteRenderer.transform.localScale = new Vector3(1F, nonogramHintColumns[i].count * 2 - 1, 1F);
                    }
                    else
                    {
                        nonogramHintColumns[i].backgroundSpriteRenderer.sprite = null;
                    }

                for (int j = 0; j < nonogramHintColumns[i].count; j++)
                {
                    nonogramHintColumns[i].spriteRenderers[j].sprite = swappableTileSprites.numbers[nonogramHintColumns[i].numberOfTraps[j]];
                }
                // Clears slots left over from an earlier Generate that had more runs.
                for (int j = nonogramHintColumns[i].count; j < 12; j++)
                {
                    nonogramHintColumns[i].spriteRenderers[j].sprite = null;
                }
            }

            // Row hints are built the same way, left to right along the row; at most 6 runs fit in
            // 12 columns.
            for (int i = 0; i < TileMap.RowCount; i++)
            {
                nonogramHintRows[i].count = 0;
                trapCountInRow = 0;
                for (int j = 0; j < TileMap.ColumnCount; j++)
                {
                    if (tileSprites.tileDefinitions[tileMap.tiles[j, i].index].type == TileType.Trap)
                    {
                        trapCountInRow += 1;
                    }
                    else
                    {
                        if (trapCountInRow > 0)
                        {
                            nonogramHintRows[i].numberOfTraps[nonogramHintRows[i].count] = trapCountInRow;
                            nonogramHintRows[i].count += 1;
                            trapCountInRow = 0;
                        }
                    }
                }

                if (trapCountInRow > 0)
                {
                    nonogramHintRows[i].numberOfTraps[nonogramHintRows[i].count] = trapCountInRow;
                    nonogramHintRows[i].count += 1;
                }

                if (nonogramHintRows[i].count > 0)
                    {
                        nonogramHintRows[i].backgroundSpriteRenderer.sprite = tileSprites.nonogramHintsBackground;
                        // Recentres the background on the filled slots: for count 2 it moves to x
                        // -2.75 with x scale 3, beside digits at x -2.5 and -1.5.
                        nonogramHintRows[i].backgroundSpriteRenderer.transform.position = new Vector3(-nonogramHintRows[i].count - 0.75F, i - 0.25F, 0F);
                        nonogramHintRows[i].backgroundSpriteRenderer.transform.localScale = new Vector3(nonogramHintRows[i].count * 2 - 1, 1F, 1F);
                    }
                    else
                    {
                        nonogramHintRows[i].backgroundSpriteRenderer.sprite = null;
                    }

                for (int j = 0; j < nonogramHintRows[i].count; j++)
                {
                    // Right-aligns the runs: run j goes to slot 12 - count + j, so the last run
                    // sits in slot 11 next to column 0 and the hint reads left to right. Count 2,
                    // for example, fills slots 10 and 11.
                    nonogramHintRows[i].spriteRenderers[12 - nonogramHintRows[i].count + j].sprite = swappableTileSprites.numbers[nonogramHintRows[i].numberOfTraps[j]];
                }
                // Clears the unused slots on the left.
                for (int j = 0; j < 12 - nonogramHintRows[i].count; j++)
                {
                    nonogramHintRows[i].spriteRenderers[j].sprite = null;
                }
            }

            // Because the first loop cleared isRevealed and isMarked, each tile takes the last
            // branch here and shows hiddenTile tinted by its colorIndex.
            for (int i = 0; i < TileMap.ColumnCount; i++)
            {
                for (int j = 0; j < TileMap.RowCount; j++)
                {
                    if (tileMap.tiles[i, j].isRevealed)
                    {
                        if (tileMap.tiles[i, j].isExit)
                        {
                            spriteRenderers[i, j].sprite = swappableTileSprites.exitTile;
                        }
                        else
                        {
                            if (tileMap.tiles[i, j].numberOfTraps == 0)
                            {
                                spriteRenderers[i, j].sprite = tileSprites.tileDefinitions[tileMap.tiles[i, j].index].sprites[graphicsSettings.colorMode];
                            }
                            else
                            {
                                spriteRenderers[i, j].sprite = swappableTileSprites.numbers[tileMap.tiles[i, j].numberOfTraps];
                            }
                        }

                        if (tileMap.tiles[i, j].isExit || tileSprites.tileDefinitions[tileMap.tiles[i, j].index].type == TileType.Trap || tileMap.tiles[i, j].numberOfTraps > 0)
                        {
                            spriteRenderers[i, j].color = Color.white;
                        }
                    }
                    else if (!tileMap.tiles[i, j].isRevealed)
                    {
                        if (tileMap.tiles[i, j].isMarked)
                        {
                            spriteRenderers[i, j].sprite = swappableTileSprites.markedTiles[tileMap.tiles[i, j].markIndex];
                            spriteRenderers[i, j].color = Color.white;
                        }
                        else if (!tileMap.tiles[i, j].isMarked)
                        {
                            spriteRenderers[i, j].sprite = tileSprites.hiddenTile;
                            spriteRenderers[i, j].color = tileSprites.colors[graphicsSettings.colorMode].colors[tileMap.tiles[i, j].colorIndex];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs every frame and redraws tiles from tileMap's flags, comparing each renderer's
        /// sprite with the one it should show so that unchanged tiles are left alone; a colorMode
        /// change forces a full redraw.
        /// </summary>
        private void Update()
        {
            SwappableTileSprites swappableTileSprites = tileSprites.swappableTileSprites[graphicsSettings.colorMode];

            // On a mode change only background tint and digit sprites are updated here; the colors
            // of the hint digit renderers are not touched.
            if (graphicsSettings.colorMode != previousColorMode)
            {
                var backgroundColor = tileSprites.colors[graphicsSettings.colorMode].colors[(int)TileColorIndex.Darkest];

                for (int i = 0; i < TileMap.ColumnCount; i++)
                {
                    nonogramHintColumns[i].backgroundSpriteRenderer.color = backgroundColor;
                    for (int j = 0; j < nonogramHintColumns[i].count; j++)
                    {
                        nonogramHintColumns[i].spriteRenderers[j].sprite = swappableTileSprites.numbers[nonogramHintColumns[i].numberOfTraps[j]];
                    }
                }

                for (int i = 0; i < TileMap.RowCount; i++)
                {
                    nonogramHintRows[i].backgroundSpriteRenderer.color = backgroundColor;
                    for (int j = 0; j < nonogramHintRows[i].count; j++)
                    {
                        // Uses the same right-aligned slots as Generate.
                        nonogramHintRows[i].spriteRenderers[12 - nonogramHintRows[i].count + j].sprite = swappableTileSprites.numbers[nonogramHintRows[i].numberOfTraps[j]];
                    }
                }
            }

            for (int i = 0; i < TileMap.ColumnCount; i++)
            {
                for (int j = 0; j < TileMap.RowCount; j++)
                {
                    if (tileMap.tiles[i, j].isRevealed)
                    {
                        // A revealed tile is redrawn when it still shows hiddenTile (just
                        // revealed), still carries a mark, or the mode changed; otherwise it keeps
                        // its sprite.
                        if (spriteRenderers[i, j].sprite == tileSprites.hiddenTile || tileMap.tiles[i, j].isMarked || previousColorMode != graphicsSettings.colorMode)
                        {
                            if (tileMap.tiles[i, j].isExit)
                            {
                                spriteRenderers[i, j].sprite = swappableTileSprites.exitTile;
                            }
                            else
                            {
                                if (tileMap.tiles[i, j].numberOfTraps == 0)
                                {
                                    // A free tile with no trap neighbours shows its definition
                                    // sprite for this mode in its palette tint; a trap, whose
                                    // count is 0, also lands here but is turned white below.
                                    spriteRenderers[i, j].sprite = tileSprites.tileDefinitions[tileMap.tiles[i, j].index].sprites[graphicsSettings.colorMode];
                                    spriteRenderers[i, j].color = tileSprites.colors[graphicsSettings.colorMode].colors[tileMap.tiles[i, j].colorIndex];
                                }
                                else
                                {
                                    spriteRenderers[i, j].sprite = swappableTileSprites.numbers[tileMap.tiles[i, j].numberOfTraps];
                                }
                            }

                            // Exit, trap and numbered tiles are drawn untinted in white.
                            if (tileMap.tiles[i, j].isExit || tileSprites.tileDefinitions[tileMap.tiles[i, j].index].type == TileType.Trap || tileMap.tiles[i, j].numberOfTraps > 0)
                            {
                                spriteRenderers[i, j].color = Color.white;
                            }

                            // Revealing a tile drops its mark, so the next frame does not redraw
                            // it again.
                            tileMap.tiles[i, j].isMarked = false;
                        }
                    }
                    else if (!tileMap.tiles[i, j].isRevealed)
                    {
                        // A marked hidden tile shows markedTiles[markIndex] in white; the sprite
                        // comparison skips tiles already showing it.
                        if (tileMap.tiles[i, j].isMarked && spriteRenderers[i, j].sprite != swappableTileSprites.markedTiles[tileMap.tiles[i, j].markIndex])
                        {
                            spriteRenderers[i, j].sprite = swappableTileSprites.markedTiles[tileMap.tiles[i, j].markIndex];
                            spriteRenderers[i, j].color = Color.white;
                        }
                        else if (!tileMap.tiles[i, j].isMarked && spriteRenderers[i, j].sprite != tileSprites.hiddenTile || previousColorMode != graphicsSettings.colorMode)
                        {
                            spriteRenderers[i, j].sprite = tileSprites.hiddenTile;
                            spriteRenderers[i, j].color = tileSprites.colors[graphicsSettings.colorMode].colors[tileMap.tiles[i, j].colorIndex];
                        }
                    }
                }
            }

            // Stored last, so every check above compares against the mode drawn on the previous
            // frame.
            previousColorMode = graphicsSettings.colorMode;
        }
    }
}
