namespace SYLAVIO.BTLE
{
    /// <summary>
    /// The module asks the user to confirm a pairing passcode.
    /// </summary>
    public delegate void GeneratePasscodeEventHandler(string passcode);
}
