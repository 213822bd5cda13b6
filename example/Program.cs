using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenlalio.CommonLibrary.Entities.Communications;
using Fenlalio.Communication.Library.CreateReplyAnalysisFromInboxEnvelopeAsyncDispatcherAgent;
using Fenlalio.Communication.Library.DispatcherAgent;

namespace Example
{
    /// <summary>
    /// Does the dispatcher's part: sends each content file through the agent and prints its reports.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Arguments: the recipients, comma-separated (empty for none), then one or more content files.
        /// </summary>
        public static void Main(string[] args)
        {
            List<CommunicationAddress> recipients = args[0].Split(',', StringSplitOptions.RemoveEmptyEntries).Select(a => new CommunicationAddress() { Address = a }).ToList();
            DispatcherAgentBase agent = new CreateReplyAnalysisFromInboxEnvelopeAsyncDispatcherAgent();
            foreach (string file in args.Skip(1))
            {
                OutboxItem item = new OutboxItem() { ContentData = File.ReadAllText(file) };
                foreach (DeliveryReport report in agent.SendItem(item, recipients, false))
                {
                    string address = report.CommunicationAddress == null ? string.Empty : report.CommunicationAddress.Address;
                    string errorMessage = (report.ErrorMessage ?? string.Empty).ReplaceLineEndings(" ");
                    Console.WriteLine(string.Join(" | ", file, report.AcknowledgeType, address, errorMessage));
                }
            }
        }
    }
}
