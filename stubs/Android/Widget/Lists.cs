// Stand-in of Android.Widget's adapter views and adapters (part of the Android stand-in, see
// README.md): AdapterView, AbsListView, ListView with choice modes and item clicks, IListAdapter,
// BaseAdapter, BaseAdapter<T>, ArrayAdapter<T>. A ListView holds one row per adapter position,
// made by the adapter's GetView whenever the data changed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Database;
using Android.Views;

namespace Android.Widget
{
	public enum ChoiceMode { None = 0, Single = 1, Multiple = 2 }

	public partial interface IAdapter
	{
		int Count { get; }
		long GetItemId(int position);
		View GetView(int position, View convertView, ViewGroup parent);
		void RegisterDataSetObserver(DataSetObserver observer);
		void UnregisterDataSetObserver(DataSetObserver observer);
	}

	public partial interface IListAdapter : IAdapter
	{
		bool IsEnabled(int position);
	}

	public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter
	{
		readonly List<DataSetObserver> _observers = new List<DataSetObserver>();

		protected BaseAdapter() { }

		public abstract int Count { get; }
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
		public virtual bool IsEnabled(int position) { return true; }
		/// <summary>
		/// Android's DataSetObservable throws when an observer is null or already registered, and
		/// when an observer that was never registered is removed. This stub adds duplicates and
		/// nulls and ignores unknown removals.
		/// </summary>
		public virtual void RegisterDataSetObserver(DataSetObserver observer) { _observers.Add(observer); }
		public virtual void UnregisterDataSetObserver(DataSetObserver observer) { _observers.Remove(observer); }
		public virtual void NotifyDataSetChanged() { foreach (var o in _observers.ToArray()) o.OnChanged(); }
	}

	public abstract partial class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
	}

	public partial class ArrayAdapter : BaseAdapter
	{
		readonly Context _context;
		readonly int _resource;
		internal readonly List<object> Objects;

		internal ArrayAdapter(Context context, int resource, List<object> objects) { _context = context; _resource = resource; Objects = objects; }
		public override int Count { get { return Objects.Count; } }
		public override long GetItemId(int position) { return position; }

		/// <summary>A row of the platform's simple layouts (a TextView or CheckedTextView) or of an
		/// app layout whose root is, or holds, a TextView; the text is the item's ToString().</summary>
		public override View GetView(int position, View convertView, ViewGroup parent)
		{
			var row = convertView;
			if (row == null)
			{
				if (_resource == Android.Resource.Layout.SimpleListItemMultipleChoice || _resource == Android.Resource.Layout.SimpleListItemSingleChoice)
					row = new CheckedTextView(_context) { TextSize = 18 };
				else if (_resource == Android.Resource.Layout.SimpleListItem1 || _resource == Android.Resource.Layout.SimpleSpinnerItem || _resource == Android.Resource.Layout.SimpleSpinnerDropDownItem)
					row = new TextView(_context) { TextSize = 18 };
				else
					row = LayoutInflater.From(_context).Inflate(_resource, parent, false);
			}
			// Android's ArrayAdapter throws IllegalStateException when the row is not itself a
			// TextView. Here the first TextView found inside the row is used, and a row with none
			// is returned unchanged.
			var text = row as TextView ?? FirstText(row);
			if (text != null)
				text.Text = Objects[position]?.ToString();
			return row;
		}

		static TextView FirstText(View v)
		{
			if (v is TextView t) return t;
			if (v is ViewGroup g)
				foreach (var c in g.Children)
				{
					var f = FirstText(c);
					if (f != null) return f;
				}
			return null;
		}
	}

	public partial class ArrayAdapter<T> : ArrayAdapter
	{
		/// <summary>
		/// ToList copies the items, so later changes to the caller's list stay hidden even after
		/// NotifyDataSetChanged. Android's ArrayAdapter keeps and shows the given list itself.
		/// </summary>
		public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) : base(context, textViewResourceId, objects.Cast<object>().ToList()) { }
	}

	public abstract partial class AdapterView : ViewGroup
	{
		protected AdapterView(Context context) : base(context) { }

		public class ItemClickEventArgs : EventArgs
		{
			public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public class ItemLongClickEventArgs : EventArgs
		{
			public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
			public bool Handled { get; set; }
			public AdapterView Parent { get; private set; }
			public View View { get; private set; }
			public int Position { get; private set; }
			public long Id { get; private set; }
		}

		public event EventHandler<ItemClickEventArgs> ItemClick;
		public event EventHandler<ItemLongClickEventArgs> ItemLongClick;

		internal abstract IAdapter RawAdapter { get; }
		public int Count { get { return RawAdapter?.Count ?? 0; } }
		public long GetItemIdAtPosition(int position) { return RawAdapter?.GetItemId(position) ?? -1; }

		public virtual bool PerformItemClick(View view, int position, long id)
		{
			if (ItemClick == null) return false;
			ItemClick(this, new ItemClickEventArgs(this, view, position, id));
			return true;
		}

		public virtual bool PerformItemLongClick(View view, int position, long id)
		{
			if (ItemLongClick == null) return false;
			var args = new ItemLongClickEventArgs(true, this, view, position, id);
			ItemLongClick(this, args);
			return args.Handled;
		}

		public override void AddView(View child, int index, LayoutParams @params)
		{
			throw new NotSupportedException("addView(View, LayoutParams) is not supported in AdapterView");
		}
	}

	public abstract partial class AbsListView : AdapterView
	{
		sealed class Observer : DataSetObserver
		{
			readonly AbsListView _list;
			public Observer(AbsListView list) { _list = list; }
			public override void OnChanged() { _list._rowsStale = true; _list.RequestLayout(); }
		}

		readonly Observer _observer;
		bool _rowsStale = true;
		IListAdapter _adapter;
		ChoiceMode _choiceMode;
		readonly Android.Util.SparseBooleanArray _checkStates = new Android.Util.SparseBooleanArray();

		protected AbsListView(Context context) : base(context) { _observer = new Observer(this); }

		public virtual IListAdapter Adapter
		{
			get { return _adapter; }
			set
			{
				_adapter?.UnregisterDataSetObserver(_observer);
				_adapter = value;
				_adapter?.RegisterDataSetObserver(_observer);
				_checkStates.Clear();
				_observer.OnChanged();
			}
		}
		internal override IAdapter RawAdapter { get { return _adapter; } }

		public bool TextFilterEnabled { get; set; }

		public ChoiceMode ChoiceMode
		{
			get { return _choiceMode; }
			set { _choiceMode = value; _checkStates.Clear(); }
		}

		/// <summary>The check states set so far, unchecked entries kept as false (as Android does).</summary>
		public Android.Util.SparseBooleanArray CheckedItemPositions { get { return _choiceMode == ChoiceMode.None ? null : _checkStates; } }
		public bool IsItemChecked(int position) { return _checkStates.Get(position); }

		public void SetItemChecked(int position, bool value)
		{
			if (_choiceMode == ChoiceMode.None) return;
			if (_choiceMode == ChoiceMode.Single)
			{
				if (value) { _checkStates.Clear(); _checkStates.Put(position, true); }
				else if (_checkStates.Get(position)) _checkStates.Delete(position);
			}
			else
				_checkStates.Put(position, value);
			SyncChecks();
		}

		public override bool PerformItemClick(View view, int position, long id)
		{
			if (_choiceMode == ChoiceMode.Multiple)
				SetItemChecked(position, !_checkStates.Get(position));
			else if (_choiceMode == ChoiceMode.Single)
				SetItemChecked(position, true);
			bool handled = base.PerformItemClick(view, position, id);
			return handled || _choiceMode != ChoiceMode.None;
		}

		// ---- rows ------------------------------------------------------------------------------
		/// <summary>The rows as the adapter makes them now (GetView per position, old rows passed back).</summary>
		internal void RefreshRows()
		{
			var old = Children.ToList();
			foreach (var c in old) c.Parent = null;
			Children.Clear();
			int n = _adapter?.Count ?? 0;
			for (int i = 0; i < n; i++)
			{
				// A view is made for every adapter position, there is no scrolling, and the row
				// passed back is the one at the same index. Android's ListView makes only the rows
				// on screen and hands back recycled rows.
				var row = _adapter.GetView(i, i < old.Count ? old[i] : null, this);
				if (row == null) continue;
				if (row.Parent is ViewGroup p && p != this) p.RemoveView(row);
				if (row.LayoutParameters == null) row.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
				row.Parent = this;
				Children.Add(row);
			}
			_rowsStale = false;
			SyncChecks();
		}

		/// <summary>The row view of a position (made now if the data changed).</summary>
		public View RowAt(int position)
		{
			if (_rowsStale) RefreshRows();
			return position >= 0 && position < Children.Count ? Children[position] : null;
		}

		void SyncChecks()
		{
			if (_choiceMode == ChoiceMode.None) return;
			for (int i = 0; i < Children.Count; i++)
			{
				if (Children[i] is CheckedTextView ct) ct.Checked = _checkStates.Get(i);
				else if (Children[i] is CompoundButton cb) cb.Checked = _checkStates.Get(i);
			}
		}

		protected override void OnMeasure(int widthSpec, int heightSpec)
		{
			if (_rowsStale) RefreshRows();
			int h = PaddingTop + PaddingBottom, w = 0;
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				var lp = c.LayoutParameters;
				int ws = View.MeasureSpec.GetMode(widthSpec) == MeasureSpecMode.Unspecified ? View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified)
					: GetChildMeasureSpec(View.MeasureSpec.MakeMeasureSpec(View.MeasureSpec.GetSize(widthSpec), MeasureSpecMode.Exactly), PaddingLeft + PaddingRight, lp.Width);
				int hs = lp.Height >= 0 ? View.MeasureSpec.MakeMeasureSpec(lp.Height, MeasureSpecMode.Exactly) : View.MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
				c.Measure(ws, hs);
				h += c.MeasuredHeight;
				w = Math.Max(w, c.MeasuredWidth);
			}
			SetMeasuredDimension(View.Resolve(w + PaddingLeft + PaddingRight, widthSpec), View.Resolve(h, heightSpec));
		}

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			int y = PaddingTop;
			foreach (var c in Children)
			{
				if (c.Visibility == ViewStates.Gone) continue;
				c.Layout(PaddingLeft, y, PaddingLeft + c.MeasuredWidth, y + c.MeasuredHeight);
				y += c.MeasuredHeight;
			}
		}

		// ---- touch: a tap on a row is an item click, a long press an item long click -----------
		int _downRow = -1;

		/// <summary>
		/// Always intercepting means no view inside a row ever gets a touch. Android's AbsListView
		/// intercepts only once a drag starts scrolling, so buttons inside rows work there.
		/// </summary>
		public override bool OnInterceptTouchEvent(MotionEvent e) { return true; }

		public override bool OnTouchEvent(MotionEvent e)
		{
			if (!Enabled) return false;
			int row = -1;
			for (int i = 0; i < Children.Count; i++)
			{
				var c = Children[i];
				if (c.Visibility == ViewStates.Visible && e.GetY() >= c.Top && e.GetY() < c.Bottom) row = i;
			}
			switch (e.ActionMasked)
			{
				case MotionEventActions.Down: _downRow = row; break;
				case MotionEventActions.Up:
					if (row >= 0 && row == _downRow && (_adapter?.IsEnabled(row) ?? false))
					{
						long id = _adapter.GetItemId(row);
						// A long click is decided only when the finger lifts, from the time held.
						// Android fires it while the finger is still down, and a drag that stays
						// inside one row still counts as a tap here.
						if (e.EventTime - e.DownTime >= 500 && PerformItemLongClick(Children[row], row, id)) break;
						PerformItemClick(Children[row], row, id);
					}
					_downRow = -1;
					break;
				case MotionEventActions.Cancel: _downRow = -1; break;
			}
			return true;
		}
	}

	public partial class ListView : AbsListView
	{
		public ListView(Context context) : base(context) { }
	}
}

namespace Android.Database
{
	public abstract partial class DataSetObserver : Java.Lang.Object
	{
		public virtual void OnChanged() { }
	}
}

namespace Android.Util
{
	/// <summary>Stand-in of Android.Util.SparseBooleanArray: int keys kept sorted, each with a bool.</summary>
	public partial class SparseBooleanArray : Java.Lang.Object
	{
		readonly SortedList<int, bool> _map = new SortedList<int, bool>();
		public int Size() { return _map.Count; }
		public bool Get(int key) { return Get(key, false); }
		public bool Get(int key, bool valueIfKeyNotFound) { return _map.TryGetValue(key, out bool v) ? v : valueIfKeyNotFound; }
		public void Put(int key, bool value) { _map[key] = value; }
		public void Delete(int key) { _map.Remove(key); }
		public void Clear() { _map.Clear(); }
	}
}
