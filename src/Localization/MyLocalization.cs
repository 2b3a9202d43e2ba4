/*
 * Holds the process-wide localized strings object that SetStrings assigns.
 */
namespace Localization
{
    public static class MyLocalization
    {
        public static MyLocalizationStrings Strings { get; private set; }
        public static void SetStrings(MyLocalizationStrings strings)
        {
            Strings = strings;
        }
    }
}
