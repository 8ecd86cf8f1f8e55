/*
 * Maps a notification type name, taken from the value's ToString, to localized Language text,
 * converting one way only.
 */
namespace RewardsApp.Converters
{
    using System;
    using System.Globalization;

    using RewardsApp.Resources;

    using Xamarin.Forms;
    using Xamarin.Forms.Internals;

    [Preserve(AllMembers = true)]
    public class NotificationMessageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
            {
                // Null passes through as null rather than as an empty string, unlike unknown names
                // below.
                return value;
            }

            // Matching compares the value's text exactly and case-sensitively, so any value whose
            // ToString equals one of these names selects that message.
            switch (value.ToString())
            {
                case "BountyAccepted":
                    return Language.NotificationBountyAccepted;

                case "BountyAcceptionCanceled":
                    return Language.NotificationBountyAcceptionCanceled;

                case "TradeStatusChanged":
                    return Language.NotificationTradeStatusChanged;

                case "BountyAcceptionRejected":
                    return Language.NotificationBountyAcceptionRejected;

                // Some type names differ from their resource names: the audit cases drop Bounty,
                // and the real-name cases use Passed and Rejected without Audit.
                case "BountyAuditPass":
                    return Language.NotificationAuditPass;

                case "BountyAuditFail":
                    return Language.NotificationAuditFail;

                case "BountyExpired":
                    return Language.NotificationBountyExpired;

                case "BountyStarted":
                    return Language.NotificationBountyStarted;

                case "ReportAccepted":
                    return Language.NotificationReportAccepted;

                case "ReportRejected":
                    return Language.NotificationReportRejected;

                case "TradeStarted":
                    return Language.NotificationTradeStarted;

                case "RealNameAuditPassed":
                    return Language.NotificationRealNamePassed;

                case "RealNameAuditRejected":
                    return Language.NotificationRealNameRejected;

                default:
                    // Unknown names give an empty string, so an unlisted type shows no text rather
                    // than its raw name.
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return default;
        }
    }
}
