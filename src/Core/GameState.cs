/// <summary>
/// 游戏当前所处的状态
/// </summary>
public enum GameState
{
    Login,
    Lobby,
    Matching,
    Battle
}
