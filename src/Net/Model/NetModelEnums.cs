namespace Net.Model
{
    /// <summary>
    /// 队伍内的准备状态：此命令只在 0 1 之间切换
    /// </summary>
    public enum TeamState : byte
    {
        NoReady = 0,
        Ready = 1
    }

    /// <summary>
    /// 兑换奖励的类型
    /// </summary>
    public enum ExchangeCoinType
    {
    }

    /// <summary>
    /// 处理军团申请的方式
    /// </summary>
    public enum LegionActionMode
    {
    }

    /// <summary>
    /// 加入军团的方式
    /// </summary>
    public enum LegionJoinMode
    {
    }

    /// <summary>
    /// 坦克部件的操作
    /// </summary>
    public enum OptionTankPartType
    {
    }

    /// <summary>
    /// 坦克回收的方式
    /// </summary>
    public enum RecycleMode
    {
    }

    /// <summary>
    /// 新手引导的步骤，也是完成状态（HasCompletedStatus）比较的数值
    /// </summary>
    public enum GuideStatus
    {
        /// <summary>
        /// 新手战斗引导完成，未到此状态时进入引导战斗
        /// </summary>
        BattleGuideComplated = 40,
        /// <summary>
        /// 仓库道具引导
        /// </summary>
        PropGuide = 120,
        /// <summary>
        /// 跳过全部引导后的完成状态
        /// </summary>
        SkipGuideComplated
    }

    /// <summary>
    /// 引导完成时是否领奖
    /// </summary>
    public enum GuideState
    {
        None,
        Complate
    }
}
