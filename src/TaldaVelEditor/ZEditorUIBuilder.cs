/*
 * Builds the fixed option lists for the editor's object, overlay, drop-configuration and ZLvTarget
 * menus. Each entry pairs a Chinese display label with an enum value. Every method creates and
 * returns a new list on each call, so a caller may change what it gets without affecting later
 * results. BuildObjectMenu returns one Editor_Element_Group per category, and each of its nine
 * groups has a matching BuildObject...Menu method that lists that group's ZElementName values.
 * Cirrus, ice, drop configuration and the two target kinds have their own builders.
 */
using System.Collections.Generic;
using TaldaVel;

namespace TaldaVelEditor
{
    // 层级/元素/菜单的构建工具
    public static class ZEditorUIBuilder
    {
        /// <summary>
        /// Entries are added in the same order as the nine per-group builder methods that follow,
        /// from Cell to Other.
        /// </summary>
        public static GuiList<Editor_Element_Group> BuildObjectMenu()
        {
            GuiList<Editor_Element_Group> menus = new GuiList<Editor_Element_Group>();
            // Every GuiList.Add call in this class passes false and an empty string as its last
            // two arguments, except the first two entries of BuildNormalTarget.
            menus.Add("格子", Editor_Element_Group.Cell, false, string.Empty);
            menus.Add("普通元素", Editor_Element_Group.Normal, false, string.Empty);
            menus.Add("合成元素", Editor_Element_Group.Booster, false, string.Empty);
            menus.Add("能量炸弹", Editor_Element_Group.EnergyBomb, false, string.Empty);
            menus.Add("收集品", Editor_Element_Group.Collection, false, string.Empty);
            menus.Add("石头", Editor_Element_Group.Stone, false, string.Empty);
            menus.Add("灯泡", Editor_Element_Group.Bulb, false, string.Empty);
            menus.Add("汉诺塔", Editor_Element_Group.Hanoi, false, string.Empty);
            menus.Add("其他", Editor_Element_Group.Other, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// Lists only the four special ZElementName values NULL, AIR, EMPTY and RANDOM for the Cell
        /// group, with no concrete element among them.
        /// </summary>
        public static GuiList<ZElementName> BuildObjectCellMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("挖空", ZElementName.NULL, false, string.Empty);
            menus.Add("穿透", ZElementName.AIR, false, string.Empty);
            menus.Add("没元素", ZElementName.EMPTY, false, string.Empty);
            menus.Add("随机", ZElementName.RANDOM, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// The same A–F suffixes appear in BuildObjectEnergyBombMenu, in BuildDropCfg and, as
        /// ZLvTarget values, in BuildNormalTarget, so these lists are kept parallel by hand.
        /// </summary>
        public static GuiList<ZElementName> BuildObjectNormalMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("蓝色A", ZElementName.NORMAL_A, false, string.Empty);
            menus.Add("黄色B", ZElementName.NORMAL_B, false, string.Empty);
            menus.Add("白色C", ZElementName.NORMAL_C, false, string.Empty);
            menus.Add("绿色D", ZElementName.NORMAL_D, false, string.Empty);
            menus.Add("红色E", ZElementName.NORMAL_E, false, string.Empty);
            menus.Add("紫色F", ZElementName.NORMAL_F, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// Five booster values; BuildDropCfg repeats the same five in the same order.
        /// </summary>
        public static GuiList<ZElementName> BuildObjectBoosterMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("横消", ZElementName.LINE_H, false, string.Empty);
            menus.Add("纵消", ZElementName.LINE_V, false, string.Empty);
            menus.Add("炸弹", ZElementName.BOMB, false, string.Empty);
            menus.Add("同色消", ZElementName.COLOR_ERASE, false, string.Empty);
            menus.Add("田字消", ZElementName.SQUARE_ERASE, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// One energy bomb per colour, in the same A–F order as BuildObjectNormalMenu.
        /// </summary>
        public static GuiList<ZElementName> BuildObjectEnergyBombMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("蓝色炸弹", ZElementName.ENERGYBOMB_A, false, string.Empty);
            menus.Add("黄色炸弹", ZElementName.ENERGYBOMB_B, false, string.Empty);
            menus.Add("白色炸弹", ZElementName.ENERGYBOMB_C, false, string.Empty);
            menus.Add("绿色炸弹", ZElementName.ENERGYBOMB_D, false, string.Empty);
            menus.Add("红色炸弹", ZElementName.ENERGYBOMB_E, false, string.Empty);
            menus.Add("紫色炸弹", ZElementName.ENERGYBOMB_F, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// The three collection values come first, then the _GEN1 and _GEN2 variants of each
        /// collection, ordered by collection number.
        /// </summary>
        public static GuiList<ZElementName> BuildObjectCollectionMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("收集品1", ZElementName.COLLECTION1, false, string.Empty);
            menus.Add("收集品2", ZElementName.COLLECTION2, false, string.Empty);
            menus.Add("收集品3", ZElementName.COLLECTION3, false, string.Empty);
            // The "生成a-b" labels follow COLLECTIONa_GENb, so label numbers have to be kept in step
            // with the enum names when entries are added.
            menus.Add("生成1-1", ZElementName.COLLECTION1_GEN1, false, string.Empty);
            menus.Add("生成1-2", ZElementName.COLLECTION1_GEN2, false, string.Empty);
            menus.Add("生成2-1", ZElementName.COLLECTION2_GEN1, false, string.Empty);
            menus.Add("生成2-2", ZElementName.COLLECTION2_GEN2, false, string.Empty);
            menus.Add("生成3-1", ZElementName.COLLECTION3_GEN1, false, string.Empty);
            menus.Add("生成3-2", ZElementName.COLLECTION3_GEN2, false, string.Empty);
            return menus;
        }

        public static GuiList<ZElementName> BuildObjectStoneMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("石头1", ZElementName.STONE_L1, false, string.Empty);
            menus.Add("石头2", ZElementName.STONE_L2, false, string.Empty);
            return menus;
        }

        public static GuiList<ZElementName> BuildObjectBulbMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("灯泡1", ZElementName.BULB_1, false, string.Empty);
            menus.Add("灯泡2", ZElementName.BULB_2, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// Three HANOI levels, listed in the same order in BuildDropCfg.
        /// </summary>
        public static GuiList<ZElementName> BuildObjectHanoiMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("汉诺塔1", ZElementName.HANOI_L1, false, string.Empty);
            menus.Add("汉诺塔2", ZElementName.HANOI_L2, false, string.Empty);
            menus.Add("汉诺塔3", ZElementName.HANOI_L3, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// Each label is free text and the enum value is what identifies the entry; the first entry
        /// carries ZElementName.DIAMOND.
        /// </summary>
        public static GuiList<ZElementName> BuildObjectOtherMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("勺子", ZElementName.DIAMOND, false, string.Empty);
            menus.Add("轮胎", ZElementName.TIRE, false, string.Empty);
            menus.Add("气球", ZElementName.BALLOON, false, string.Empty);
            menus.Add("金币", ZElementName.COIN, false, string.Empty);
            menus.Add("面包机", ZElementName.BREAD_MACHINE, false, string.Empty);
            menus.Add("蛋糕盘", ZElementName.DISH, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// Three cirrus levels, then a final entry labelled 删除 that carries ZElementName.EMPTY
        /// instead of a layer value, so in this list EMPTY is the removal choice.
        /// </summary>
        public static GuiList<ZElementName> BuildCirrusMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("藤蔓1", ZElementName.CIRRUS_L1, false, string.Empty);
            menus.Add("藤蔓2", ZElementName.CIRRUS_L2, false, string.Empty);
            menus.Add("藤蔓3", ZElementName.CIRRUS_L3, false, string.Empty);
            menus.Add("删除", ZElementName.EMPTY, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// Same shape as the cirrus menu: two ICE layers followed by a 删除 entry mapped to EMPTY.
        /// </summary>
        public static GuiList<ZElementName> BuildIceMenu()
        {
            GuiList<ZElementName> menus = new GuiList<ZElementName>();
            menus.Add("蜂蜜1层", ZElementName.ICE_1, false, string.Empty);
            menus.Add("蜂蜜2层", ZElementName.ICE_2, false, string.Empty);
            menus.Add("删除", ZElementName.EMPTY, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// A plain List of DropCfgItem rather than a GuiList, where each item takes a label, a
        /// ZElementName and a numeric string. Only the six normal colours are built with "1"; the
        /// other twenty entries use "0".
        /// </summary>
        public static List<DropCfgItem> BuildDropCfg()
        {
            List<DropCfgItem> menus = new List<DropCfgItem>();
            menus.Add(new DropCfgItem("蓝色", ZElementName.NORMAL_A, "1"));
            menus.Add(new DropCfgItem("黄色", ZElementName.NORMAL_B, "1"));
            menus.Add(new DropCfgItem("白色", ZElementName.NORMAL_C, "1"));
            menus.Add(new DropCfgItem("绿色", ZElementName.NORMAL_D, "1"));
            menus.Add(new DropCfgItem("红色", ZElementName.NORMAL_E, "1"));
            menus.Add(new DropCfgItem("紫色", ZElementName.NORMAL_F, "1"));
            menus.Add(new DropCfgItem("蓝炸弹", ZElementName.ENERGYBOMB_A, "0"));
            menus.Add(new DropCfgItem("黄炸弹", ZElementName.ENERGYBOMB_B, "0"));
            menus.Add(new DropCfgItem("白炸弹", ZElementName.ENERGYBOMB_C, "0"));
            menus.Add(new DropCfgItem("绿炸弹", ZElementName.ENERGYBOMB_D, "0"));
            menus.Add(new DropCfgItem("红炸弹", ZElementName.ENERGYBOMB_E, "0"));
            menus.Add(new DropCfgItem("紫炸弹", ZElementName.ENERGYBOMB_F, "0"));
            menus.Add(new DropCfgItem("横消", ZElementName.LINE_H, "0"));
            menus.Add(new DropCfgItem("竖消", ZElementName.LINE_V, "0"));
            menus.Add(new DropCfgItem("炸弹", ZElementName.BOMB, "0"));
            menus.Add(new DropCfgItem("同色消", ZElementName.COLOR_ERASE, "0"));
            menus.Add(new DropCfgItem("田字消", ZElementName.SQUARE_ERASE, "0"));
            menus.Add(new DropCfgItem("金币", ZElementName.COIN, "0"));
            // ICE_1 here is the same value the ice menu lists as its first layer, under a
            // different label.
            menus.Add(new DropCfgItem("冰块", ZElementName.ICE_1, "0"));
            menus.Add(new DropCfgItem("石头1", ZElementName.STONE_L1, "0"));
            menus.Add(new DropCfgItem("石头2", ZElementName.STONE_L2, "0"));
            menus.Add(new DropCfgItem("汉诺塔1", ZElementName.HANOI_L1, "0"));
            menus.Add(new DropCfgItem("汉诺塔2", ZElementName.HANOI_L2, "0"));
            menus.Add(new DropCfgItem("汉诺塔3", ZElementName.HANOI_L3, "0"));
            // The two JELLY values appear only in this list and in no object menu of this class.
            menus.Add(new DropCfgItem("果冻1(概率)", ZElementName.JELLY_L1, "0"));
            menus.Add(new DropCfgItem("果冻2(概率)", ZElementName.JELLY_L2, "0"));
            return menus;
        }

        /// <summary>
        /// Only the first two colour targets are built with true and "10"; the other four use false
        /// and an empty string.
        /// </summary>
        public static GuiList<ZLvTarget> BuildNormalTarget()
        {
            GuiList<ZLvTarget> menus = new GuiList<ZLvTarget>();
            menus.Add("蓝色", ZLvTarget.NORMAL_A, true, "10");
            menus.Add("黄色", ZLvTarget.NORMAL_B, true, "10");
            menus.Add("白色", ZLvTarget.NORMAL_C, false, string.Empty);
            menus.Add("绿色", ZLvTarget.NORMAL_D, false, string.Empty);
            menus.Add("红色", ZLvTarget.NORMAL_E, false, string.Empty);
            menus.Add("紫色", ZLvTarget.NORMAL_F, false, string.Empty);
            return menus;
        }

        /// <summary>
        /// Several of these share names with ZElementName values (DIAMOND, BALLOON, COIN, TIRE),
        /// but they belong to the separate ZLvTarget enum.
        /// </summary>
        public static GuiList<ZLvTarget> BuildSpecialTarget()
        {
            GuiList<ZLvTarget> menus = new GuiList<ZLvTarget>();
            menus.Add("沙地", ZLvTarget.SAND, false, string.Empty);
            menus.Add("钻石", ZLvTarget.DIAMOND, false, string.Empty);
            menus.Add("果酱", ZLvTarget.JAM, false, string.Empty);
            menus.Add("气球", ZLvTarget.BALLOON, false, string.Empty);
            menus.Add("金币", ZLvTarget.COIN, false, string.Empty);
            menus.Add("轮胎", ZLvTarget.TIRE, false, string.Empty);
            menus.Add("灯泡", ZLvTarget.BULB, false, string.Empty);
            menus.Add("盆栽", ZLvTarget.PLANT, false, string.Empty);
            return menus;
        }
    }
}
