/// <summary>
/// The points on the guide map that the player aims at in the control-mode step.
/// </summary>
public enum NewbieGuideAimPoint
{
    ModeOperationLeft,
    ModeOperationRight
}
