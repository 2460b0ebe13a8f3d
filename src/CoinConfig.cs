//金币等级: 每只怪的金币倍数与离线收益
public struct CoinLevelStruct
{
    /// <summary>
    /// Rows are indexed by a coin level through GetCoinLevelData; both coin upgrades share them.
    /// </summary>
    public int CoinCount;
    public string CoinCountCost;
    public int OffLine;
    public string OffLineCost;
}

//掉落金币的面值
public struct CoinStruct
{
    public int Cost;
    public int ItemType;
    public double RotateSpeed;
    public double DisappearSpeed;
}
