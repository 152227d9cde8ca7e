using System;
using Xunit;

namespace Game.Tests
{
    public class TableTests
    {
        [Fact]
        public void TheStartLoadsEveryTableAndTheToolsAnswerFromThem()
        {
            GameHost.EnterMain();
            var tables = ZTableManager.Instance;
            Assert.Equal(1000, tables.GetGameConfigByID(1).InitCoin);
            Assert.NotNull(tables.GetHouseByID(1));
            Assert.NotEmpty(tables.GetM3Level().entries);
            Assert.NotNull(tables.GetBoosterByID("in_one_erase"));
            Assert.NotNull(tables.GetStringByID("TID_UI_CONFIRM"));
            Assert.Equal(4, ZGameTableTools.DailyTaskOpenLevel());
        }

        [Fact]
        public void BadWordsAreFoundInsideWordsUnlessStrictWhichMustMatchAWholeWord()
        {
            GameHost.EnterMain();
            Assert.True(ZGameTableTools.IsNickNameBadWord("bullshit"));
            Assert.True(ZGameTableTools.IsNickNameBadWord("kick ass"));
            Assert.False(ZGameTableTools.IsNickNameBadWord("classy"));
            Assert.False(ZGameTableTools.IsNickNameBadWord("Lucky Anna"));
        }

        [Fact]
        public void ATableThatIsNotAnArrayOrRepeatsAnIdFailsAndKeepsTheRowsBeforeIt()
        {
            var room = new ZTableRoom();
            Assert.Throws<ZTableException>(() => room.LoadTable("{\"id\": 1}"));
            Assert.Throws<ArgumentException>(() => room.LoadTable("[{\"id\": 1}, {\"id\": 2}, {\"id\": 1}]"));
            Assert.Equal(2, room.entries.Count);
            var house = new ZTableHouse();
            Assert.Throws<ZTableException>(() => house.LoadTable("not json"));
        }

        [Fact]
        public void TypedFieldsKeepTheirValueWhenMissingAndTextRoundTripsEscaped()
        {
            var json = JSONObject.Create("{\"n\": 1700000000000, \"f\": 2.5, \"i\": 7, \"s\": \"a\\\"b\\nc\"}", -2, false, false);
            int i = -1, missing = 42;
            float f = 0;
            string s = null;
            Assert.True(json.GetField(ref i, "i", null));
            Assert.False(json.GetField(ref missing, "absent", null));
            Assert.True(json.GetField(ref f, "f", null));
            json.GetFieldUnescape(ref s, "s", string.Empty);
            Assert.Equal(7, i);
            Assert.Equal(42, missing);
            Assert.Equal(2.5f, f);
            Assert.Equal(1700000000000L, json.GetField("n").i);
            Assert.Equal("a\"b\nc", s);

            var copy = JSONObject.obj;
            copy.SetFieldEscape("t", s);
            string back = null;
            JSONObject.Create(copy.ToString(), -2, false, false).GetFieldUnescape(ref back, "t", string.Empty);
            Assert.Equal(s, back);
        }
    }
}
