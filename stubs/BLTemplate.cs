// Plain stand-in for the outside business layer (NextWay.BLTemplate), which can't be had here:
// reply analyses are kept in memory, with no database.
using System;
using System.Collections.Generic;
using Fenlalio.CommonLibrary.BusinessTransactions;
using Fenlalio.CommonLibrary.Collections;

namespace NextWay.BLTemplate.Entities.Tendering.BusinessTransactions
{
    /// <summary>
    /// Input of the CreateReplyAnalysisFromInboxEnvelopeIds business transaction.
    /// </summary>
    public class CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransactionInput
    {
        public bool AutomaticallyOpened { get; set; }

        public bool IsExternalProposal { get; set; }

        public CustomList<long> InboxEnvelopes { get; set; }
    }

    /// <summary>
    /// Output of the CreateReplyAnalysisFromInboxEnvelopeIds business transaction.
    /// </summary>
    public class CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransactionOuput
    {
        /// <summary>
        /// Why no reply analysis was created; empty when one was.
        /// </summary>
        public string ErrorMessage { get; set; }
    }

    /// <summary>
    /// Creates a reply analysis of the process from inbox envelopes.
    /// </summary>
    public class CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransaction : IDisposable
    {
        /// <summary>
        /// Process code of the reply analysis that each inbox envelope id stands in.
        /// </summary>
        private static readonly Dictionary<long, string> replyAnalysisProcessCodes = new Dictionary<long, string>();

        private readonly BusinessTransaction businessTransaction;

        /// <summary>
        /// Makes the business transaction in the context it is given.
        /// </summary>
        public CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransaction(BusinessTransaction businessTransaction)
        {
            this.businessTransaction = businessTransaction;
        }

        public CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransactionInput Input { get; set; }

        public CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransactionOuput Output { get; private set; }

        /// <summary>
        /// Records a reply analysis of the process for the input's envelope ids, unless one of
        /// them already stands in a reply analysis.
        /// </summary>
        public void Execute()
        {
            foreach (long envelopeId in this.Input.InboxEnvelopes)
            {
                if (replyAnalysisProcessCodes.ContainsKey(envelopeId))
                {
                    this.Output = new CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransactionOuput()
                    {
                        ErrorMessage = "Inbox envelope " + envelopeId + " already stands in a reply analysis of process " + replyAnalysisProcessCodes[envelopeId],
                    };
                    return;
                }
            }
            foreach (long envelopeId in this.Input.InboxEnvelopes)
            {
                replyAnalysisProcessCodes[envelopeId] = this.businessTransaction.ProcessInfo.ProcessCode;
            }
            this.Output = new CreateReplyAnalysisFromInboxEnvelopeIdsBusinessTransactionOuput();
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
