namespace Zalrevel.ManikinCapabilitiesHelper
{
    /// <summary>
    /// The choices of a response (EnumMap): whether it has any, and whether a value is one of them.
    /// </summary>
    public interface IEnumMap
    {
        bool IsEmpty { get; }

        bool ValueExist(string value);
    }
}
