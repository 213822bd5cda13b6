namespace Fenlalio.Communication.Library.Enums
{
    /// <summary>
    /// How the sending of an item was acknowledged.
    /// </summary>
    public enum AcknowledgeTypeEnum
    {
        /// <summary>
        /// The item was sent.
        /// </summary>
        SendSucceeded,

        /// <summary>
        /// The item could not be sent.
        /// </summary>
        SendFailed,
    }
}
