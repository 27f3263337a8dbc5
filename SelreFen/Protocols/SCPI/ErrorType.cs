namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// The class of an error in the error queue.
    /// </summary>
    public enum ErrorType
    {
        CommandError,
        ExecutionError,
        DeviceOperationError,
        QueryError
    }
}
