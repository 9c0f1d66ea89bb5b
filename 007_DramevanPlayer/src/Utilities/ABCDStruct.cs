namespace DramevanPlayer.Utilities {
  /// <summary>
  /// Structure that contains codec information.
  /// </summary>
  internal struct ABCDStruct {
    //Flags (defined by the encoder):
    //    A - Compress incoming H264 FRAME 
    //    B - Compress incoming H264 FILE
    //    C - Uncompress H264 FRAME from memory
    //    D - Uncompress H264 FILE from memory
    public uint A;
    /// <summary>
    /// Flag B; see the flag list above.
    /// </summary>
    public uint B;
    /// <summary>
    /// Flag C; see the flag list above.
    /// </summary>
    public uint C;
    /// <summary>
    /// Flag D; see the flag list above.
    /// </summary>
    public uint D;
  }
}
