/*
 * Supplies the Russian text for the user interface as read-only virtual string properties. Each
 * getter returns a constant literal, so the class holds no state and the properties can be read in
 * any order. Some values are complete phrases. Others are fragments with deliberate leading or
 * trailing spaces that only read correctly once joined with a number, a name or another fragment.
 * A few embed Environment.NewLine, which is resolved at runtime ("\n" on Unix-like systems such as
 * Android, "\r\n" on Windows), so the exact characters of those values depend on the platform.
 */
using System;

namespace Localization
{
	/// <summary>
	/// Every property is virtual, so a derived class can replace any single text by overriding it.
	/// A member that is not overridden keeps the Russian value defined here, which means a partial
	/// translation shows Russian for every text it leaves out.
	/// </summary>
	public class MyLocalizationStrings
	{
		/// <summary>
		/// Returns a short language code, not a display name; the display names live in Russian and
		/// English further down.
		/// </summary>
		public virtual string Language {
			get { 
				return "Ru";
			}
		}

		/// <summary>
		/// The same name is also written literally inside DemoServerName and EmailTheme, so
		/// changing it here does not change those two texts.
		/// </summary>
		public virtual string AppicationName{
			get{
				return "Brirarel";
			}
		}

		public virtual string Screenshot{
			get {
				return "Скриншот";
			}
		}

		public virtual string DemoServerName{
			get {
				return "Brirarel демо";
			}
		}

		public virtual string SelectionDate{
			get {
				return "Выбор даты";
			}
		}

		public virtual string SelectionTime{
			get {
				return "Выбор времени";
			}
		}

		public virtual string SelectionSpeed{
			get {
				return "Выбор скорости";
			}
		}

		public virtual string WebAddress{
			get {
				return "http://www.vendor.example";
			}
		}

		/// <summary>
		/// The version number is part of the literal, not read from the assembly, so it changes
		/// only when this string is edited.
		/// </summary>
		public virtual string Version{
			get {
				return "Версия: 1.12.8";
			}
		}

		public virtual string	ResetLanguare{
			get {
				return "Для изменения языка интерфейса перезапустите приложение";
			}
		}

		public virtual string	NotRotate{
			get {
				return "Поворот видео не поддерживается при воспроизведении H.264";
			}
		}

		public virtual string	RequestPTZ{
			get {
				return "Идет опрос PTZ возможностей камеры";
			}
		}

		public virtual string	NoPTZ{
			get {
				return "PTZ возможности камеры не получены";
			}
		}

		public virtual string	Autofocus{
			get {
				return "Автофокус";
			}
		}

		public virtual string	FocusNearTitle{
			get {
				return "Фокус: ближе";
			}
		}

		public virtual string	FocusFarTitle{
			get {
				return "Фокус: дальше";
			}
		}

		public virtual string	Ptz{
			get {
				return "PTZ";
			}
		}

		/// <summary>
		/// MoveToShort is the bare label. MoveTo ends with a space so that Activate or Deactivate
		/// can follow it, e.g. MoveTo + Activate gives "Функция центрирования активирована".
		/// </summary>
		public virtual string	MoveToShort{
			get {
				return "Центрирование";
			}
		}
		public virtual string	MoveTo{
			get {
				return "Функция центрирования ";
			}
		}

		public virtual string	Home{
			get {
				return "Домашнее положение";
			}
		}

		public virtual string	Activate{
			get {
				return "активирована";
			}
		}

		public virtual string	Deactivate{
			get {
				return "деактивирована";
			}
		}


		public virtual string	FocusNear{
			get {
				return "Фокусирование на ближних объектах";
			}
		}

		public virtual string	FocusFar{
			get {
				return "Фокусирование на дальних объектах";
			}
		}
		public virtual string	Presets{
			get {
				return "Пресеты";
			}
		}

		/// <summary>
		/// The trailing space keeps whatever word is appended after it separated.
		/// </summary>
		public virtual string	Execute{
			get {
				return "Выполняется ";
			}
		}

		public virtual string	TechnicalSupport{
			get {
				return "Обратная связь (e-mail)";
			}
		}

		public virtual string	TechnicalSupportRequest{
			get {
				return "E-mail в тех поддержку";
			}
		}
	
		/// <summary>
		/// Returns the support mailbox address itself, while TechnicalSupport and
		/// TechnicalSupportRequest hold the labels shown to the user.
		/// </summary>
		public virtual string	SendEmail{
			get {
				return "support@vendor.example";
			}
		}
		public virtual string	EmailTheme{
			get {
				return "Brirarel Android. Обращение в тех поддержку";
			}
		}

		/// <summary>
		/// GoodMorning, HelpToSolveProblem and AppropriateSuggestion are a greeting and two lead-in
		/// lines ending in a colon. None of them carries a line break, so any layout between them
		/// has to be added where they are joined.
		/// </summary>
		public virtual string	GoodMorning{
			get {
				return "Добрый день!";
			}
		}

		public virtual string	HelpToSolveProblem{
			get {
				return "Прошу помочь в решении следующей проблемы:";
			}
		}

		public virtual string	AppropriateSuggestion{
			get {
				return "Также хочу высказать пожелания:";
			}
		}

		public virtual string	Perm{
			get {
				return "Пермь";
			}
		}
		/// <summary>
		/// These fragments fit together with their spaces and comma already in place. PlayArchive +
		/// Forward + Speed + "2" + X gives "Воспроизведение архива вперед, скорость 2x".
		/// </summary>
		public virtual string	PlayArchive{
			get {
				return "Воспроизведение архива ";
			}
		}
	
		public virtual string	Forward{
			get {
				return "вперед";
			}
		}

		public virtual string	Backward{
			get {
				return "назад";
			}
		}

		public virtual string	Speed{
			get {
				return ", скорость ";
			}
		}

		/// <summary>
		/// A lowercase Latin x used as a speed suffix, e.g. "5" + X gives "5x".
		/// </summary>
		public virtual string	 X{
			get {
				return "x";
			}
		}

		/// <summary>
		/// Upper case with a trailing ": " so that a following value reads as a labelled field;
		/// ArchiveMenu is the plain menu word.
		/// </summary>
		public virtual string	Archive{
			get {
				return "АРХИВ: ";

			}
		}
		public virtual string	ArchiveMenu{
			get {
				return "Архив";
			}
		}

		public virtual string	HideBar{
			get {
				return "Полноэкранный режим";
			}
		}
		public virtual string	Moskow{
			get {
				return "Москва";
			}
		}

		public virtual string	SoundOn{
			get {
				return "Включить звук";
			}
		}

		public virtual string	SoundOff{
			get {
				return "Отключить звук";
			}
		}

		public virtual string	MultiPicture{
			get {
				return "Мультикартинка";
			}
		}
		public virtual string	Novosibirsk{
			get {
				return "Новосибирск";
			}
		}

		public virtual string	ServerAdd{
			get {
				return "Добавить сервер";
			}
		}
		public virtual string	ServerDefaultName{
			get {
				return "Новый сервер";
			}
		}

		public virtual string	ChangeServer{
			get {
				return "Изменение сервера";
			}
		}

		public virtual string ServerAddition{
			get {
				return "Добавление сервера";
			}
		}


		public virtual string	ServerInfo{
			get {
				return "Информация о сервере:";
			}
		}
		public virtual string	ServerName{
			get {
				return "Имя сервера";
			}
		}

		public virtual string	InputServerName{
			get {
				return "Введите имя сервера";
			}
		}

		public virtual string	Address{
			get {
				return "Адрес";
			}
		}
		public virtual string	InputServerAddress{
			get {
				return "Введите адрес сервера";
			}
		}

		public virtual string Port{
			get {
				return "Порт";
			}
		}

		public virtual string InputServerPort{
			get {
				return "Введите порт";
			}
		}

		public virtual string	UserInfo{
			get {
				return "Информация о пользователе:";
			}
		}
		public virtual string	Login{
			get {
				return "Логин";
			}
		}

		public virtual string InputUserLogin{

			get {
				return "Введите имя";
			}
		}

		public virtual string	Password{
			get {
				return "Пароль";
			}
		}
		public virtual string	InputUserPassword{
			get {
				return "Введите пароль";
			}
		}

		public virtual string	ConnectingServer{
			get {
				return "Подключение к серверу";
			}
		}

		/// <summary>
		/// Same hint as LongPressHintOneLine, but Environment.NewLine splits it into two lines. Use
		/// LongPressHint where the two-line layout is wanted and LongPressHintOneLine where the text
		/// must stay on one line.
		/// </summary>
		public virtual string	LongPressHint{
			get {
				return "Подсказка:" + Environment.NewLine + "Для редактирования серверов и видов используйте долгое нажатие";
			}
		}

		public virtual string	LongPressHintOneLine{
			get {
				return "Подсказка: Для редактирования серверов и видов используйте долгое нажатие";
			}
		}

		/// <summary>
		/// Starts with a line break, so when appended to another message this hint begins on its
		/// own line.
		/// </summary>
		public virtual string LongPress{
			get{
				return Environment.NewLine +  "Для редактирования сервера используйте долгое нажатие";
			}
		}

		/// <summary>
		/// Splits into three lines with two NewLine breaks; the last line is the LongPress text
		/// without its leading break.
		/// </summary>
		public virtual string ConnectionServerErrorLong{
			get{
				return "Cервер BRIRAREL недоступен или отсутствует" + Environment.NewLine +  "сетевое соединение." + Environment.NewLine +  "Для редактирования сервера используйте долгое нажатие";
			}
		}

		/// <summary>
		/// Matches ConnectionServerErrorShot + AddServerQuestion character for character, so either
		/// the combined form or the two parts can be shown.
		/// </summary>
		public virtual string ConnectionServerError{
			get {
				return "Сервер BRIRAREL недоступен или отсутствует сетевое соединение. Вы уверены что хотите добавить сервер ?";
			}
		} 


		public virtual string EditingServerError{
			get {
				return "Cервер BRIRAREL недоступен или отсутствует сетевое соединение. Вы уверены что хотите изменить данные ?";
			}
		}

		/// <summary>
		/// Ends at the period with no question, for places where no confirmation is asked.
		/// </summary>
		public virtual string ConnectionServerErrorShot{
			get {
				return "Сервер BRIRAREL недоступен или отсутствует сетевое соединение.";
			}
		}

		/// <summary>
		/// The leading space lets this question follow a sentence that ends in a period without
		/// running into it.
		/// </summary>
		public virtual string AddServerQuestion{
			get {
				return " Вы уверены что хотите добавить сервер ?";
			}
		}

		public virtual string EditServerQuestion{
			get {
				return " Вы уверены что хотите изменить данные ?";
			}
		}
		
		/// <summary>
		/// Ends with a space and no question mark, so a server name can be appended; any closing
		/// punctuation must come from wherever the name is joined.
		/// </summary>
		public virtual string RemoveServer{
			get {
				return "Вы хотите удалить сервер ";
			}
		}

		public virtual string Info{
			get {
				return "Инфо";
			}
		}

		public virtual string GoBack{
			get {
				return "Нажмите еще раз Назад, чтобы выйти из приложения";
			}
		}

		public virtual string Exit{
			get {
				return "Выход";
			}
		}

		/// <summary>
		/// The noun form follows Russian number agreement: "камеры" after 2 and 4, "камер" after 6,
		/// 8 and 15. A new count needs its own text chosen by that rule.
		/// </summary>
		public virtual string Cameras15{
			get {
				return "15 камер";
			}
		}

		public virtual string Cameras8{
			get {
				return "8 камер";
			}
		}

		public virtual string Cameras6{
			get {
				return "6 камер";
			}
		}

		public virtual string Cameras4{
			get {
				return "4 камеры";
			}
		}

		public virtual string Cameras2{
			get {
				return "2 камеры";
			}
		}

		public virtual string SelectGrid{
			get {
				return "Выберите cетку:";
			}
		}

		public virtual string SelectionGrid{
			get {
				return "Выбор сетки";
			}
		}

		public virtual string Views{
			get {
				return "Виды";
			}
		}

		public virtual string NewView{
			get {
				return "Новый вид";
			}
		}

		public virtual string Lock{
			get {
				return "Заблокировано";
			}
		}

		/// <summary>
		/// Built like RemoveServer: a trailing space for the view name and no closing punctuation.
		/// </summary>
		public virtual string RemoveView{
			get {
				return "Вы хотите удалить вид ";
			}
		}

		public virtual string ConnectToServer{
			get {
				return "Подключитесь к серверу";
			}
		}

		public virtual string NoCamerasInView{
			get {
				return "В выбранном виде нет ни одной камеры. Хотите заполнить вид ?";
			}
		}

		public virtual string View1{
			get {
				return "Вид 1";
			}
		}

		public virtual string View2{
			get {
				return "Вид 2";
			}
		}

		public virtual string View3{
			get {
				return "Вид 3";
			}
		}

		public virtual string InputViewName{
			get {
				return "Введите имя вида";
			}
		}

		public virtual string ViewMenu{
			get {
				return "Меню вида";
			}
		}

		public virtual string AddView {
			get {
				return "Добавить вид";
			}
		}

		public virtual string AddCamera{
			get {
				return "Добавить камеру";
			}
		}
		/// <summary>
		/// The trailing space separates a suffix, e.g. MyView + "2" gives "Мой вид 2".
		/// </summary>
		public virtual string MyView{
			get {
				return "Мой вид ";
			}
		}

		public virtual string NoViewName{
			get {
				return "Вы не ввели имя вида";
			}
		}

		public virtual string NoCamerasAdd{
			get {
				return "Вы не добавили ни одной камеры";
			}
		}

		/// <summary>
		/// AddCameraError1 and AddCameraError2 bracket a number. With 4 between them the result is
		/// "Для данной сетки нельзя выбрать больше 4 камер".
		/// </summary>
		public virtual string AddCameraError1{
			get {
				return "Для данной сетки нельзя выбрать больше ";
			}
		}

		public virtual string AddCameraError2{
			get {
				return " камер";
			}
		}


		public virtual string PreView{
			get {
				return "Предпросмотр";
			}
		}

		public virtual string See{
			get {
				return "Просмотреть";
			}
		}
		public virtual string NoRightsToConnect{
			get {
				return "У данного пользователя нет прав для подключения к серверу.";
			}
		}
		public virtual string ErrorPort{
			get {
				return "Для подключения необходимо использовать порт BRIRAREL сервера.";
			}
		}
		public virtual string AccessDenied{
			get {
				return "Доступ запрещен.";
			}
		}
		public virtual string ServerNotConfigured{
			get {
				return "Сервер не сконфигурирован.";
			}
		}
		public virtual string Notification{
			get {
				return "Уведомление";
			}
		}

		public virtual string Warning{
			get {
				return "Предупреждение";
			}
		}

		/// <summary>
		/// The trailing space leaves room for a code or detail appended after the word.
		/// </summary>
		public virtual string Error{
			get {
				return "Ошибка ";
			}
		}

		public virtual string AuthenticationError{
			get {
				return "Ошибка аутентификации.";
			}
		}

		public virtual string InputError{
			get {
				return "Ошибка ввода";
			}
		}

		public virtual string InputIncorrect{
			get {
				return "Ввод некорректных данных";
			}
		}

		public virtual string InputFps{
			get {
				return "Введите корректное число";
			}
		}

		public virtual string	PleaseWait{
			get {
				return "Пожалуйста, подождите";
			}
		}

		/// <summary>
		/// Two lines joined by NewLine, so the text wraps at a fixed point regardless of the
		/// available width.
		/// </summary>
		public virtual string NoConnect{
			get{
				return "Отсутствует" + Environment.NewLine + "соединение";
			}
		}

		/// <summary>
		/// Like GpuAccelerationSummary, the text refers to using the H.264 codec for displaying
		/// video.
		/// </summary>
		public virtual string GpuAcceleration{

			get{
				return "Использовать кодек Н.264";
			}
		}

		public virtual string GpuAccelerationSummary{
			get{
				return "Использование кодека Н.264 при отображении видео";
			}
		}

		public virtual string SaveChanges{
			get {
				return "Сохранить изменения";
			}
		}

		public virtual string Image{
			get {
				return "Изображение";
			}
		}

		public virtual string Automatic{
			get {
				return "Автоматическая";
			}
		}

		public virtual string Portrait{
			get {
				return "Портретная";
			}
		}

		public virtual string Landscape{
			get {
				return "Пейзажная";
			}
		}

		public virtual string Orientation{
			get {
				return "Ориентация";
			}
		}

		public virtual string SetOrientation{
			get {
				return "Выберите ориентацию";
			}
		}

		public virtual string SetInterfaceOrientation{
			get {
				return "Установка ориентации интерфейса";
			}
		}

		public virtual string Other{
			get {
				return "Прочее";
			}
		}

		public virtual string MyLocalization{
			get{
				return "Локализация";
			}
		}

		public virtual string Reset{
			get {
				return "Сброс настроек";
			}
		}

		public virtual string ResetDialog{
			get {
				return "Вы действительно хотите произвести сброс всех настроек ?";
			}
		}

		public virtual string ResetSummary{
			get {
				return "Сброс всех пользовательских настроек и восстановление параметров по умолчанию";
			}
		}

		public virtual string Settings{
			get {
				return "Настройки";
			}
		}

		public virtual string Servers{
			get {
				return "Серверы";
			}
		}

		/// <summary>
		/// Ends with a space, like the other prefix fragments in this class.
		/// </summary>
		public virtual string Name{
			get {
				return "Название ";
			}
		}

		public virtual string Options{
			get {
				return "Опции";
			}
		}
		
		public virtual string CameraNotSelected{
			get {
				return "Камера не выбрана";
			}
		}

		public virtual string About{
			get {
				return "О программе";
			}
		}

		public virtual string FullScreen{
			get {
				return "Полный экран";
			}
		}

		public virtual string FullScreenSummary{
			get {
				return "Скрытие панели статуса при отображении видео";
			}
		}

		public virtual string Proportion{
			get {
				return "Пропорции";
			}
		}

		public virtual string FrameProportion{
			get {
				return "Пропорции видеокадров";
			}
		}

		public virtual string SetProportionMode{
			get {
				return "Выберите режим сохранения пропорций";
			}
		}

		public virtual string Auto{
			get {
				return "Автоматически";
			}
		}

		public virtual string Save{
			get {
				return "Сохранять";
			}
		}

		public virtual string NotSave{
			get {
				return "Не сохранять";
			}
		}

		public virtual string NotSleep{
			get {
				return "Запрет cна";
			}
		}

		public virtual string NotSleepLong{
			get {
				return "Запрет спящего режима";
			}
		}

		public virtual string NotSleepSummary{
			get {
				return "Отключение экрана не выполняется. Предупреждение: интенсивное использование батареи";
			}
		}

		public virtual string Fps{
			get {
				return "Частота кадров";
			}
		}

		public virtual string FpsSummary {
			get {
				return "Количество сменяемых кадров за единицу времени";
			}
		}

		/// <summary>
		/// The 1-30 range here and the 1-10 range in FpsTitleMulti are label text only; nothing in
		/// this class enforces either limit.
		/// </summary>
		public virtual string FpsTitle {
			get{
				return "Кадров в секунду (1-30)";
			}
		}

		public virtual string FpsTitleMulti {
			get{
				return "Кадров в секунду (1-10)";
			}
		}

		public virtual string Ok {
			get {
				return "OK";
			}
		}

		public virtual	string Cancel{
			get {
				return "Отмена";
			}
		}

		public virtual string Edit{
			get {
				return "Изменить";
			}
		}

		public virtual string Connect{
			get {
				return "Подключить";
			}
		}

		public virtual string Disconnect{
			get {
				return "Отключить";
			}
		}

		public virtual string Remove{
			get {
				return "Удалить";
			}
		}

		public virtual string Back{
			get {
				return "Назад";
			}
		}

		public virtual string StopArchive{
			get {
				return "Воспроизведение архива остановлено";
			}
		}
		/// <summary>
		/// Speed01 and Speed02 carry only the multiplier, while the 0.5, 1 and 2 speeds come in a
		/// bare Short form and a long form with a description in parentheses.
		/// </summary>
		public virtual string Speed01{
			get {
				return "0.1x";
			}
		}
		public virtual string Speed02{
			get {
				return "0.2x";
			}
		}

		public virtual string SelectionDateTime{
			get {
				return "Выбор даты и времени";
			}
		}

		/// <summary>
		/// The Short variants hold just the multiplier, for places where the descriptive form from
		/// Speed05, Speed1 and Speed2 would not fit.
		/// </summary>
		public virtual string Speed05Short{
			get {
				return "0.5х";
			}
		}
		public virtual string Speed1Short{
			get {
				return "1х";
			}
		}
		public virtual string Speed2Short{
			get {
				return "2х";
			}
		}
		public virtual string Speed05{
			get {
				return "0.5х (медленнее)";
			}
		}
		public virtual string Speed1{
			get {
				return "1х (нормально)";
			}
		}
		public virtual string Speed2{
			get {
				return "2х (быстрее)";
			}
		}
		/// <summary>
		/// Speed5, Speed10 and Speed20 have only the bare multiplier form, with no descriptive
		/// variant.
		/// </summary>
		public virtual string Speed5{
			get {
				return "5x";
			}
		}
		public virtual string Speed10{
			get {
				return "10x";
			}
		}
		public virtual string Speed20{
			get {
				return "20x";
			}
		}
		/// <summary>
		/// Two lines joined by NewLine, the same layout as NoConnect.
		/// </summary>
		public virtual string LastFrame{
			get {
				return "Последний" + Environment.NewLine + "кадр";
			}
		}
		public virtual string ArchiveDisable{
			get {
				return "Для данной камеры запись в архив отключена";
			}
		}
		public virtual string NoAccessToArchive{
			get {
				return "В доступе в архив отказано";
			}
		}
		public virtual string Zoom{
			get {
				return "Цифровой зум";
			}
		}
		public virtual string SwitchVideoStream{
			get {
				return "Переключить видеопоток";
			}
		}
		public virtual string SaveFrame{
			get {
				return "Сохранить кадр";
			}
		}
		public virtual string SaveToGallery{
			get {
				return "Сохранено в Галерею";
			}
		}
		public virtual string Yes{
			get {
				return "Да";
			}
		}
		public virtual string No{
			get {
				return "Нет";
			}
		}
		/// <summary>
		/// Differs from SetLanguage only by its trailing colon; SelectOrientation and
		/// SetOrientation are paired in the same way.
		/// </summary>
		public virtual string SelectLanguage{
			get {
				return "Выберите язык:";
			}
		}
		public virtual string Done{
			get {
				return "Готово";
			}
		}
		public virtual string Date{
			get {
				return "Дата";
			}
		}
		public virtual string Time{
			get {
				return "Время";
			}
		}
		public virtual string SelectOrientation{
			get {
				return "Выберите ориентацию:";
			}
		}
		public virtual string Select{
			get {
				return "Выберите режим:";
			}
		}
		/// <summary>
		/// Russian and English each return the language's name written in that language, so English
		/// stays in Latin letters inside this otherwise Russian class.
		/// </summary>
		public virtual string Russian{
			get {
				return "Русский";
			}
		}


		public virtual string English{
			get {
				return "English";
			}
		}
		/// <summary>
		/// LanguageCaption is the short heading, SetLanguage the prompt, and LanguageSummary the
		/// one-line description of the language setting.
		/// </summary>
		public virtual string LanguageCaption{
			get {
				return "Язык";
			}
		}	
		public virtual string SetLanguage{
			get {
				return "Выберите язык";
			}
		}
		/// <summary>
		/// Like ResetSummary, FullScreenSummary and NotSleepSummary, this is a full explanatory
		/// sentence without a final period.
		/// </summary>
		public virtual string LanguageSummary{
			get {
				return "Установка языка интерфейса";
			}
		}
	}
}
