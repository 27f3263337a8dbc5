namespace DRADETO.FieldBus.HART
{
  /// <summary>
  /// The outcome of a HART transaction: no error, or a message that tells what failed.
  /// </summary>
  public class HartError
  {
    public HartError(string message)
    {
      Message = message;
    }

    public bool IsNoError
    {
      get { return string.IsNullOrEmpty(Message); }
    }

    public string Message { get; private set; }
  }
}
