/*
 * Intent that sends an email to a localized mailto address with a localized subject and body. The
 * log file is attached as a stream only when the logger can supply a file URI.
 */
using Android.Content;
using Android.Net;
using Localization;
using Manager;
using Environment = System.Environment;

namespace Brirarel.Util
{
    public sealed class EmailDialog : Intent
    {
        public EmailDialog()
            : base(Intent.ActionSendto)
        {
            Uri data = Uri.Parse("mailto:" + MyLocalization.Strings.SendEmail);
            SetData(data);
            PutExtra(Intent.ExtraSubject, MyLocalization.Strings.EmailTheme);
            PutExtra(Intent.ExtraText, GetEmailText());
            Uri uri;
            if ((ApplicationManager.Log as AndroidLogger).TryFileUri(out uri))
                PutExtra(ExtraStream, uri);
        }
        private string GetEmailText()
        {
            // The body is the greeting and a line break, then the help request and a blank line,
            // then the suggestion.
            return string.Format("{1}{0}{2}{0}{0}{3}", Environment.NewLine, MyLocalization.Strings.GoodMorning,
                                 MyLocalization.Strings.HelpToSolveProblem,
                                 MyLocalization.Strings.AppropriateSuggestion);
        }
    }
}
