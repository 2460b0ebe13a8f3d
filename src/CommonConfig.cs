//通用数值: [0] 满级武器试用概率, [1] 免费升级概率
public struct CommonStruct
{
    /// <summary>
    /// The row's index, not a field, decides which value this is.
    /// </summary>
    public double Value;
}
