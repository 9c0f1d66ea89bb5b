namespace Zalrevel.ManikinCapabilitiesHelper
{
    /// <summary>
    /// The outcome of checking a value for a response on a manikin (ManikinCapabilitiesModel.IsCompatible).
    /// </summary>
    public enum CompatibilityStatusEnum
    {
        Compatible,
        FeatureNotSupported,
        ValueIsExpression,
        ValueIsVer5Expression,
        ValueNotAllowed,
        ValueOutOfRange
    }
}
