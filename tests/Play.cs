/*
 * Base class for the scene tests: it gives each test its own data folder, builds the scene, feeds
 * it commands, and reads tiles and sprites back by name. TileAt reads and writes
 * scene.tileMap.tiles in place, so SetTile can fix a tile before a move. AssertBoardRules checks a
 * freshly generated board by recomputing the safe start, exit distance, reachability, neighbour
 * counts and row and column hints from the tiles themselves. Tests run one at a time because the
 * engine, input and data folder are static.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxdaRel
{
    // Each test plays the scene that example/ builds, with its data folder in a new temporary one.
    public abstract class Play
    {
        protected Scene scene;

        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets an empty temporary data
        /// folder.
        /// </summary>
        protected Play() => Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;

        protected static string DataFile(string name) => Path.Combine(Application.persistentDataPath, name);

        protected void Load()
        {
            scene = new Scene();
            scene.Idle();
        }

        protected void Run(params string[] lines)
        {
            foreach (string line in lines) {
                // The command line is the assertion message, so a refused command names itself.
                Assert.True(scene.Command(line), line);
            }
        }

        /// <summary>
        /// A ref return, so assigning to it replaces the array element itself rather than a copy.
        /// </summary>
        protected ref Tile TileAt(int x, int y) => ref scene.tileMap.tiles[x, y];

        // A known tile: free (0) or a trap (2), unmarked, not the exit.
        protected void SetTile(int x, int y, byte index, bool isExit = false) => TileAt(x, y) = new Tile { index = index, isExit = isExit };

        protected (int x, int y) PlayerPoint => ((int)scene.playerRenderer.transform.position.x, (int)scene.playerRenderer.transform.position.y);

        protected static SpriteRenderer Renderer(string name) => Engine.Components.OfType<SpriteRenderer>().First(r => r.name == name);

        /// <summary>
        /// Null when the renderer has no sprite, which is how an empty hint slot reads.
        /// </summary>
        protected static string SpriteAt(string name) => Renderer(name).sprite?.name;

        protected static string TileSprite(int x, int y) => SpriteAt($"Tile Sprite {x} {y}");

        /// <summary>
        /// Points off the board count as no trap, so the start and neighbour checks can look past
        /// the edges.
        /// </summary>
        protected bool IsTrap(int x, int y) => x >= 0 && y >= 0 && x < TileMap.ColumnCount && y < TileMap.RowCount && scene.tileSprites.tileDefinitions[TileAt(x, y).index].type == TileType.Trap;

        // The runs of traps along a row or column, as its hints should show them.
        static List<int> Runs(IEnumerable<bool> traps)
        {
            // Example: trap, trap, free, trap, free, free gives 1, 2, then a new 0, then 1, then a
            // new 0; the last free adds nothing because the run is 0, and dropping zeros leaves 2,
            // 1.
            List<int> runs = new List<int> { 0 };
            foreach (bool trap in traps) {
                if (trap) {
                    runs[^1]++;
                } else if (runs[^1] > 0) {
                    runs.Add(0);
                }
            }
            return runs.Where(run => run > 0).ToList();
        }

        // The rules every board keeps after Generate(start).
        protected void AssertBoardRules(Vector2Int start)
        {
            // No trap may lie in the 3×3 square around the start.
            for (int x = start.x - 1; x <= start.x + 1; x++) {
                for (int y = start.y - 1; y <= start.y + 1; y++) {
                    Assert.False(IsTrap(x, y), $"trap beside the start at {x},{y}");
                }
            }
            // 120 is 12 × 10 points, with x = i % 12 and y = i / 12; Single also demands exactly
            // one exit.
            Vector2Int exit = Enumerable.Range(0, 120).Select(i => new Vector2Int(i % 12, i / 12)).Single(p => TileAt(p.x, p.y).isExit);
            // The exit must be at least 4 tiles from the start on both axes.
            Assert.True(Mathf.Abs(exit.x - start.x) >= 4 && Mathf.Abs(exit.y - start.y) >= 4, $"exit {exit.x},{exit.y} too close");

            // Breadth-first search over orthogonal steps on non-trap tiles; the exit must be among
            // the reached points.
            HashSet<Vector2Int> reached = new HashSet<Vector2Int> { start };
            Queue<Vector2Int> queue = new Queue<Vector2Int>(reached);
            while (queue.Count > 0) {
                Vector2Int p = queue.Dequeue();
                foreach (Vector2Int next in new[] { new Vector2Int(p.x + 1, p.y), new Vector2Int(p.x - 1, p.y), new Vector2Int(p.x, p.y + 1), new Vector2Int(p.x, p.y - 1) }) {
                    if (next.x >= 0 && next.y >= 0 && next.x < 12 && next.y < 10 && !IsTrap(next.x, next.y) && reached.Add(next)) {
                        queue.Enqueue(next);
                    }
                }
            }
            Assert.Contains(exit, reached);

            for (int x = 0; x < 12; x++) {
                for (int y = 0; y < 10; y++) {
                    if (!IsTrap(x, y)) {
                        // The 3×3 loop also visits the tile itself, which adds 0 because only
                        // non-trap tiles are checked.
                        int neighbours = 0;
                        for (int dx = -1; dx <= 1; dx++) {
                            for (int dy = -1; dy <= 1; dy++) {
                                neighbours += IsTrap(x + dx, y + dy) ? 1 : 0;
                            }
                        }
                        Assert.Equal(neighbours, TileAt(x, y).numberOfTraps);
                    }
                }
            }

            for (int x = 0; x < 12; x++) {
                List<int> runs = Runs(Enumerable.Range(0, 10).Select(y => IsTrap(x, y)));
                // Each run must be 1 to 9; a column's hint slots read its runs in order, then
                // empty slots up to 12.
                Assert.All(runs, run => Assert.InRange(run, 1, 9));
                Assert.Equal(runs.Select(run => run.ToString()).Concat(Enumerable.Repeat<string>(null, 12 - runs.Count)), Enumerable.Range(0, 12).Select(j => SpriteAt($"Hint Column {x} {j}")));
            }
            for (int y = 0; y < 10; y++) {
                List<int> runs = Runs(Enumerable.Range(0, 12).Select(x => IsTrap(x, y)));
                Assert.All(runs, run => Assert.InRange(run, 1, 9));
                // Row hints go the other way: empty slots first, runs last.
                Assert.Equal(Enumerable.Repeat<string>(null, 12 - runs.Count).Concat(runs.Select(run => run.ToString())), Enumerable.Range(0, 12).Select(j => SpriteAt($"Hint Row {y} {j}")));
            }
        }

        // Puts the exit beside the player and steps onto it.
        protected void TakeExit()
        {
            // Goes right unless the player is on the last column, then left.
            int x = PlayerPoint.x < TileMap.ColumnCount - 1 ? PlayerPoint.x + 1 : PlayerPoint.x - 1;
            SetTile(x, PlayerPoint.y, 0, isExit: true);
            Run(x > PlayerPoint.x ? "D" : "A");
        }
    }
}
