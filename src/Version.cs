/// <summary>
/// HippoSDK 的版本号基类
/// </summary>
public abstract class Version
{
    /// <summary>
    /// Each subclass supplies its version string here.
    /// </summary>
    public abstract string Number { get; }
}
