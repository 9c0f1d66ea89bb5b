/*
 * Recording commands with explicit values 0 to 8, where 0 is undefined. Explicit values keep each
 * number fixed even if members are reordered.
 */
namespace InstructorApplication
{
    internal enum RecordingEvent
    {
        UNDEFINED = 0,
        INIT = 1,
        RECORD = 2,
        RESTART = 3,
        STOP = 4,
        STOP_IGNORE = 5,
        PAUSE = 6,
        RESUME = 7,
        DEBRIEF = 8
    }
}
