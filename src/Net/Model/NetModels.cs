/*
 * Data carriers for missile fire, for players caught in a scene explosion, and for a player
 * feedback form.
 */
using UnityEngine;

namespace Net.Model
{
    /// <summary>
    /// 导弹的开火参数：追踪一名玩家或飞向一个位置
    /// </summary>
    public class MissileFireParamInfo
    {
        public bool IsAimedUser { get; set; }
        public long TrackedUserID { get; set; }
        public Vector3 AimedPos { get; set; }
        public int MissileParam1 { get; set; }
        public int MissileParam2 { get; set; }
        /// <summary>
        /// Barrel index for this missile, separate from the one in FireParamInfo.
        /// </summary>
        public int FireBarrelIndex { get; set; }
    }

    /// <summary>
    /// 场景物件爆炸波及的一名玩家
    /// </summary>
    public class ExplodeItems
    {
        public long UID { get; set; }
        public AttackPartMode PartMode { get; set; }
        /// <summary>
        /// 距爆炸点的距离
        /// </summary>
        public float Redius { get; set; }
    }

    /// <summary>
    /// 玩家反馈
    /// </summary>
    public class FeedBackInfo
    {
        public int TrenchTag { get; set; }
        public string PlayerName { get; set; }
        public int PlayerLevel { get; set; }
        public string FeedBackTitle { get; set; }
        public string FeedBackQQ { get; set; }
        public string FeedBackEmail { get; set; }
        public string FeedBackContent { get; set; }
    }
}
