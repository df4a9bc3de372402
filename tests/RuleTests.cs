/*
 * Checks the rules behind the jobs over many cases: random board starts, the score a floor earns,
 * and reading settings from the newer or the older file.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace IxdaRel
{
    // The rules the jobs rest on, related cases together.
    public class RuleTests : Play
    {
        [Fact]
        public void EveryBoardKeepsTheRulesWhereverItStarts()
        {
            Load();
            // 300 random starts are regenerated on one scene, each checked with AssertBoardRules.
            for (int i = 0; i < 300; i++) {
                Vector2Int start = new Vector2Int(Random.Range(0, 12), Random.Range(0, 10));
                scene.tileMapController.Generate(start);
                AssertBoardRules(start);
            }
        }

        [Fact]
        public void OddFloorsEarnNothingAndFloorsDivisibleByTenEarnTwo()
        {
            Load();
            // Leaving floor 2 reaches odd floor 3, which earns nothing, so no score file is
            // written.
            scene.player.floor = 2;
            TakeExit();
            Assert.Equal(0, scene.persistentScores.originalModePoints);
            Assert.False(File.Exists(DataFile("Play.txt")));
            // Leaving floor 9 reaches floor 10, which earns two.
            scene.player.floor = 9;
            TakeExit();
            Assert.Equal("*2", Scene.Hud(scene.scoreUI));
            Assert.Equal("2", File.ReadAllText(DataFile("Play.txt")).Trim());
        }

        [Theory]
        [InlineData("Settings-1-1-0.txt", "1\nTrue\nFalse\n105\n107\n106\n108\n113\n27\n122\n120\n7\n", "I K J L Q Escape Z X")]
        [InlineData("Settings.txt", "1\nTrue\nFalse\n105\n107\n106\n108\n113\n27\n", "I K J L Q Escape Alpha1 Alpha2")]
        [InlineData("Settings.txt", "1\nTrue\n", "UpArrow DownArrow LeftArrow RightArrow Return Escape Alpha1 Alpha2")]
        public void SettingsAreReadFromTheNewFileOrTheOlderOne(string file, string text, string keys)
        {
            // The newer file gives all eight keys; the older one gives six, with Alpha1 and Alpha2
            // as the last two, or none when it has only two lines, and then the default keys are
            // used.
            File.WriteAllText(DataFile(file), text);
            Load();
            Assert.Equal((1, true), (scene.graphicsSettings.colorMode, scene.graphicsSettings.isScaleModeOn));
            Assert.Equal(keys.StartsWith("Up"), scene.inputSettings.shouldUseDefaultMoveKeys);
            Assert.Equal(keys, string.Join(" ", Enumerable.Range(0, 8).Select(i => scene.inputSettings.GetKeyCode((short)i))));
        }
    }
}
