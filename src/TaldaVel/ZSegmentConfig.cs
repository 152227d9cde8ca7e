/*
 * Holds the timing and motion constants for the erase flow as public fields that can be edited in
 * the Unity inspector. Most durations are counted in segments, and one segment lasts SecPerSeg
 * seconds. ZStableUtil reads these values through ZEraseConfig.segConfig.
 */
using UnityEngine;

namespace TaldaVel
{
    public class ZSegmentConfig : MonoBehaviour
    {
        [Header("普通元素消除时间")]
        public uint Normal_Element_Erase_Seg = 10;

        [Header("通用元素消除时间")]
        public uint Common_Element_Erase_Seg = 20;

        [Header("[关内道具]锤子动画时间")]
        public uint Hammer_Animation_Seg = 30;

        /// <summary>
        /// Added to Shuff_Animation_Seg in ZStableUtil.ShuffleAniamtion, so with the defaults the
        /// board is blocked for 30 + 100 = 130 segments after a shuffle.
        /// </summary>
        [Header("[关内道具]Shuff动画等待时间")]
        public uint Shuff_Animation_Waite_Seg = 30;

        [Header("[关内道具]Shuff动画时间")]
        public uint Shuff_Animation_Seg = 100;

        [Header("[田字消]飞机动画时间")]
        public uint Square_Plane_Seg = 100;

        [Header("道具合成时间")]
        public uint Combie_Special_Seg = 15;

        [Header("果酱生成提前(保证果酱蔓延)")]
        public uint JAM_GEN_PRE_SEG = 2;
        
        [Header("果酱生成动画时间")]
        public uint JAM_GEN_SEG = 36;

        [Header("[掉落物生成机]掉落物飞行时间")]
        public uint Collection_Fly_Seg = 10u;

        [Header("[掉落物生成机]最小占位时间")]
        public uint Collection_Min_Block_Seg = 20u;

        /// <summary>
        /// The three fall values are signed ints, unlike the unsigned segment counts around them.
        /// </summary>
        [Header("[掉落相关] 基础速度")]
        public int FALL_INIT_SPEED = 30;

        [Header("[掉落相关] 最大速度")]
        public int FALL_MAX_SPEED = 110;

        [Header("[掉落相关] 加速度")]
        public int FALL_ACCELERATION = 30;

        [Header("[掉落相关] 掉落检查间隔")]
        public uint FALL_INTERVAL = 2;

        [Header("[行列消除] 消除间隔")]
        public uint LINE_ERASE_GAP_SEG = 2;

        [Header("[行列消除] 消除等待")]
        public uint LINE_ERASE_WAIT_SEG = 15u;

        [Header("[行列消除] 最小占位时间")]
        public uint LINE_ERASE_MIN_BLOCK_SEG = 15u;

        /// <summary>
        /// Unlike the segment fields, this delay is a float, so it reads as seconds rather than a
        /// segment count.
        /// </summary>
        [Header("[行列消除] 导弹消失等待时间")]
        public float LINE_ERASE_EFFECT_REMOVE_DELAY = 0.5f;

        [Header("[行列消除] 导弹出界格子数量")]
        public int LINE_ERASE_EFFECT_OUT = 5;

        [Header("[行列消除] 三横三竖消除等待")]
        public uint LINE_ERASE_THREE_WAIT_SEG = 15u;

        [Header("[行列消除] 三横三竖间隔")]
        public uint LINE_ERASE_THERR_INTERVAL = 20;
        
        [Header("[炸弹消除] 最小占位时间")] 
        public uint BOMB_ERASE_MIN_BLOCK_SEG = 15u;

        [Header("[炸弹消除] 消除间隔")]
        public uint BOMB_ERASE_GAP_SEG = 2u;

        [Header("[炸弹消除] 双炸弹延时")]
        public uint BOMB_ERASE_SUPER_BOMB_DELAY = 10u;

        [Header("[同色消除] 射线开始延时时间")]
        public uint MAGIC_ERASE_RAY_DELAY = 10u;

        [Header("[同色消除] 射线间隔")]
        public uint MAGIC_ERASE_RAY_INTERVAL = 2u;

        [Header("[同色消除] 射线速度")]
        public uint MAGIC_ERASE_RAY_SPEED = 4;

        [Header("[同色消除] 射线最长运行时间")]
        public uint MAGIC_ERASE_RAY_MAX_SEG = 40u;

        [Header("[同色消除] 最小占位时间")]
        public uint MAGIC_ERASE_MIN_BLOCK_SEG = 20u;

        [Header("[同色消除] 动画完成后等待时间")]
        public uint MAGIC_ERASE_FINISH_DELAY_SEG = 10u;

        [Header("[全屏消除] 消除间隔")]
        public uint FULLSCREEN_ERASE_INTERVAL = 2u;

        [Header("[全屏消除] 最小占位时间")]
        public uint FULLSCREEN_ERASE_BLOCK = 15u;

        [Header("[蜂蜜] 消除占位时间")]
        public uint HONEY_ERASE_MIN_BLOCK_SEG = 20u;

        /// <summary>
        /// ZStableUtil.StablizeDropDone casts this to int and blocks the diamond's cell for that
        /// many segments, 12 by default, while it is erased.
        /// </summary>
        [Header("[蜂蜜罐] 消除占位时间")]
        public uint DIAMOND_ERASE_MIN_BLOCK_SEG = 12u;

        [Header("[奖励模式] 爆炸间隔")] 
        public uint BONUS_MODE_EXPLORE_INTERVAL = 8;


        /// <summary>
        /// Reads Time.fixedDeltaTime on every call, so changing the fixed timestep rescales every
        /// segment-based duration. At Unity's default 0.02 s, 100 segments last 2 s.
        /// </summary>
        public float SecPerSeg
        {
            get
            {
                return UnityEngine.Time.fixedDeltaTime;
            }
        }
    }
}
