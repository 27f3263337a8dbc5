namespace SelreFen.Comm.Core
{
    /// <summary>
    /// A link that a remote command came in on; the answer goes back through it.
    /// </summary>
    public interface IClient
    {
        /// <summary>
        /// Sends a text answer.
        /// </summary>
        void Send(string message);

        /// <summary>
        /// Sends raw bytes.
        /// </summary>
        void Send(byte[] data);
    }
}
