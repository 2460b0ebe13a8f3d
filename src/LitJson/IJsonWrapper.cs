// Stand-in for LitJson's IJsonWrapper: JsonTypes.cs names it only as a return type; nothing wraps JSON here.
namespace LitJson
{
    /// <summary>
    /// Declares no members, so any type can implement it without adding code.
    /// </summary>
    public interface IJsonWrapper
    {
    }
}
