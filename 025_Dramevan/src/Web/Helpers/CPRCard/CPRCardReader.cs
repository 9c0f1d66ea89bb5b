using Dramevan.CPRCardData;

namespace Dramevan.CPRCardData
{
    /// <summary>Reads the CPR training card that a manikin's card reader holds.</summary>
    public interface ICPRCardReader
    {
        CardData Import();
    }
}

namespace Dramevan.Web.Helpers
{
    /// <summary>The card reader driver is a Windows part that is not installed here: every import reports it.</summary>
    public class CPRCardReader : ICPRCardReader
    {
        public CardData Import() => new CardData { ErrorCode = ErrorCode.DRIVER_NOT_INITIALIZED };
    }
}
