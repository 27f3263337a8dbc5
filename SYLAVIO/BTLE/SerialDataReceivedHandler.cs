namespace SYLAVIO.BTLE
{
    /// <summary>
    /// Bytes arrived on the module's serial port; the handler reads them (BLESalve.Available, Read).
    /// </summary>
    public delegate void SerialDataReceivedHandler();
}
