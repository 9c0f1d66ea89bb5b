namespace Dramevan.CPRCardData
{
  /// <summary>
  /// Defines errors returned from driver on communication  with the CPR card reader.
  /// </summary>
  public enum ErrorCode
  {
      /// <summary>
      /// Drive returned RFID Card.
      /// </summary>
      OK = 0,

      /// <summary>
      /// Driver not initialized - PCSC driver has to be install in the system.
      /// </summary>
      DRIVER_NOT_INITIALIZED = 1,

      /// <summary>
      /// CPR Card reader can not be found, make sure device driver is correct installed and device is connected.
      /// </summary>
      READER_NOT_FOUND = 2
  }
}
