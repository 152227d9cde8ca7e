/*
 * Checks the loaded game tables through the table manager and the tool helpers, the nickname
 * bad-word filter, and how one table loader handles malformed input. The first two tests enter the
 * main scene so the tables are loaded, while the third builds loaders directly with no game start.
 */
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
            // A JSON object instead of an array is rejected with the table's own exception type.
            Assert.Throws<ZTableException>(() => room.LoadTable("{\"id\": 1}"));
            // The repeated id 1 throws on the third row, a plain ArgumentException rather than the
            // table exception.
            Assert.Throws<ArgumentException>(() => room.LoadTable("[{\"id\": 1}, {\"id\": 2}, {\"id\": 1}]"));
            // The two rows parsed before the duplicate stay in entries.
            Assert.Equal(2, room.entries.Count);
            var house = new ZTableHouse();
            Assert.Throws<ZTableException>(() => house.LoadTable("not json"));
        }
    }
}
