/*
 * Loads the level table from its resource text and checks that every row names a map, that each
 * comma-separated page loads as a TextAsset, and that level 1 points to Levels/level_1.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class M3DialogTests
    {
        [Fact]
        public void EveryLevelRowNamesMapPagesThatLoad()
        {
            var table = new ZTableM3Level();
            table.LoadTable(Resources.Load<TextAsset>("Tables/0/m3_level").text);
            Assert.NotEmpty(table.entries);
            foreach (var entry in table.entries)
            {
                Assert.False(string.IsNullOrEmpty(entry.Map));
                foreach (var page in entry.Map.Split(','))
                    Assert.NotNull(Resources.Load<TextAsset>(page.Trim()));
            }
            Assert.Equal("Levels/level_1", table.GetEntryByID(1).Map);
        }
    }
}
