//主武器射速等级
public struct FireSpeedStruct
{
    /// <summary>
    /// Rows indexed by FireSpeedLevel through GetFireSpeedData.
    /// </summary>
    public int Count;
    public string Cost;
}

//主武器火力等级
public struct FirePowerStruct
{
    /// <summary>
    /// Rows indexed by FirePowerLevel.
    /// </summary>
    public string Power;
    public string Cost;
}
