//关卡组合: 总血量、金币与怪物权重由配置给出, 各轮怪物由 LevelDataHandle 按火力算出后填入
public struct BarrierCombineStruct
{
    /// <summary>
    /// TotalHp is a string, like the cost and power values in the other tables.
    /// </summary>
    public string TotalHp;
    public int CoinNum;
    public int[] VenomIDs;
    public int[] VenomWeights;
    public int BossID;

    public int[] BallID;
    public string[] HitCont;
    public int[] Dir;
    public int[] Coin;
    public int[] Rounds;
}
