/*
 * Groups the fixed string values for bounty categories, trade kinds, sort keys, the status of
 * bounties, acceptances, trades, orders and reports, notification type names and real-name audit
 * states, and supplies the backend base address. Everything except BaseUri is a const, so its
 * value is copied into each caller at compile time, and changing one needs those callers rebuilt.
 * The Preserve attribute asks the Xamarin linker to keep all members even when nothing references
 * them by code.
 */
using Xamarin.Forms.Internals;

namespace RewardsApp
{
    [Preserve(AllMembers = true)]
    public class Constants
    {
        public const string AuthTicket = "AuthTicket";
        public const string CurrentLang = "CurrentLang";


        /// <summary>
        /// BountyType_None and TradeType_None share the value "all", so the string "all" on its own
        /// does not show which of the two constants produced it.
        /// </summary>
        public const string BountyType_None = "all";
        public const string BountyType_Lostings = "lostings";
        public const string BountyType_Companion = "companion";
        public const string BountyType_FindPeople = "findPeople";
        public const string BountyType_Convenience = "convenience";
        public const string BountyType_HomeService = "homeService";
        public const string BountyType_Express = "express";
        public const string BountyType_Tasks = "tasks";
        public const string BountyType_Transport = "transport";
        public const string TradeType_None = "all";
        public const string TradeType_Free = "freeTrade";
        public const string TradeType_Managed = "managedTrade";

        public const string SortBy_CreateTime = "createTime";
        public const string SortBy_Amount = "bountyAmount";
        public const string SortBy_EndTime = "endTime";
        public const string SortBy_Popularity = "popular";
        public const string SortBy_TargetMany = "targetMany";

        /// <summary>
        /// Bounty statuses are lower-case while the later status groups use PascalCase, and ordinal
        /// string comparison is case-sensitive, so "created" does not equal "Created".
        /// </summary>
        public const string BountyStatus_Created = "created";
        public const string BountyStatus_Waiting = "waiting";
        public const string BountyStatus_Accepted = "accepted";
        public const string BountyStatus_Trading = "trading";
        public const string BountyStatus_Completed = "completed";

        /// <summary>
        /// "Cancelled" here and OrderStatus_Canceled's "Canceled" differ by one letter, so the two
        /// values never compare equal.
        /// </summary>
        public const string AcceptionStatus_Normal = "Normal";
        public const string AcceptionStatus_Cancelled = "Cancelled";
        public const string AcceptionStatus_Rejected = "Rejected";

        /// <summary>
        /// Free-trade and managed-trade statuses share Created, Fullfilled, Finished,
        /// FaultedPublisher and FaultedAccepter, so a status string alone does not tell which trade
        /// kind it came from.
        /// </summary>
        public const string FreeTradeStatus_Created = "Created";
        public const string FreeTradeStatus_Fullfilled = "Fullfilled";
        public const string FreeTradeStatus_Paid = "Paid";
        public const string FreeTradeStatus_Finished = "Finished";
        public const string FreeTradeStatus_FaultedPublisher = "FaultedPublisher";
        public const string FreeTradeStatus_FaultedAccepter = "FaultedAccepter";

        public const string ManagedTradeStatus_Created = "Created";
        public const string ManagedTradeStatus_Fullfilled = "Fullfilled";
        public const string ManagedTradeStatus_PaidToPlatform = "PaidToPlatform";
        public const string ManagedTradeStatus_PaidToAccepter = "PaidToAccepter";
        public const string ManagedTradeStatus_Finished = "Finished";
        public const string ManagedTradeStatus_FaultedPublisher = "FaultedPublisher";
        public const string ManagedTradeStatus_FaultedAccepter = "FaultedAccepter";
        public const string ManagedTradeStatus_FaultedEmployee = "FaultedEmployee";

        /// <summary>
        /// Order and report statuses both use "Created" and "EmployeeAssigned", and "Rejected" also
        /// appears among the acceptance and real-name statuses.
        /// </summary>
        public const string OrderStatus_Created = "Created";
        public const string OrderStatus_EmployeeAssigned = "EmployeeAssigned";
        public const string OrderStatus_Canceled = "Canceled";
        public const string OrderStatus_Finished = "Finished";

        public const string ReportStatus_Created = "Created";
        public const string ReportStatus_EmployeeAssigned = "EmployeeAssigned";
        public const string ReportStatus_Accepted = "Accepted";
        public const string ReportStatus_Rejected = "Rejected";

        /// <summary>
        /// Each value in these nested groups is identical to its constant's name, so nameof on a
        /// constant gives the same string as the constant itself.
        /// </summary>
        public class NotificationTypes
        {
            public const string BountyAccepted = "BountyAccepted";
            public const string BountyAcceptionCanceled = "BountyAcceptionCanceled";
            public const string BountyAcceptionRejected = "BountyAcceptionRejected";
            public const string BountyStarted = "BountyStarted";
            public const string BountyExpired = "BountyExpired";

            public const string TradeStarted = "TradeStarted";
            public const string TradeStatusChanged = "TradeStatusChanged";

            public const string ReportAccepted = "ReportAccepted";
            public const string ReportRejected = "ReportRejected";

            public const string BountyAuditPass = "BountyAuditPass";
            public const string BountyAuditFail = "BountyAuditFail";

            public const string RealNameAuditPassed = "RealNameAuditPassed";
            public const string RealNameAuditRejected = "RealNameAuditRejected";
        }

        public class RealNameStatus
        {
            public const string NotRequested = "NotRequested";
            public const string Auditing = "Auditing";
            public const string Passed = "Passed";
            public const string Rejected = "Rejected";
        }

        /// <summary>
        /// The trailing slash matters. Relative request paths are appended to this address, and
        /// dropping the slash would change how they resolve. The setting REWARDS_BASE_URI points
        /// the app at another backend.
        /// </summary>
        public static string BaseUri
        {
            get
            {
                // The variable is read on every access rather than cached, so a changed value
                // takes effect at the next read, and the fallback applies only when the variable
                // is unset and the call returns null.
                return System.Environment.GetEnvironmentVariable("REWARDS_BASE_URI") ?? "https://www.rewards.example/";
            }
        }
    }
}
