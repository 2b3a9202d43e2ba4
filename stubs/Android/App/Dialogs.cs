// Stand-in of Android.App's dialogs (part of the Android stand-in, see README.md): Dialog,
// AlertDialog (+Builder: title, message, icon, items, single-choice items, buttons, custom view),
// ProgressDialog, DatePickerDialog, TimePickerDialog. A shown dialog lies over the screen until
// dismissed (Android.Host.Screen prints it and presses its items and buttons); its window's views
// are laid out at the dialog's width.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Content
{
	public partial class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which) { Which = which; }
		public int Which { get; private set; }
	}
}

namespace Android.App
{
	public partial class Dialog : Java.Lang.Object
	{
		static readonly List<Dialog> _shown = new List<Dialog>();
		bool _created;

		/// <summary>The dialogs shown and not dismissed or hidden, the top one last.</summary>
		internal static List<Dialog> Shown { get { lock (_shown) return _shown.ToList(); } }

		public Dialog(Context context) : this(context, 0) { }
		public Dialog(Context context, int theme)
		{
			Context = context;
			// The theme id is only stored in this stub, while the public Dialog builds its window
			// with that theme.
			ThemeId = theme;
			Window = new Window(context);
		}

		static Tuple<int, int> Specs()
		{
			return Tuple.Create(View.MeasureSpec.MakeMeasureSpec(Android.Host.Platform.ScreenWidth * 9 / 10, MeasureSpecMode.Exactly),
				View.MeasureSpec.MakeMeasureSpec(Android.Host.Platform.ScreenHeight * 9 / 10, MeasureSpecMode.AtMost));
		}

		public Context Context { get; private set; }
		public int ThemeId { get; private set; }
		public Window Window { get; private set; }
		public bool IsShowing { get; private set; }
		public string Title { get; private set; }
		/// <summary>The activity that owns the dialog (the context's activity), if any.</summary>
		public Activity OwnerActivity { get { var c = Context; while (c is ContextWrapper w && !(c is Activity)) c = w.BaseContext; return c as Activity; } }
		internal bool Cancelable { get; private set; } = true;

		public event EventHandler DismissEvent;

		public virtual void SetTitle(string title) { Title = title; }
		public void SetCancelable(bool flag) { Cancelable = flag; }
		public void SetContentView(View view) { Window.SetContentView(view); }

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnStop() { }

		/// <summary>Puts the dialog on top of the screen (again, after Hide).</summary>
		public virtual void Show()
		{
			if (!_created) { _created = true; OnCreate(null); }
			lock (_shown) { _shown.Remove(this); _shown.Add(this); }
			LayoutPass.Roots[Window.DecorView] = Specs;
			Window.DecorView.RequestLayout();
			if (IsShowing) return;
			IsShowing = true;
			OnStart();
		}

		/// <summary>Takes the dialog off the screen without dismissing it.</summary>
		public void Hide()
		{
			lock (_shown) _shown.Remove(this);
			LayoutPass.Roots.TryRemove(Window.DecorView, out _);
		}

		public virtual void Dismiss()
		{
			Hide();
			if (!IsShowing) return;
			IsShowing = false;
			OnStop();
			Later(DismissEvent);
		}

		/// <summary>
		/// Cancel only dismisses in this stub, while the public Dialog first notifies its cancel
		/// listener and then dismisses.
		/// </summary>
		public virtual void Cancel() { Dismiss(); }

		/// <summary>Back: a cancelable dialog is cancelled.</summary>
		public virtual void OnBackPressed()
		{
			if (Cancelable) Cancel();
		}

		/// <summary>Listeners run on the UI thread after the current work, as Android posts them.</summary>
		void Later(EventHandler handler)
		{
			if (handler == null) return;
			var looper = Looper.MainLooper;
			if (looper == null || !new Handler(looper).Post(() => handler(this, EventArgs.Empty)))
				handler(this, EventArgs.Empty);
		}
	}

	public partial class AlertDialog : Dialog
	{
		internal sealed class ButtonInfo { public string Text; public EventHandler<DialogClickEventArgs> Handler; }

		internal readonly SortedDictionary<int, ButtonInfo> Buttons = new SortedDictionary<int, ButtonInfo>();
		internal string[] Items;
		internal EventHandler<DialogClickEventArgs> ItemsHandler;
		internal int CheckedItem = -1;
		internal bool SingleChoice;

		protected AlertDialog(Context context) : base(context) { }
		protected AlertDialog(Context context, int theme) : base(context, theme) { }

		public string Message { get; private set; }
		public int IconId { get; private set; }
		public View CustomTitle { get; private set; }
		public View View { get; private set; }

		public virtual void SetMessage(string message) { Message = message; }
		public void SetIcon(int resId) { IconId = resId; }
		public void SetCustomTitle(View customTitleView) { CustomTitle = customTitleView; }
		public void SetView(View view)
		{
			View = view;
			// Here the view is taken from any parent and then becomes the window's whole content,
			// replacing what was there, while the public AlertDialog puts a custom view into a
			// panel of its own layout beside its title, message and buttons.
			if (view.Parent is ViewGroup p) p.RemoveView(view);
			SetContentView(view);
		}

		public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) { Buttons[whichButton] = new ButtonInfo { Text = text, Handler = handler }; }
		public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) { SetButton(-1, text, handler); }
		public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) { SetButton(-2, text, handler); }

		/// <summary>Presses a button (-1 positive, -2 negative, -3 neutral): its handler runs, then the dialog is dismissed.</summary>
		public bool PressButton(int which)
		{
			if (!Buttons.TryGetValue(which, out var b)) return false;
			b.Handler?.Invoke(this, new DialogClickEventArgs(which));
			Dismiss();
			return true;
		}

		/// <summary>Chooses item n of the list: a plain list runs the handler and dismisses; a
		/// single-choice list marks it checked and runs the handler.</summary>
		public bool ChooseItem(int n)
		{
			if (Items == null || n < 0 || n >= Items.Length) return false;
			if (SingleChoice) CheckedItem = n;
			ItemsHandler?.Invoke(this, new DialogClickEventArgs(n));
			if (!SingleChoice) Dismiss();
			return true;
		}

		public partial class Builder : Java.Lang.Object
		{
			readonly Context _context;
			readonly int _theme;
			string _title, _message;
			int _icon;
			bool _cancelable = true;
			View _view;
			string[] _items;
			int _checked = -1;
			bool _single;
			EventHandler<DialogClickEventArgs> _itemsHandler;
			readonly SortedDictionary<int, ButtonInfo> _buttons = new SortedDictionary<int, ButtonInfo>();

			public Builder(Context context) : this(context, 0) { }
			public Builder(Context context, int theme) { _context = context; _theme = theme; }
			public Builder SetTitle(string title) { _title = title; return this; }
			public Builder SetMessage(string message) { _message = message; return this; }
			public Builder SetIcon(int iconId) { _icon = iconId; return this; }
			public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }
			public Builder SetView(View view) { _view = view; return this; }
			public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { _items = items; _itemsHandler = handler; _single = false; return this; }
			public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { _items = items; _checked = checkedItem; _itemsHandler = handler; _single = true; return this; }
			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons[-1] = new ButtonInfo { Text = text, Handler = handler }; return this; }
			public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons[-2] = new ButtonInfo { Text = text, Handler = handler }; return this; }
			public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) { _buttons[-3] = new ButtonInfo { Text = text, Handler = handler }; return this; }

			public AlertDialog Create()
			{
				var d = new AlertDialog(_context, _theme);
				d.SetTitle(_title);
				d.SetMessage(_message);
				d.SetIcon(_icon);
				d.SetCancelable(_cancelable);
				if (_view != null) d.SetView(_view);
				d.Items = _items;
				d.ItemsHandler = _itemsHandler;
				d.CheckedItem = _checked;
				d.SingleChoice = _single;
				foreach (var b in _buttons) d.Buttons[b.Key] = b.Value;
				return d;
			}
		}
	}

	public partial class ProgressDialog : AlertDialog
	{
		/// <summary>
		/// This stub shows no progress indicator and keeps only what AlertDialog holds, while the
		/// public ProgressDialog also draws a spinner or bar.
		/// </summary>
		public ProgressDialog(Context context) : base(context) { }
	}

	public partial class DatePickerDialog : AlertDialog
	{
		public class DateSetEventArgs : EventArgs
		{
			public DateSetEventArgs(DatePicker view, int year, int monthOfYear, int dayOfMonth) { View = view; Year = year; MonthOfYear = monthOfYear; DayOfMonth = dayOfMonth; }
			public DatePicker View { get; private set; }
			public int Year { get; private set; }
			/// <summary>Month 0-11.</summary>
			public int MonthOfYear { get; private set; }
			public int DayOfMonth { get; private set; }
		}

		/// <summary>The positive button ("Done") reports the picker's date through the callback.</summary>
		public DatePickerDialog(Context context, EventHandler<DateSetEventArgs> callBack, int year, int monthOfYear, int dayOfMonth) : base(context)
		{
			DatePicker = new DatePicker(context);
			DatePicker.UpdateDate(year, monthOfYear, dayOfMonth);
			SetView(DatePicker);
			SetButton(-1, "Done", (s, e) => callBack?.Invoke(this, new DateSetEventArgs(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth)));
		}

		public DatePicker DatePicker { get; private set; }
	}

	public partial class TimePickerDialog : AlertDialog
	{
		public class TimeSetEventArgs : EventArgs
		{
			public TimeSetEventArgs(TimePicker view, int hourOfDay, int minute) { View = view; HourOfDay = hourOfDay; Minute = minute; }
			public TimePicker View { get; private set; }
			public int HourOfDay { get; private set; }
			public int Minute { get; private set; }
		}

		/// <summary>The positive button ("Done") reports the picker's time through the callback.</summary>
		public TimePickerDialog(Context context, EventHandler<TimeSetEventArgs> callBack, int hourOfDay, int minute, bool is24HourView) : base(context)
		{
			// The is24HourView argument is ignored in this stub, while the public TimePickerDialog
			// sets the picker's 24-hour mode from it.
			_picker = new TimePicker(context) { Hour = hourOfDay, Minute = minute };
			SetView(_picker);
			SetButton(-1, "Done", (s, e) => callBack?.Invoke(this, new TimeSetEventArgs(_picker, _picker.Hour, _picker.Minute)));
		}

		readonly TimePicker _picker;
	}
}
