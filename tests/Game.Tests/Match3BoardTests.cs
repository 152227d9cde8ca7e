/*
 * Builds the board as the game does and records each EraseAction event as "TYPE x,y DIRECTION".
 * One group of tests checks the fitted layout numbers. The other injects touches through Input,
 * one frame each, and checks which actions come out.
 */
using System.Collections.Generic;
using TaldaVel;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The board view as the game loads it: the Game_Map_Board prefab with the board added, a
    /// 9x9 grid fitted into a 576x800 map area centred at (100, 50), and the UI camera mapping one
    /// screen pixel to one world unit.
    /// </summary>
    public class Match3BoardTests
    {
        Camera cam;
        ZEraseMapBoard board;
        readonly List<string> actions = new List<string>();

        void Load()
        {
            PlayerLoop.Reset();
            var camObj = new GameObject("UICamera");
            cam = camObj.AddComponent<Camera>();
            cam.orthographic = true;
            // An orthographic size of half the screen height makes the view exactly one screen
            // tall, so one pixel is one world unit.
            cam.orthographicSize = Screen.height * 0.5f;
            camObj.transform.position = new Vector3(0, 0, -100);
            camObj.AddComponent<ZUICamera>();

            board = ZEraseManager.Instance.LoadMapBoard<ZEraseMapBoard>();
            board.currentMapGrid.InitRoot(9, 9);
            var area = (RectTransform)new GameObject("mapArea", typeof(RectTransform)).transform;
            area.sizeDelta = new Vector2(576, 800);
            area.position = new Vector3(100, 50, 0);
            board.FixBoardIntoRect(area);

            var listener = new GameObject("listener").AddComponent<ZLogicBase>().GetEventComp();
            listener.Listen<GameEvents.EraseAction>(e => actions.Add(e.eventType + " " + e.coordinate.x + "," + e.coordinate.y + " " + e.direction));
            PlayerLoop.Frame();
        }

        Vector2 ScreenAt(int x, int y)
        {
            return cam.WorldToScreenPoint(board.Coordinate2WordPos(new ZCoordinate(x, y)));
        }

        static void Touch(Vector2 position, TouchPhase phase)
        {
            // Each touch gets its own frame, so the input board handles one phase at a time.
            Input.AddTouch(new Touch { fingerId = 0, position = position, phase = phase });
            PlayerLoop.Frame();
        }

        static void Wait(int frames)
        {
            for (int i = 0; i < frames; i++) PlayerLoop.Frame();
        }

        [Fact]
        public void ThePrefabGivesTheBoardItsGridGroundAndInput()
        {
            Load();
            Assert.NotNull(board.currentMapGrid);
            Assert.NotNull(board.currentMapGrid.groundView);
            Assert.NotNull(board.currentMapGrid.elementRoot);
            Assert.NotNull(board.GetComponentInChildren<ZEraseInputBoard>());
            Assert.Equal(ZEraseDefine.M3_Layer, board.gameObject.layer);
        }

        [Fact]
        public void CoordinatesMapToTheFittedBoard()
        {
            Load();
            // 9 cells of 128 units (1152) into 576 wide: half size, centred on the area.
            Assert.Equal(0.5f, board.contentScale, 3);
            Assert.Equal(new Vector3(100, 50, 0), board.transform.position);

            // Local cell centres are unscaled: (3·128+64, 4·128+64) = (448, 576).
            Assert.Equal(new Vector2(448, 576), board.Coordinate2Pos(new ZCoordinate(3, 4)));
            // Cell (0,0) lies at local 64, which is 512 below the centre at 576. Halved that is
            // -256, and adding the area's (100, 50) gives (-156, -206).
            Assert.Equal(new Vector3(-156, -206, 0), board.Coordinate2WordPos(new ZCoordinate(0, 0)));
            Assert.Equal(new Vector3(356, 306, 0), board.Coordinate2WordPos(new ZCoordinate(8, 8)));
            Assert.Equal(new Vector3(448, 576, 0), board.World2Local(board.Coordinate2WordPos(new ZCoordinate(3, 4))));
            Assert.Equal(new Vector3(576, 576, 0), board.GetMapBoardCenter());

            var corners = board.GetMapBoardRect();
            // The corners are the centre ± 288 (576 halved): x from -188 to 388, y from -238 to
            // 338.
            Assert.Equal(new Vector3(-188, -238, 0), corners[0]);
            Assert.Equal(new Vector3(-188, 338, 0), corners[1]);
            Assert.Equal(new Vector3(388, 338, 0), corners[2]);
            Assert.Equal(new Vector3(388, -238, 0), corners[3]);

            Assert.True(board.IsWorldPosOnBoard(new Vector3(100, 50, 0)));
            // x 400 is past the right edge at 388.
            Assert.False(board.IsWorldPosOnBoard(new Vector3(400, 50, 0)));
        }

        [Fact]
        public void TouchesOnTheBoardBecomeActionsOnItsCells()
        {
            Load();
            Touch(ScreenAt(3, 4), TouchPhase.Began);
            Touch(ScreenAt(3, 4), TouchPhase.Ended);
            Assert.Equal(new[] { "TAP 3,4 NONE" }, actions);

            actions.Clear();
            // The wait keeps this pair of taps from pairing with the earlier tap.
            Wait(20);
            Touch(ScreenAt(8, 8), TouchPhase.Began);
            Touch(ScreenAt(8, 8), TouchPhase.Ended);
            Touch(ScreenAt(8, 8), TouchPhase.Began);
            Touch(ScreenAt(8, 8), TouchPhase.Ended);
            // Each tap is reported, then the double tap once the second one ends.
            Assert.Equal(new[] { "TAP 8,8 NONE", "TAP 8,8 NONE", "DOUBLE_TAP 8,8 NONE" }, actions);

            actions.Clear();
            Wait(20);
            Touch(ScreenAt(0, 0), TouchPhase.Began);
            // A move of 40 px up and 3 px sideways is enough to drag, and the drag goes TOP from
            // the starting cell.
            Touch(ScreenAt(0, 0) + new Vector2(3, 40), TouchPhase.Moved);
            Touch(ScreenAt(0, 1), TouchPhase.Moved);
            Touch(ScreenAt(0, 1), TouchPhase.Ended);
            Assert.Equal(new[] { "DRAG 0,0 TOP" }, actions);

            // Off the board nothing is sent.
            actions.Clear();
            Wait(20);
            Vector2 off = cam.WorldToScreenPoint(new Vector3(500, 50, 0));
            Touch(off, TouchPhase.Began);
            Touch(off, TouchPhase.Ended);
            Assert.Empty(actions);
        }
    }
}
