/*
 * Server operation state: unknown, error, in progress or succeeded; Unknown is the default.
 */
using System;

namespace ObbeNor
{
    enum SimPadServerStatus
    {
        Unknown = 0,
        Error = 1,
        Progress = 2,
        Succeeded = 3
    }
}
