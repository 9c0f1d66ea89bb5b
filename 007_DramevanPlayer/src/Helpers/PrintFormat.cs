/*
 * Lists paper sizes, each also offered in a landscape variant.
 */
namespace DramevanPlayer.Helpers
{
    public enum PrintFormat
    {
        A4,
        A4Landscape,
        Letter,
        LetterLandscape, 
        Legal,
        LegalLandscape
    }
}
