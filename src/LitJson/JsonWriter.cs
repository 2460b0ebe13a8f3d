// Stand-in for LitJson's JsonWriter: JsonTypes.cs names it only as a parameter type; nothing writes JSON here.
namespace LitJson
{
    /// <summary>
    /// Has no members; it exists only as a type name.
    /// </summary>
    public class JsonWriter
    {
    }
}
