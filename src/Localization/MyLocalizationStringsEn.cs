/*
 * Provides the English string set by overriding MyLocalizationStrings properties, with each getter
 * returning a fixed literal, so every read yields the same text. UI code reaches these strings
 * through the base type, and the instance it holds decides which language appears. Several entries
 * are fragments with leading or trailing spaces or punctuation, meant to be joined with other
 * entries or values. Entries built with Environment.NewLine produce multi-line labels, and the
 * break follows the platform's newline sequence.
 */
using System;

namespace Localization
{
    /// <summary>
    /// Every property here is an override, so a new string must be declared on
    /// MyLocalizationStrings first. Any base property not overridden here keeps the base
    /// implementation for this set.
    /// </summary>
    public class MyLocalizationStringsEn : MyLocalizationStrings
    {
        /// <summary>
        /// Returns "En" as the language tag, not the word "English". The Callevel set returns
        /// "Callevel" here, so this value names a string set rather than an ISO language code. Keep
        /// it unchanged if other code compares against it.
        /// </summary>
        public override string Language { get { return "En"; } }

        /// <summary>
        /// The demo server label differs from the one in MyLocalizationStringsCallevel, so each set
        /// shows its own demo entry.
        /// </summary>
        public override string DemoServerName { get { return "Brirarel demo"; } }
        /// <summary>
        /// The version is shown as a whole label, with the "Version: " prefix included. The
        /// Callevel set has its own version text, so changing this one does not change the other
        /// set.
        /// </summary>
        public override string Version { get { return "Version: 1.12.8"; } }
        /// <summary>
        /// A verbatim literal; the text has no backslashes or quotes, so the @ prefix does not
        /// change it. It is returned as-is, with no check on its form.
        /// </summary>
        public override string WebAddress { get { return @"http://www.brirarel.example/en"; } }
        
        public override string Screenshot { get { return "Screenshot"; } }
        /// <summary>
        /// Speed labels come in two forms. Speed05, Speed1 and Speed2 add a plain-word hint in
        /// parentheses, while the Short variants give only the multiplier. For example,
        /// Speed05Short and Speed05 both describe half speed.
        /// </summary>
        public override string Speed01 { get { return "0.1x"; } }
        public override string Speed02 { get { return "0.2x"; } }
        public override string Speed05Short { get { return "0.5х"; } }
        public override string Speed1Short { get { return "1х"; } }
        public override string Speed2Short { get { return "2х"; } }
        public override string Speed05 { get { return "0.5х (slower)"; } }
        public override string Speed1 { get { return "1х (normal)"; } }
        public override string Speed2 { get { return "2х (faster)"; } }
        public override string Speed5 { get { return "5x"; } }
        public override string Speed10 { get { return "10x"; } }
        public override string Speed20 { get { return "20x"; } }
        /// <summary>
        /// Environment.NewLine splits the label so that "Last" sits above "frame" in a narrow
        /// space.
        /// </summary>
        public override string LastFrame { get { return "Last" + Environment.NewLine + "frame"; } }	
        public override string ArchiveDisable { get { return "Archive recording for this camera is disabled"; } }
        public override string NoAccessToArchive { get { return "Archive access denied"; } }
        public override string SwitchVideoStream { get { return "Switch videostream"; } }
        public override string NotRotate { get { return "Rotation is not supported while playing H.264"; } }
        public override string SelectionDate { get { return "Date selection"; } }
        public override string SelectionDateTime { get { return "Date & time selection"; } }
        public override string Done { get { return "Done"; } }
        public override string Date { get { return "Date"; } }
        public override string Time { get { return "Time"; } }
        /// <summary>
        /// This is a full sentence reporting that archive playback has stopped. It is separate from
        /// PlayArchive, which is a prefix fragment.
        /// </summary>
        public override string StopArchive { get { return "Archive playback has been stopped"; } }
        public override string SelectionTime { get { return "Time selection"; } }
        public override string SelectionSpeed { get { return "Speed selection"; } }
        public override string ResetLanguare { get { return "Restart the application to change the language"; } }
        public override string RequestPTZ { get { return "Request PTZ camera capabilities"; } }
        public override string NoPTZ { get { return "PTZ capabilities not receiving"; } }
        /// <summary>
        /// The Title forms describe the direction of the focus move. FocusNear and FocusFar name
        /// the same two actions as front and back focus.
        /// </summary>
        public override string FocusFarTitle { get { return "Focus: farther"; } }
        public override string FocusNearTitle { get { return "Focus: nearer"; } }
        public override string FocusNear { get { return "Front focus"; } }
        public override string FocusFar { get { return "Back focus"; } }
        public override string Autofocus { get { return "Autofocus"; } }
        /// <summary>
        /// MoveTo and Execute end with a space, and Activate and Deactivate are lowercase, so they
        /// can be joined into a phrase. For example, MoveTo + Activate gives "Function MoveTo
        /// activated".
        /// </summary>
        public override string MoveToShort { get { return "MoveTo"; } }
        public override string MoveTo { get { return "Function MoveTo "; } }
        public override string Activate { get { return "activated"; } }
        public override string Deactivate { get { return "deactivated"; } }
        public override string Home { get { return "Default state"; } }
        public override string Execute { get { return "Execute "; } }
        public override string Presets { get { return "Presets"; } }
        public override string TechnicalSupport { get { return "Technical Support"; } }
        public override string TechnicalSupportRequest { get { return "E-mail for Technical Support"; } }
        /// <summary>
        /// EmailTheme, GoodMorning, HelpToSolveProblem and AppropriateSuggestion read as the
        /// subject, greeting and two body lines of a support e-mail. They hold text only, with no
        /// address.
        /// </summary>
        public override string EmailTheme { get { return "Brirarel Android. Technical Support Request"; } }
        public override string GoodMorning { get { return "Dear technical support,"; } }
        public override string HelpToSolveProblem { get { return "I ask you to help me solve a problem ..."; } }
        public override string AppropriateSuggestion { get { return "I would also like to offer an appropriate suggestion ..."; } }
        public override string SoundOn { get { return "Sound on"; } }
        public override string SoundOff { get { return "Sound off"; } }
        public override string MultiPicture { get { return "Multiple cameras View"; } }
        /// <summary>
        /// Two place names returned as plain labels; nothing else is attached to them here.
        /// </summary>
        public override string Perm { get { return "Perm"; } }
        public override string Novosibirsk { get { return "Novosibirsk"; } }
        /// <summary>
        /// These fragments build a playback status line. PlayArchive ends with a space and Speed
        /// starts with a comma, so PlayArchive + Forward + Speed + "2" + X gives "Archive playback
        /// forward, speed 2x".
        /// </summary>
        public override string PlayArchive { get { return "Archive playback "; } }
        public override string Forward { get { return "forward"; } }
        public override string Backward { get { return "backwards"; } }
        public override string Speed { get { return ", speed "; } }
        public override string X { get { return "x"; } }
        /// <summary>
        /// Archive ends with a colon and a space so a value can follow it directly. ArchiveMenu is
        /// the bare word for menu use.
        /// </summary>
        public override string Archive { get { return "ARCHIVE: "; } }
        public override string ArchiveMenu { get { return "Archive"; } }
        public override string ServerAdd { get { return "Add server"; } }
        public override string ServerDefaultName { get { return "New server"; } }
        public override string ChangeServer { get { return "Server modification"; } }
        public override string ServerAddition { get { return "Adding a server"; } }
        public override string ServerInfo { get { return "Server information:"; } }
        public override string ServerName { get { return "Server name"; } }
        public override string InputServerName { get { return "Enter server name"; } }
        public override string Address { get { return "Address"; } }
        public override string InputServerAddress { get { return "Enter server address"; } }
        public override string Port { get { return "Port"; } }
        public override string InputServerPort { get { return "Enter port number"; } }
        public override string UserInfo { get { return "User information:"; } }
        public override string Login { get { return "Login"; } }
        public override string InputUserLogin { get { return "Enter login"; } }
        public override string Password { get { return "Password"; } }
        public override string InputUserPassword { get { return "Enter password"; } }
        public override string ConnectingServer { get { return "Connecting to the server"; } }
        /// <summary>
        /// LongPressHint and LongPressHintOneLine carry the same help text. LongPressHint breaks
        /// after "Help:" with Environment.NewLine, and LongPressHintOneLine keeps it on one line.
        /// Wording changes should be made in both.
        /// </summary>
        public override string LongPressHint { get { return "Help:" + Environment.NewLine + " use long press to configure the Servers and views"; } }
        public override string LongPressHintOneLine { get { return "Help: use long press to configure the Servers and views"; } }
        /// <summary>
        /// The string starts with Environment.NewLine, so it puts the hint on a new line when
        /// appended after other text.
        /// </summary>
        public override string LongPress { get { return Environment.NewLine + "Use long press to configure the server"; } }
        /// <summary>
        /// This is the multi-line form of the connection error. ConnectionServerError and
        /// EditingServerError add a confirmation question for the add and save flows, and
        /// ConnectionServerErrorShot gives the bare statement. The Callevel set overrides all four,
        /// so a meaning change must be repeated there.
        /// </summary>
        public override string ConnectionServerErrorLong { get { return "BRIRAREL server is unavailable or network connection is missing." + Environment.NewLine + "Use long press to configure the server."; } }
        public override string ConnectionServerError { get { return "BRIRAREL server is unavailable or network connections are missing. Are you sure you want to add the server?"; } }
        public override string EditingServerError { get { return "BRIRAREL server is unavailable or network connections are missing. Are you sure you want to save changes?"; } }
        public override string ConnectionServerErrorShot { get { return "BRIRAREL server is unavailable or network connections are missing."; } }
        /// <summary>
        /// These bare questions repeat the closing sentences of ConnectionServerError and
        /// EditingServerError. Changing the wording in one place leaves the other copy unchanged.
        /// </summary>
        public override string AddServerQuestion { get { return "Are you sure you want to add the server?"; } }
        public override string EditServerQuestion { get { return "Are you sure you want to save changes?"; } }
        /// <summary>
        /// Ends with a space and no question mark, so a server name can be appended, followed by
        /// any closing punctuation.
        /// </summary>
        public override string RemoveServer { get { return "Are you sure you want to delete the server "; } }
        public override string Info { get { return "Information"; } }
        public override string GoBack { get { return "Press back button again to exit the application"; } }
        public override string Exit { get { return "Exit"; } }
        /// <summary>
        /// Grid choices list 15, 8, 6, 4 and 2 cameras. The counts exist only inside the text, and
        /// this class holds no numeric grid sizes.
        /// </summary>
        public override string Cameras15 { get { return "15 cameras"; } }
        public override string Cameras8 { get { return "8 cameras"; } }
        public override string Cameras6 { get { return "6 cameras"; } }
        public override string Cameras4 { get { return "4 cameras"; } }
        public override string Cameras2 { get { return "2 cameras"; } }
        public override string SelectGrid { get { return "Select the grid:"; } }
        public override string SelectionGrid { get { return "Grid selection"; } }
        public override string Views { get { return "Views"; } }
        public override string NewView { get { return "New View"; } }
        public override string Lock { get { return "Locked"; } }
        public override string RemoveView { get { return "Are you sure you want to delete the View?"; } }
        public override string ConnectToServer { get { return "Connect to server"; } }
        public override string NoCamerasInView { get { return "The selected View is empty. Do you want to fill it?"; } }
        /// <summary>
        /// Three default view names numbered 1 to 3. They are plain labels, so adding a fourth view
        /// name needs a new base property.
        /// </summary>
        public override string View1 { get { return "View 1"; } }
        public override string View2 { get { return "View 2"; } }
        public override string View3 { get { return "View 3"; } }
        public override string InputViewName { get { return "Enter View name"; } }
        public override string ViewMenu { get { return "View menu"; } }
        public override string AddView { get { return "Add View"; } }
        public override string AddCamera { get { return "Add camera"; } }
        public override string MyView { get { return "My View"; } }
        public override string NoViewName { get { return "You haven't entered a View name"; } }
        public override string NoCamerasAdd { get { return "You haven't added a camera"; } }
        /// <summary>
        /// These two parts are read with a number between them. For example, AddCameraError1 + 3 +
        /// AddCameraError2 gives "Impossible to add 3 more cameras to this grid".
        /// </summary>
        public override string AddCameraError1 { get { return "Impossible to add "; } }
        public override string AddCameraError2 { get { return " more cameras to this grid"; } }
        public override string PreView { get { return "Preview"; } }
        public override string See { get { return "Watch"; } }
        /// <summary>
        /// ErrorPort and NoRightsToConnect end with a space, so another message such as
        /// AccessDenied can follow them in one string.
        /// </summary>
        public override string ErrorPort { get { return "Use port of BRIRAREL server. "; } }
        public override string NoRightsToConnect { get { return "This user has no rights to connect to the server. "; } }
        public override string AccessDenied { get { return "Access Denied."; } }
        public override string ServerNotConfigured { get { return "Server not configured."; } }
        public override string Notification { get { return "Notification"; } }
        public override string Warning { get { return "Warning"; } }
        public override string Error { get { return "Error"; } }
        public override string AuthenticationError { get { return "Authentication error."; } }
        public override string InputError { get { return "Input error"; } }
        public override string InputIncorrect { get { return "Invalid input data"; } }
        /// <summary>
        /// The trailing space lets a range or value be appended, for example "Enter a valid number
        /// 1-30".
        /// </summary>
        public override string InputFps { get { return "Enter a valid number "; } }
        public override string PleaseWait { get { return "Please wait"; } }
        /// <summary>
        /// Environment.NewLine breaks the text into two lines, "Connection" and "is missing".
        /// </summary>
        public override string NoConnect { get { return "Connection" + Environment.NewLine + "is missing"; } }
        public override string SaveChanges { get { return "Save changes"; } }
        public override string Image { get { return "Image"; } }
        public override string Automatic { get { return "Auto"; } }
        public override string Portrait { get { return "Portrait"; } }
        public override string Landscape { get { return "Landscape"; } }
        public override string Orientation { get { return "Orientation"; } }
        public override string SetOrientation { get { return "Select orientation"; } }
        public override string SetInterfaceOrientation { get { return "Interface orientation settings"; } }
        public override string Other { get { return "Other settings"; } }
        public override string Reset { get { return "Reset all settings"; } }
        public override string ResetDialog { get { return "Are you sure you want to reset all settings?"; } }
        public override string ResetSummary { get { return "Reset all settings and restore the defaults"; } }
        /// <summary>
        /// GpuAcceleration and GpuAccelerationSummary return the same text, so the setting's title
        /// and summary read alike.
        /// </summary>
        public override string GpuAcceleration { get { return "Use H.264 media codec"; } }
        public override string GpuAccelerationSummary { get { return "Use H.264 media codec"; } }

        public override string Settings { get { return "Settings"; } }
        public override string Servers { get { return "Servers"; } }
        /// <summary>
        /// Name ends with a space, unlike the other short labels, so a value can be appended to it.
        /// </summary>
        public override string Name { get { return "Name "; } }
        public override string Options { get { return "Options"; } }
        public override string CameraNotSelected { get { return "Camera is not selected"; } }
        public override string About { get { return "About Brirarel"; } }
        public override string FullScreen { get { return "Full screen"; } }
        public override string HideBar { get { return "Hide bar"; } }
        public override string FullScreenSummary { get { return "Hide status bar"; } }
        public override string Proportion { get { return "Aspect ratio"; } }
        public override string FrameProportion { get { return "Aspect ratio of the video frame"; } }
        public override string SetProportionMode { get { return "Select the aspect ratio mode"; } }
        public override string Auto { get { return "Auto"; } }
        public override string Save { get { return "Save"; } }
        public override string NotSave { get { return "Don't save"; } }
        /// <summary>
        /// NotSleep and NotSleepLong return the same text in this set; only NotSleepSummary adds
        /// the energy warning.
        /// </summary>
        public override string NotSleep { get { return "Stay awake"; } }
        public override string NotSleepLong { get { return "Stay awake"; } }
        public override string NotSleepSummary { get { return "Auto-lock is disabled. Warning: high energy consumption"; } }
        public override string Fps { get { return "Frame rate"; } }
        public override string FpsSummary { get { return "Frames per second"; } }
        /// <summary>
        /// The ranges shown in FpsTitle (1-30) and FpsTitleMulti (1-10) are text only; this class
        /// does not enforce either limit.
        /// </summary>
        public override string FpsTitle { get { return "Frames per second (1-30)"; } }
        public override string FpsTitleMulti { get { return "Frames per second (1-10)"; } }
        public override string Ok { get { return "OK"; } }
        public override string Cancel { get { return "Cancel"; } }
        /// <summary>
        /// Edit returns "Change" rather than "Edit". Only the text shown to the user differs, and
        /// the property name stays Edit.
        /// </summary>
        public override string Edit { get { return "Change"; } }
        public override string Connect { get { return "Connect"; } }
        public override string Disconnect { get { return "Disconnect"; } }
        public override string Remove { get { return "Remove"; } }
        public override string Back { get { return "Back"; } }        
        public override string Zoom { get { return "Zoom"; } }
        public override string SaveFrame { get { return "Save the frame"; } }
        public override string SaveToGallery { get { return "Saved to gallery"; } }
        public override string Yes { get { return "Yes"; } }
        public override string No { get { return "No"; } }
        
        public override string SelectLanguage { get { return "Select language:"; } }
        public override string SelectOrientation { get { return "Select orientation:"; } }
        public override string Select { get { return "Select mode:"; } }
        /// <summary>
        /// Russian returns the language's own name in Cyrillic rather than an English word. English
        /// returns "English", so both names appear as their speakers write them.
        /// </summary>
        public override string Russian { get { return "Русский"; } }
        public override string English { get { return "English"; } }
        public override string LanguageCaption { get { return "Language"; } }
        public override string SetLanguage { get { return "Select language"; } }
        public override string LanguageSummary { get { return "Language settings"; } }
        /// <summary>
        /// The caption for the localization section; the text is independent of LanguageCaption and
        /// SetLanguage.
        /// </summary>
        public override string MyLocalization { get { return "Localization"; } }		
    }    
}
