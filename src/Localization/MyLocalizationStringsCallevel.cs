/*
 * Supplies a branded string set by deriving from MyLocalizationStrings and overriding only the
 * language tag, demo server name, version label, web address and four connection-error messages.
 * Every other string comes from the base class unchanged. Callers that hold this instance through
 * the base type get these values in place of the base ones.
 */
namespace Localization
{
    public class MyLocalizationStringsCallevel : MyLocalizationStrings
    {
        /// <summary>
        /// "Callevel" names this branded set and is not a language tag. Code that picks a string
        /// set by Language must know this value.
        /// </summary>
        public override string Language { get { return "Callevel"; } }

        public override string DemoServerName { get { return "CALLEVEL-Gorizont Демо"; } }
        public override string Version { get { return "Версия: 1.12.1"; } }
        /// <summary>
        /// The message uses Environment.NewLine twice, so it shows as three lines: the
        /// unavailability statement, the network clause and the long-press hint.
        /// </summary>
        public override string ConnectionServerErrorLong { get { return "Cервер CALLEVEL недоступен или отсутствует" + System.Environment.NewLine + "сетевое соединение." + System.Environment.NewLine + "Для редактирования сервера используйте долгое нажатие"; } }
        public override string ConnectionServerError { get { return "Сервер CALLEVEL недоступен или отсутствует сетевое соединение. Вы уверены что хотите добавить сервер ?"; } }
        public override string EditingServerError { get { return "Cервер CALLEVEL недоступен или отсутствует сетевое соединение. Вы уверены что хотите изменить данные ?"; } }
        public override string ConnectionServerErrorShot { get { return "Сервер CALLEVEL недоступен или отсутствует сетевое соединение."; } }
        public override string WebAddress { get { return @"http://www.callevel-cctv.example/"; } }
    }
}
