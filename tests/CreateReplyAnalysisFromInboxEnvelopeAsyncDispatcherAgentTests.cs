/*
 * Runs the agent through DispatcherAgentBase.SendItem, as the dispatcher does, and checks the
 * delivery reports it returns. ContentData builds the XML content from the envelope ids and the
 * ppi element that each test varies. Send wraps that content in a fresh agent and outbox item and
 * returns the reports as a list.
 */
using System.Collections.Generic;
using System.Linq;
using Fenlalio.CommonLibrary.Entities.Communications;
using Fenlalio.Communication.Library.CreateReplyAnalysisFromInboxEnvelopeAsyncDispatcherAgent;
using Fenlalio.Communication.Library.DispatcherAgent;
using Fenlalio.Communication.Library.Enums;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Runs the agent as the dispatcher calls it. Each test uses envelope ids of its own, since
    /// the business layer keeps its reply analyses for the whole run.
    /// </summary>
    public class CreateReplyAnalysisFromInboxEnvelopeAsyncDispatcherAgentTests
    {
        [Fact]
        public void TwoEnvelopeIdsAreSentAsOneSucceededReportForTheFirstRecipient()
        {
            // The ids go comma-separated in envelopListSerialization; two recipients still give
            // just one report.
            List<DeliveryReport> reports = Send(ContentData("12,15", "<ppi>P1</ppi>"), "buyer@example.com", "other@example.com");

            DeliveryReport report = Assert.Single(reports);
            Assert.Equal(AcknowledgeTypeEnum.SendSucceeded, report.AcknowledgeType);
            Assert.Equal("buyer@example.com", report.CommunicationAddress.Address);
        }

        [Fact]
        public void NoRecipientGivesOneFailedReportWithNoAddress()
        {
            // With no addresses the report's address is null, which Program prints as an empty
            // column.
            DeliveryReport report = Assert.Single(Send(ContentData("21", "<ppi>P1</ppi>")));

            Assert.Equal(AcknowledgeTypeEnum.SendFailed, report.AcknowledgeType);
            Assert.Equal("Recipients not found", report.ErrorMessage);
            Assert.Null(report.CommunicationAddress);
        }

        [Fact]
        public void ContentErrorsAreReportedAsFailures()
        {
            // string.Empty leaves out the ppi element, so the message names it as "-> ppiUI";
            // "32," leaves an empty id after the comma, which the test expects to fail with a
            // FormatException.
            DeliveryReport missingField = Assert.Single(Send(ContentData("31", string.Empty), "buyer@example.com"));
            DeliveryReport badEnvelopeId = Assert.Single(Send(ContentData("32,", "<ppi>P1</ppi>"), "buyer@example.com"));

            Assert.Equal(AcknowledgeTypeEnum.SendFailed, missingField.AcknowledgeType);
            Assert.Contains("-> ppiUI", missingField.ErrorMessage);
            Assert.Equal(AcknowledgeTypeEnum.SendFailed, badEnvelopeId.AcknowledgeType);
            Assert.Contains("FormatException", badEnvelopeId.ErrorMessage);
        }

        [Fact]
        public void EnvelopesAlreadyInAReplyAnalysisGiveTheTransactionErrorMessage()
        {
            // This first send records ids 41 and 42, so the second fails: Execute checks ids in
            // order and stops at 41.
            Send(ContentData("41,42", "<ppi>P1</ppi>"), "buyer@example.com");

            DeliveryReport report = Assert.Single(Send(ContentData("41,42", "<ppi>P1</ppi>"), "buyer@example.com"));

            Assert.Equal(AcknowledgeTypeEnum.SendFailed, report.AcknowledgeType);
            Assert.Contains("Inbox envelope 41", report.ErrorMessage);
        }

        /// <summary>
        /// The ppi element is passed whole so a test can leave it out; every other field is fixed.
        /// </summary>
        private static string ContentData(string envelopeIds, string ppiElement)
        {
            return "<DataFields><envelopListSerialization>" + envelopeIds + "</envelopListSerialization><isExternalProposal>false</isExternalProposal>"
                + "<automaticallyOpened>true</automaticallyOpened>" + ppiElement + "<requestUniqueIdentifier>R1</requestUniqueIdentifier></DataFields>";
        }

        private static List<DeliveryReport> Send(string contentData, params string[] addresses)
        {
            DispatcherAgentBase agent = new CreateReplyAnalysisFromInboxEnvelopeAsyncDispatcherAgent();
            OutboxItem item = new OutboxItem() { ContentData = contentData };
            // ToList enumerates SendItem's result once, so the assertions all see the same
            // reports.
            return agent.SendItem(item, addresses.Select(a => new CommunicationAddress() { Address = a }), false).ToList();
        }
    }
}
