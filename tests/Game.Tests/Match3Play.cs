using System.Collections.Generic;
using System.Reflection;
using TaldaVel;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>
    /// Plays levels headless, as the game drives the board: tables from Resources, a level's map
    /// from Levels/level_N, a controller without a view ticked one fixed step a frame.
    /// </summary>
    public static class Match3Play
    {
        static readonly string[] Tables = { "m3_element", "m3_msg", "m3_swap", "m3_score", "m3_level", "booster", "game_config" };

        /// <summary>
        /// A fresh player loop, the match-3 tables, and the board's random generator on seed.
        /// </summary>
        public static void Setup(int seed)
        {
            PlayerLoop.Reset();
            foreach (var key in Tables)
            {
                var text = Resources.Load<TextAsset>("Tables/0/" + key);
                if (text != null)
                    ZTableManager.Instance.LoadOneTable(key, text.text);
            }
            typeof(ZEraseRandom).GetField("_randomGen", BindingFlags.NonPublic | BindingFlags.Static)
                .SetValue(null, new ZConsistentRandom(seed));
            ZPatternHelper.Reset();
            ZErasePool.Instance.Clear();
        }

        public static ZEraseMapData LoadLevel(int level)
        {
            return JsonUtility.FromJson<ZEraseMapData>(Resources.Load<TextAsset>("Levels/level_" + level).text);
        }

        /// <summary>
        /// A map from rows of text, top row first: A-F normal pieces, '.' an empty cell, '#' a
        /// hole, '?' a random piece; ice marks '1'/'2' in the optional second grid. New pieces
        /// come from the top row with the given colours. The goal is `need` pieces of `goal`.
        /// </summary>
        public static ZEraseMapData Map(string[] rows, string drops = "ABCDE", string[] ice = null, int limit = 20, char goal = 'F', int need = 99)
        {
            var map = new ZEraseMapData();
            map.height = rows.Length;
            map.width = rows[0].Length;
            map.limit = limit;
            map.targets.Add(new ZEraseMapData.Target { name = "NORMAL_" + goal, count = need });
            var obj = new string[map.width * map.height];
            var iceLayer = new string[map.width * map.height];
            for (int y = 0; y < map.height; y++)
            {
                for (int x = 0; x < map.width; x++)
                {
                    char c = rows[map.height - 1 - y][x];
                    obj[y * map.width + x] = c == '.' ? "AIR" : c == '#' ? "NULL" : c == '?' ? "RANDOM" : "NORMAL_" + c;
                    char i = ice == null ? '.' : ice[map.height - 1 - y][x];
                    iceLayer[y * map.width + x] = i == '1' ? "ICE_1" : i == '2' ? "ICE_2" : "EMPTY";
                }
            }
            map.layers.Add(new ZEraseMapData.LayerData { layer = "OBJECT", elements = obj });
            if (ice != null)
                map.layers.Add(new ZEraseMapData.LayerData { layer = "ICE", elements = iceLayer });
            var creator = new ZEraseMapData.CreatorData();
            foreach (char c in drops)
                creator.elements.Add(new ZEraseMapData.KeyValue("NORMAL_" + c, 10));
            map.creators.Add(creator);
            for (int x = 0; x < map.width; x++)
                map.genPositions.Add(new ZEraseMapData.GenPos(x, map.height - 1, 0));
            return map;
        }

        public static ZEraseMapController Start(ZEraseMapData map, int levelId = 1)
        {
            var runtime = new ZEraseRuntimeData(levelId, new[] { map }, new string[0], new ZEraseMapExtraData(map));
            var controller = new ZEraseMapController(runtime, null, false);
            controller.Start();
            return controller;
        }

        public static void Frames(ZEraseMapController c, int n)
        {
            for (int i = 0; i < n; i++)
            {
                PlayerLoop.Frame();
                c.FixedUpdate();
                c.Update();
            }
        }

        /// <summary>
        /// Runs frames until the board waits for the player or the level has ended.
        /// </summary>
        public static void Settle(ZEraseMapController c, int maxFrames = 3000)
        {
            Frames(c, 1);
            for (int i = 0; i < maxFrames && !c.isWaitingForInput && !c.eraseRuntime.hasEnded; i++)
                Frames(c, 1);
        }

        public static ZEraseElement At(ZEraseMap map, int x, int y)
        {
            return map.GetElement(new ZCoordinate(x, y), ZElementLayer.OBJECT);
        }

        public static List<int> Ids(ZEraseMap map)
        {
            var ids = new List<int>();
            for (int x = 0; x < map.width; x++)
                for (int y = 0; y < map.height; y++)
                    if (At(map, x, y) != null)
                        ids.Add(At(map, x, y).id);
            return ids;
        }
    }
}
