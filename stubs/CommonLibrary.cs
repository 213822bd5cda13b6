// Stand-in for the outside common library (Fenlalio.CommonLibrary), which can't be had here:
// only the members that the agent calls.
using System;
using System.Collections.Generic;
using Fenlalio.CommonLibrary.DataContract;
using Fenlalio.CommonLibrary.Entities.MarketPlace.Commons;

namespace Fenlalio.CommonLibrary.Collections
{
    /// <summary>
    /// List of items.
    /// </summary>
    public class CustomList<T> : List<T>
    {
    }
}

namespace Fenlalio.CommonLibrary.Common
{
    /// <summary>
    /// Settings shared by the applications.
    /// </summary>
    public static class CommonSettings
    {
        /// <summary>
        /// Code of the user that acts for the system.
        /// </summary>
        public const string SystemUserCode = "SYSTEM";

        /// <summary>
        /// Code of the company that acts for the system.
        /// </summary>
        public const string SystemCompanyCode = "SYSTEM";
    }
}

namespace Fenlalio.CommonLibrary.Entities.MarketPlace.Commons
{
    /// <summary>
    /// Names of the client applications.
    /// </summary>
    public enum ApplicationNamesEnum
    {
        MarketPlace_WebSite,
    }
}

namespace Fenlalio.CommonLibrary.DataContract
{
    /// <summary>
    /// Client application that starts a business transaction.
    /// </summary>
    public class ApplicationInfo
    {
        public DateTime ClientApplicationDateTime { get; set; }

        public ApplicationNamesEnum ClientApplicationName { get; set; }
    }

    /// <summary>
    /// User and company that a business transaction runs for.
    /// </summary>
    public class SessionInfo
    {
        public string ResponsibleUser { get; set; }

        public string LoggedCompanyCode { get; set; }
    }

    /// <summary>
    /// Process and document that a business transaction works on.
    /// </summary>
    public class ProcessInfo
    {
        public string ProcessCode { get; set; }

        public string ProcessCodeBuyerSide { get; set; }

        public string DocumentIdentifier { get; set; }

        public string DocumentType { get; set; }
    }
}

namespace Fenlalio.CommonLibrary.BusinessTransactions
{
    /// <summary>
    /// Context of one business transaction: its name, application, session and process.
    /// </summary>
    public class BusinessTransaction
    {
        /// <summary>
        /// Keeps what the business transaction is given.
        /// </summary>
        public BusinessTransaction(string name, ApplicationInfo applicationInfo, SessionInfo sessionInfo, ProcessInfo processInfo, bool isTransactional)
        {
            this.Name = name;
            this.ApplicationInfo = applicationInfo;
            this.SessionInfo = sessionInfo;
            this.ProcessInfo = processInfo;
            this.IsTransactional = isTransactional;
        }

        public string Name { get; private set; }

        public ApplicationInfo ApplicationInfo { get; private set; }

        public SessionInfo SessionInfo { get; private set; }

        public ProcessInfo ProcessInfo { get; private set; }

        public bool IsTransactional { get; private set; }
    }
}

namespace Fenlalio.CommonLibrary.Entities.Communications
{
    /// <summary>
    /// Item waiting in the outbox to be sent.
    /// </summary>
    public class OutboxItem
    {
        /// <summary>
        /// Content of the item, an XML document.
        /// </summary>
        public string ContentData { get; set; }
    }

    /// <summary>
    /// Address of a recipient.
    /// </summary>
    public class CommunicationAddress
    {
        public string Address { get; set; }
    }
}
