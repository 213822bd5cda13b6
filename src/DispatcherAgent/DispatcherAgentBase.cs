using System.Collections.Generic;
using Fenlalio.CommonLibrary.Entities.Communications;
using Fenlalio.Communication.Library.Enums;

namespace Fenlalio.Communication.Library.DispatcherAgent
{
    /// <summary>
    /// Base of the agents through which the dispatcher sends outbox items.
    /// </summary>
    public abstract class DispatcherAgentBase
    {
        /// <summary>
        /// Method used to send the <paramref name="item" />.
        /// </summary>
        /// <param name="item">Item to be sent.</param>
        /// <param name="targetRecipients">Recipients of the <paramref name="item" />.</param>
        /// <param name="isAsyncCall">Whether the call to this method is asynchronous.</param>
        /// <returns>Destinations that were used to send the <paramref name="item" />.</returns>
        public abstract IEnumerable<DeliveryReport> SendItem(OutboxItem item, IEnumerable<CommunicationAddress> targetRecipients, bool isAsyncCall);

        /// <summary>
        /// Adds a failed report for <paramref name="address" />, carrying <paramref name="errorMessage" />.
        /// </summary>
        protected void AddErrorsToDeliveryReportList(List<DeliveryReport> deliveryReportList, CommunicationAddress address, string errorMessage)
        {
            deliveryReportList.Add(new DeliveryReport() { CommunicationAddress = address, AcknowledgeType = AcknowledgeTypeEnum.SendFailed, ErrorMessage = errorMessage });
        }

        /// <summary>
        /// Adds a report for <paramref name="address" /> acknowledged as <paramref name="acknowledgeType" />.
        /// </summary>
        protected void AddSuccessToDeliveryReportList(List<DeliveryReport> deliveryReportList, CommunicationAddress address, AcknowledgeTypeEnum acknowledgeType)
        {
            deliveryReportList.Add(new DeliveryReport() { CommunicationAddress = address, AcknowledgeType = acknowledgeType });
        }
    }
}
