/// <summary>
/// The tip circles of the guide battle: the fire button, the item bar, the skill button and the
/// control-mode button.
/// </summary>
public enum GuideTipCirle
{
    Attack,
    DaoJv,
    SkillAttack,
    RemoteControl
}
