/*
 * Lists the ways a stop can happen: Back, Next or Close.
 */
namespace ObbeNor
{
    public enum StopMethod
    {
        Back = 0,
        Next = 1,
        Close = 2
    }
}
