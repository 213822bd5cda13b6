using NextWay.BLTemplate.Entities.Tendering.BusinessTransactions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Collections;
using Fenlalio.CommonLibrary.Common;
using Fenlalio.CommonLibrary.DataContract;
using Fenlalio.CommonLibrary.Entities.Communications;
using Fenlalio.CommonLibrary.Entities.MarketPlace.Commons;
using Fenlalio.Communication.Library.DispatcherAgent;
using Fenlalio.Communication.Library.Enums;

namespace Fenlalio.Communication.Library.CreateReplyAnalysisFromInboxEnvelopeAsyncDispatcherAgent
{
    /// <summary>
    /// Dispatcher agent that creates reply analyses from inbox envelopes.
    /// </summary>
    public class CreateReplyAnalysisFromInboxEnvelopeAsyncDispatcherAgent : DispatcherAgent.DispatcherAgentBase
    {
        /// <summary>
        /// Method used to send the <paramref name="item" />.
        /// </summary>
        /// <param name="item">Item to be sent.</param>
        /// <param name="targetRecipients">Recipients of the <paramref name="item" />.</param>
        /// <param name="isAsyncCall">Whether the call to this method is asynchronous.</param>
        /// <returns>Destinations that were used to send the <paramref name="item" />.</returns>
        public override IEnumerable<DeliveryReport> SendItem(OutboxItem item, IEnumerable<CommunicationAddress> targetRecipients, bool isAsyncCall)
        {
            #region Setup

            List<DeliveryReport> deliveryReportList = new List<DeliveryReport>();
            // Only the first recipient is used. Each delivery report in this method is written
            // against that one address.
            CommunicationAddress communicationAddressData = targetRecipients.FirstOrDefault();
            // With no recipient, the error report is still added, with a null address, so the
            // caller always gets a report.
            if (communicationAddressData == null)
            {
                this.AddErrorsToDeliveryReportList(deliveryReportList, communicationAddressData, "Recipients not found");
                return deliveryReportList;
            }

            #endregion

            // Every parsing and transaction failure below, including the XML and number
            // conversions, is caught at the end of this block and turned into an error report.
            // Nothing is rethrown.
            try
            {
                #region ContentDataFields

                IEnumerable<long> envIds;
                bool isExternalProposal;
                bool automaticallyOpened;
                string ppi;
                string reqUniqueIdentifier;
                // The literal field names must match the element names under the DataFields root
                // of the item's content XML.
                LoadContentData(item, "envelopListSerialization", "isExternalProposal", "automaticallyOpened", "ppi", "requestUniqueIdentifier", out  envIds, out  isExternalProposal, out  automaticallyOpened, out  ppi, out  reqUniqueIdentifier);

                #endregion

                CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransactionInput input = new CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransactionInput()
                {
                    AutomaticallyOpened = automaticallyOpened,
                    IsExternalProposal = isExternalProposal,
                    InboxEnvelopes = new CustomList<long>(),
                };
                // The envelope ids are converted lazily, so a bad id throws its FormatException
                // here rather than inside LoadContentData.
                input.InboxEnvelopes.AddRange(envIds);

                ApplicationInfo applicationInfo = new ApplicationInfo()
                {
                    ClientApplicationDateTime = DateTime.UtcNow,
                    ClientApplicationName = ApplicationNamesEnum.MarketPlace_WebSite,
                };
                SessionInfo sessionInfo = new SessionInfo()
                {
                    ResponsibleUser = CommonSettings.SystemUserCode,
                    LoggedCompanyCode = CommonSettings.SystemCompanyCode
                };

                // The same process code fills both the process code and the buyer-side process
                // code. The request identifier is tied to the procedure request document type.
                BusinessTransaction businessTransaction = new BusinessTransaction("CreateReplyAnalysisFromInboxEnvelopeIds", applicationInfo, sessionInfo, new ProcessInfo() { ProcessCode = ppi, ProcessCodeBuyerSide = ppi, DocumentIdentifier = reqUniqueIdentifier, DocumentType = "NextWay.Entities.Marketplace.Tendering.ProcedureRequest" }, false);
                CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransactionOuput output = null;
                // The output is captured inside the using block, so it can still be read after the
                // transaction is disposed.
                using (CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransaction bn = new CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransaction(businessTransaction))
                {
                    bn.Input = input;
                    bn.Execute();
                    output = bn.Output;
                }
                // A null output or a non-empty ErrorMessage is reported as a failure. Only an
                // empty ErrorMessage counts as SendSucceeded.
                if (output != null)
                {
                    if (string.IsNullOrEmpty(output.ErrorMessage))
                    {
                        this.AddSuccessToDeliveryReportList(deliveryReportList, communicationAddressData, AcknowledgeTypeEnum.SendSucceeded);
                    }
                    else
                    {
                        this.AddErrorsToDeliveryReportList(deliveryReportList, communicationAddressData, output.ErrorMessage);
                    }
                }
                else
                {
                    this.AddErrorsToDeliveryReportList(deliveryReportList, communicationAddressData, "CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransaction - Ouput NULL");
                }
            }
            catch (Exception er)
            {
                // The full exception text, with its stack trace, goes into the report.
                this.AddErrorsToDeliveryReportList(deliveryReportList, communicationAddressData, er.ToString());
            }
            return deliveryReportList;
        }

        #region DataFieldsMethods

        /// <summary>
        /// Load Data Fields
        /// </summary>
        /// <param name="item">Outbox item holding the content data.</param>
        /// <param name="envelops">Name of the envelope list field.</param>
        /// <param name="isExtProp">Name of the external proposal field.</param>
        /// <param name="autoOpened">Name of the automatically opened field.</param>
        /// <param name="ppiUI">Name of the process code field.</param>
        /// <param name="requestUniqueIdentifier">Name of the request unique identifier field.</param>
        /// <param name="envIds">Inbox envelope ids.</param>
        /// <param name="isExternalProposal">Whether the proposal is external.</param>
        /// <param name="automaticallyOpened">Whether the envelopes were opened automatically.</param>
        /// <param name="ppi">Process code.</param>
        /// <param name="reqUniqueIdentifier">Request unique identifier.</param>
        private static void LoadContentData(OutboxItem item, string envelops, string isExtProp, string autoOpened, string ppiUI, string requestUniqueIdentifier, out IEnumerable<long> envIds, out bool isExternalProposal, out bool automaticallyOpened, out string ppi, out string reqUniqueIdentifier)
        {
            // LoadXml throws XmlException on malformed or null content. The caller's catch handles
            // it.
            XmlDocument itemContentDataDocument = new XmlDocument();
            itemContentDataDocument.LoadXml(item.ContentData);

           // These checks run before any field is read, so a missing field fails with a message
           // that names it. If the DataFields root itself is missing, the indexer returns null and
           // a NullReferenceException is thrown instead.
           checkContentDataFields(envelops, isExtProp, autoOpened, ppiUI, itemContentDataDocument);

            // InnerXml is used rather than InnerText, so any markup inside the element stays in the
            // string.
            // The ids are a comma-separated list, for example "12,15" gives 12 and 15. An empty
            // element splits into one empty entry, which fails conversion. Surrounding whitespace
            // is tolerated by Convert.ToInt64, but an empty entry such as the one after a trailing
            // comma is not.
            // Deferred query: conversion only happens when the sequence is enumerated.
            envIds = itemContentDataDocument["DataFields"][envelops].InnerXml.Split(',').Select(e => System.Convert.ToInt64(e));
            // Convert.ToBoolean accepts only "true" or "false", ignoring case and surrounding
            // whitespace. Anything else, such as "1", throws FormatException.
            isExternalProposal = System.Convert.ToBoolean(itemContentDataDocument["DataFields"][isExtProp].InnerXml);
            automaticallyOpened = System.Convert.ToBoolean(itemContentDataDocument["DataFields"][autoOpened].InnerXml);
            ppi = itemContentDataDocument["DataFields"][ppiUI].InnerXml;
            // This field is not among the ones checked above. If it is absent, the indexer returns
            // null and reading InnerXml throws NullReferenceException.
            reqUniqueIdentifier = itemContentDataDocument["DataFields"][requestUniqueIdentifier].InnerXml;
        }

        /// <summary>
        /// Throws a plain Exception naming the first missing field. Checks run in parameter order.
        /// </summary>
        private static void checkContentDataFields(string envelops, string isExtProp, string autoOpened, string ppiUI, XmlDocument xmlDoc)
        {
            if (xmlDoc["DataFields"][envelops] == null)
            {
                throw new Exception("CreateReplyAnalysisFromInboxEnvelopeAsync -> envelops");
            }

            if (xmlDoc["DataFields"][isExtProp] == null)
            {
                throw new Exception("CreateReplyAnalysisFromInboxEnvelopeAsync -> isExtProp");
            }

            if (xmlDoc["DataFields"][autoOpened] == null)
            {
                throw new Exception("CreateReplyAnalysisFromInboxEnvelopeAsync -> autoOpened");
            }
          

            if (xmlDoc["DataFields"][ppiUI] == null)
            {
                throw new Exception("CreateReplyAnalysisFromInboxEnvelopeAsync -> ppiUI");
            }
        }
        #endregion
    }
}
