/// <summary>
/// 奖励串中的玩家属性类型；与 FighterPropsType 是同一套类型 ID
/// </summary>
public enum PlayerAttributeType
{
    Coin = FighterPropsType.Coin,
    Diamond = FighterPropsType.Diamond,
    Exp = FighterPropsType.Experience,
    Honor = FighterPropsType.Honor,
    Oil = FighterPropsType.OilCount
}
