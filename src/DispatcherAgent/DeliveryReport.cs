using Fenlalio.CommonLibrary.Entities.Communications;
using Fenlalio.Communication.Library.Enums;

namespace Fenlalio.Communication.Library.DispatcherAgent
{
    /// <summary>
    /// Report of the delivery of an item to one address.
    /// </summary>
    public class DeliveryReport
    {
        /// <summary>
        /// Address the item was sent to.
        /// </summary>
        public CommunicationAddress CommunicationAddress { get; set; }

        /// <summary>
        /// How the sending was acknowledged.
        /// </summary>
        public AcknowledgeTypeEnum AcknowledgeType { get; set; }

        /// <summary>
        /// Why the sending failed; null when it succeeded.
        /// </summary>
        public string ErrorMessage { get; set; }
    }
}
