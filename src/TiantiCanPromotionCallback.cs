/// <summary>
/// Shows an OK/Cancel dialog; on OK it starts the loading indicator and requests ladder info for
/// the player's UID. Either button then calls OnComplete, removing this from the lobby manager and
/// running its next pass.
/// </summary>
public class TiantiCanPromotionCallback : BattleCallback
{
    public override void Execute()
    {
        GameSystem.Instance.UIController.GlobalUIWindowController.WindowController.ShowDialog<string>(
            Extensions.Translate("activateTips"),
            Extensions.Translate("Congratulations"),
            DialogButtons.OKCancel,
            dlgResult =>
            {
                if (dlgResult == DialogResult.OK)
                {
                    GameSystem.Instance.UIController.LobbyController.MainMenuController.StartMenuController.WaitLoadingTask.BeginLoading(true);
                    GameSystem.Instance.NetworkProxy.SendShowLadderInfo(GameSystem.Instance.PlayerInfo.PlayerBaseInfo.UID);
                }
                OnComplete();
            },true);

        base.Execute();
    }
}
