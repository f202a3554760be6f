/// <summary>
/// 运营平台（渠道）类型，数值与 Java 端 GetSDKPlatformID 的返回值、服务器的平台号一致
/// </summary>
public enum OPPlatformType
{
    /// <summary>
    /// 带量包基础
    /// </summary>
    None = 0,
    /// <summary>
    /// Members after None count up by one, so this first one is 1 and the last is 39; inserting or
    /// reordering members shifts every later value, which then no longer matches the Java side or
    /// the server.
    /// </summary>
    XiaoMi,
    Tank360,
    TankUC,
    TankJL,
    TankVivo,
    TankDangleAndroid,
    TankOPPO,
    TankKuPai,
    TankDouWan,
    TankMuMaYi,
    TankHuli_Android,
    TankTS,
    TankOpera,
    Tank2411,
    Tank2412,
    Tank2413,
    TankD1YingYong,
    TankJiFeng,
    TankBaidu,
    TankToutiao,
    TankKaopu,
    TankChongchong,
    TankMuZhiWan,
    TankMuZhiWan_SAMSUNG,
    TankYingYongBao,
    Tankm4399,
    TankYouLong,
    TankHuaWei,
    TankLianXiang,
    Tank7k7k,
    TankAiYouXi,
    TankFeizhi,
    TankAndroidGuoPan,
    TankHaiMaWan,
    TankAiYingYong,
    Tank_YingYongHui,
    TankZhangShang,
    TankHuaShuo,
    I4,
}
