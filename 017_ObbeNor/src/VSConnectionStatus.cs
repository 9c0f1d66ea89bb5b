/*
 * Connection state, where Unknown (0) is the default until a state is set.
 */
namespace ObbeNor
{
    enum VSConnectionStatus
    {
        Unknown = 0,
        Connected = 1,
        Disconnected = 2
    }
}
