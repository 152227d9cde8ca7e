using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class M3DialogTests
    {
        [Theory]
        [InlineData("Game_Dialog", "TaldaVel.ZEraseGameDialog")]
        [InlineData("Game_Start_Dialog", "ZM3PregameDialog")]
        [InlineData("Game_Lose_Restart_Dialog", "ZM3GameRestartDialog")]
        [InlineData("Game_Target_Display_Dialog", "TaldaVel.ZM3GameTargetDisplayDialog")]
        [InlineData("Game_Buy_Booster_Dialog", "ZM3BuyBoosterDialog")]
        [InlineData("Game_Settings_Dialog", "ZM3GameSettingsDialog")]
        [InlineData("Game_End_Confirm_Dialog", "ZM3EndGameDialog")]
        [InlineData("Game_Continue_Dialog", "ZM3GameContinueDialog")]
        [InlineData("Game_Level_Complete_Dialog", "TaldaVel.ZM3GameLevelCompleteDialog")]
        [InlineData("Game_Success_Dialog", "TaldaVel.ZM3GameSuccessDialog")]
        public void EachMatch3DialogHasAPrefabNamingItsComponent(string dialog, string component)
        {
            string path = Path.Combine(Resources.root, "Dialogs", dialog + ".prefab");
            var template = Prefab.Read(path);
            Assert.NotNull(template);
            using (var doc = JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
            {
                var first = doc.RootElement.GetProperty("components")[0];
                Assert.Equal(component, first.ValueKind == JsonValueKind.String ? first.GetString() : first.GetProperty("type").GetString());
            }
        }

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
