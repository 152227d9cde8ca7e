using System.IO;
using System.Text.Json;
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

        [Fact]
        public void IntroMaskLetsTapsThroughOnlyInsideItsTouchableArea()
        {
            var mask = new GameObject("Mask").AddComponent<ZIntroMask>();
            var area = (RectTransform)new GameObject("Area").AddComponent(typeof(RectTransform));
            area.position = new Vector3(100, 100, 0);
            area.sizeDelta = new Vector2(50, 50);

            Assert.True(mask.IsRaycastLocationValid(new Vector2(100, 100), null));
            mask.TouchableArea = area;
            Assert.False(mask.IsRaycastLocationValid(new Vector2(110, 90), null));
            Assert.True(mask.IsRaycastLocationValid(new Vector2(200, 100), null));
            mask.TouchableArea = null;
            Assert.True(mask.IsRaycastLocationValid(new Vector2(110, 90), null));
        }
    }
}
