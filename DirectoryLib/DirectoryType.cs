namespace DirectoryLib
{
    /// <summary>
    /// What a directory device delivers. Camera and Microphone are the device-kind names for VIDEO
    /// and AUDIO, so code that asks either way sees the same device.
    /// </summary>
    public enum DirectoryType
    {
        VIDEO,
        AUDIO,
        DATA,
        Camera = VIDEO,
        Microphone = AUDIO
    }
}
