/*
 * Lets the user build a new camera view, or edit an existing one, on the connected server. The
 * screen has a multi-choice list of the server's active channels, a name field and a grid-layout
 * selector. OnCreate fills the list; when the intent carries a "selectView" id, it also loads that
 * view's name, grid and cameras, then builds the grid dialog items and the selector row. The
 * chosen grid (_gView) sets the tick limit _maxChek, which lv_ItemClick enforces and
 * GridList_ItemClick updates, trimming ticks when the grid shrinks. button_Click turns the ticked
 * rows into slot-to-camera ids, inserts or updates the view under ApplicationManager.LockObj,
 * saves and closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Localization;
using Brirarel.UIControls.Adapters;
using Brirarel.Util;
using Manager;
using System.IO;
using Common.Helpers;
using Java.IO;

namespace Brirarel.Controllers
{
    [Activity(Theme = "@android:style/Theme.Black")]
    public class AddViewActivity : Activity
    {
        #region Fields

        /// <summary>
        /// Number of active channels when the list was filled; the tick-counting loops scan rows 0
        /// to this count minus 1.
        /// </summary>
        private int _countCameras;
        /// <summary>
        /// Grid chosen for the view, and below it the most cameras that grid can hold. The defaults
        /// (Eight, 8) match the default EightCamGrid selection in OnCreate, and both are reassigned
        /// together when an existing view is loaded or another grid is picked.
        /// </summary>
        private Greed _gView = Greed.Eight;
        private int _maxChek = 8;
        /// <summary>
        /// Id of the view being edited, taken from the "selectView" intent extra; empty means a new
        /// view, which button_Click uses to choose between insert and update.
        /// </summary>
        private string _guid;
        private ListView _lv;

        /// <summary>
        /// Dialog from the latest ShowGridDialog call, closed by GridList_ItemClick after a pick.
        /// </summary>
        private AlertDialog _gridViewDialog;
        /// <summary>
        /// Grid choices shown in the dialog; the current one carries Guid.Empty as its Id and every
        /// other one a fresh Guid.
        /// </summary>
        private List<ListItem> _gridDialogItems;
        /// <summary>
        /// Title and icon in the selector row, created by CreateSpinnerVeiw and rewritten after
        /// each grid pick.
        /// </summary>
        private TextView _gridLabel;
        private ImageView _gridIcon;

        #endregion Fields


        #region Overrides of Activity

        protected override void OnCreate(Bundle bundle)
        {
            var preferences = Android.Preferences.PreferenceManager.GetDefaultSharedPreferences(ApplicationContext);
            base.OnCreate(bundle);

            SetContentView(Resource.Layout.Grider);
            Title = MyLocalization.Strings.ViewMenu;
            _lv = FindViewById<ListView>(Resource.Id.CheckablelistView1);
            var myList = new List<string>();
            myList.Clear();
            var server = ApplicationManager.GetConnectedServer();

            // Everything after this needs the server's channels and views.
            if (server == null) return;
            _countCameras = server.ActiveChannels.Count;
            // Row i of the list is channel i of ActiveChannels; button_Click relies on this same
            // order to map checked rows back to channel ids.
            myList.AddRange(server.ActiveChannels.Select(cam => cam.Name));

            // SimpleListItemMultipleChoice with ChoiceMode.Multiple gives each row a checkbox
            // whose state the ListView tracks by position.
            var adapter = new ArrayAdapter<String>(this, Android.Resource.Layout.SimpleListItemMultipleChoice, myList);
            _lv.ChoiceMode = ChoiceMode.Multiple;
            _lv.Adapter = adapter;
            _lv.Clickable = true;
            _lv.TextFilterEnabled = true;
            _lv.ItemClick += lv_ItemClick;

            var button = FindViewById<Button>(Resource.Id.button1);
            button.Click += button_Click;

            var etName = FindViewById<TextView>(Resource.Id.etNewViewName);

            // The default name suffix is one past the existing view count, e.g. 3 views give "4".
            var newViewNemerator = (server.Views.Count + 1).ToString();
            etName.Text = MyLocalization.Strings.MyView + newViewNemerator;
            etName.Hint = MyLocalization.Strings.InputViewName;

           // A present, non-empty extra switches the activity into edit mode.
           _guid = Intent.GetStringExtra("selectView") ?? string.Empty;

            // Вариант вида по умолчанию
            var selectedItem = ListItemType.EightCamGrid;
            string gridButtonText = MyLocalization.Strings.Cameras8;
            int gridButtonIcon = Resource.Drawable.view_8;

            if (!string.IsNullOrEmpty(_guid))
            {
                // The extra is parsed as a Guid and matched against the server's views; if no view
                // matches, setup stops here.
                var view = server.Views.Find(v => v.Id == new Guid(_guid));
                if (view == null) return;

                etName.Text = view.Name;
                _gView = view.GreedView;
                // The limit follows the stored grid, so ticking is checked against that view's
                // capacity from the start.
                _maxChek = GridTypesHelper.TypeCapacity(view.GreedView);

                // Maps the stored grid to its dialog entry, selector text and icon; the custom
                // variants share the text of their plain counterparts but use different icons.
                switch (view.GreedView)
                {
                    case Greed.Fifteen:
                        selectedItem = ListItemType.FifCamGrid;
                        gridButtonText = MyLocalization.Strings.Cameras15;                        
                        gridButtonIcon = Resource.Drawable.view_15;
                        break;
                    case Greed.Eight:
                        selectedItem = ListItemType.EightCamGrid;
                        gridButtonText = MyLocalization.Strings.Cameras8;
                        gridButtonIcon = Resource.Drawable.view_8;
                        break;
                    case Greed.EightCustom:
                        selectedItem = ListItemType.EightCustomCamGrid;
                        gridButtonText = MyLocalization.Strings.Cameras8;
                        gridButtonIcon = Resource.Drawable.view_8_pic1;
                        break;
                    case Greed.Six:
                        selectedItem = ListItemType.SixCamGrid;
                        gridButtonText = MyLocalization.Strings.Cameras6;
                        gridButtonIcon = Resource.Drawable.view_6_v2;
                        break;
                    case Greed.SixCustom:
                        selectedItem = ListItemType.SixCustomCamGrid;
                        gridButtonText = MyLocalization.Strings.Cameras6;
                        gridButtonIcon = Resource.Drawable.view_6;
                        break;
                    case Greed.Four:
                        selectedItem = ListItemType.FourCamGrid;
                        gridButtonText = MyLocalization.Strings.Cameras4;
                        gridButtonIcon = Resource.Drawable.view_4;
                        break;
                    case Greed.Two:
                        selectedItem = ListItemType.TwoCamGrid;
                        gridButtonText = MyLocalization.Strings.Cameras2;
                        gridButtonIcon = Resource.Drawable.view_2;
                        break;
                }

                // Slots whose camera cannot be resolved are collected here and removed after the
                // loop.
                var deleteList = new List<int>();

                // Walks every slot the grid can hold, e.g. slots 0 to 5 for a capacity of 6. A
                // slot missing from Dict, or whose camera GetCameraInfo cannot find, yields an
                // empty name.
                for (int i = 0; i < GridTypesHelper.TypeCapacity(view.GreedView); i++)
                {
                    string findName;
                    // Camera lookup runs under the same ApplicationManager.LockObj that
                    // button_Click holds while changing server.Views.
                    lock (ApplicationManager.LockObj)
                    {
                        Camera cam = null;
                        if (view.Dict.ContainsKey(i))
                            cam = Manager.ApplicationManager.GetCameraInfo(view.Dict[i]);
                        if (cam != null)
                            findName = cam.Name;
                        else
                        {
                            findName = string.Empty;
                            deleteList.Add(i);
                        }
                    }
                    // Unresolved slots tick nothing.
                    if (string.IsNullOrEmpty(findName)) continue;
                    // Cameras are matched to rows by name, so the row whose text equals the
                    // camera's name is ticked.
                    var index = myList.FindIndex(nam => nam == findName);
                    _lv.SetItemChecked(index, true);
                }

                // Dropping unresolved slots edits the loaded view object itself, before the user
                // saves anything.
                foreach (var key in deleteList)
                    view.Dict.Remove(key);

                // The button label tells edit mode from add mode; both run the same button_Click.
                button.Text =  MyLocalization.Strings.SaveChanges;
            }
            else button.Text = MyLocalization.Strings.AddView;

            // Dialog items must exist before the selector row can open the dialog. The row creates
            // _gridLabel and _gridIcon, which GridList_ItemClick later rewrites.
            CreateGridViewItem(selectedItem);
            CreateSpinnerVeiw(gridButtonText, gridButtonIcon);
        }

        private void CreateSpinnerVeiw(string gridTitle, int gridIcon)
        {
            // Builds the selector inside linear2: a caption, then a right-aligned row holding the
            // grid icon, the grid title and a down arrow.
            var container = FindViewById<LinearLayout>(Resource.Id.linear2);

            var labelView = new TextView(this)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.FillParent),
                Text = MyLocalization.Strings.SelectionGrid,
                Gravity = GravityFlags.CenterVertical,
                TextSize = 18
            };
            labelView.SetTextColor(Android.Graphics.Color.Black);
            
            // Заменил картинку
            _gridIcon = new ImageView(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
                                        { Gravity = GravityFlags.Center }
            };
            _gridIcon.SetImageResource(gridIcon);


            _gridLabel = new TextView(this)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.FillParent),
                Text = gridTitle,
                Gravity = GravityFlags.CenterVertical,
                TextSize = 18
            };
            _gridLabel.SetPadding(5, 0, 0, 0);
            _gridLabel.SetTextColor(Android.Graphics.Color.Black);

            // Иконка стрелки
            var arrowIcon = new ImageView(this)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
            };
            arrowIcon.SetImageResource(Resource.Drawable.arrow_down_drk);

            var gridView = new LinearLayout(this)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Horizontal
            };
            gridView.SetGravity(GravityFlags.Right);

            gridView.AddView(_gridIcon);
            gridView.AddView(_gridLabel);
            gridView.AddView(arrowIcon);

            container.AddView(labelView);
            container.AddView(gridView);

            // Установка своего обработчика нажаятия
            container.SetBackgroundResource(Android.Resource.Drawable.BtnDefault);
            // The whole container acts as one button; tapping anywhere on it opens the grid
            // dialog.
            container.Click += (s, e) => ShowGridDialog();
        }

        private void CreateGridViewItem(ListItemType selectedItem)
        {
            // Seven entries in fixed order, from two to fifteen cameras; only the entry matching
            // selectedItem gets Guid.Empty, marking it as current.
            _gridDialogItems = new List<ListItem>
            {
                new ListItem(MyLocalization.Strings.Cameras2, Resource.Drawable.grid_2,
                    selectedItem == ListItemType.TwoCamGrid ? Guid.Empty : Guid.NewGuid(), ListItemType.TwoCamGrid),
                new ListItem(MyLocalization.Strings.Cameras4, Resource.Drawable.grid_4,
                    selectedItem == ListItemType.FourCamGrid ? Guid.Empty : Guid.NewGuid(), ListItemType.FourCamGrid),
                new ListItem(MyLocalization.Strings.Cameras6, Resource.Drawable.grid_6_v2,
                    selectedItem == ListItemType.SixCamGrid ? Guid.Empty : Guid.NewGuid(), ListItemType.SixCamGrid),
                new ListItem(MyLocalization.Strings.Cameras6, Resource.Drawable.grid_6_v1,
                    selectedItem == ListItemType.SixCustomCamGrid ? Guid.Empty : Guid.NewGuid(), ListItemType.SixCustomCamGrid),
                new ListItem(MyLocalization.Strings.Cameras8, Resource.Drawable.grid_8,
                    selectedItem == ListItemType.EightCamGrid ? Guid.Empty : Guid.NewGuid(), ListItemType.EightCamGrid),
                new ListItem(MyLocalization.Strings.Cameras8, Resource.Drawable.grid_8_v1,
                    selectedItem == ListItemType.EightCustomCamGrid ? Guid.Empty : Guid.NewGuid(), ListItemType.EightCustomCamGrid),
                new ListItem(MyLocalization.Strings.Cameras15, Resource.Drawable.grid_15,
                    selectedItem == ListItemType.FifCamGrid ? Guid.Empty : Guid.NewGuid(), ListItemType.FifCamGrid)
            };
        }

        /// <summary>
        /// Each call inflates a fresh template and creates a new dialog, stored in _gridViewDialog
        /// so the item handler can close it. The adapter reads _gridDialogItems with the marks left
        /// by the last pick.
        /// </summary>
        private void ShowGridDialog()
        {
            // Получение элементов и дива из шаблона
            var convertView = LayoutInflater.Inflate(Resource.Layout.TitledListViewTemplate, null);
            var lwTitle = convertView.FindViewById<TextView>(Resource.Id.tv_title_list);
            lwTitle.Text = MyLocalization.Strings.SelectGrid;

            var lw = convertView.FindViewById<ListView>(Resource.Id.lw_template);
            var adapter = new SpinnerListAdapter(this, _gridDialogItems);
            lw.Adapter = adapter;
            lw.ItemClick += GridList_ItemClick;

            var builder = new AlertDialog.Builder(this);
            builder.SetView(convertView);

            _gridViewDialog = builder.Create();
            _gridViewDialog.Show();
        }

        private void GridList_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // e.Position indexes _gridDialogItems directly because the adapter was built from that
            // list in the same order.
            var clickedItem = _gridDialogItems[e.Position];

            // Происходит смена элемента (внешний вид списка)
            foreach (var item in _gridDialogItems)
                item.Id = item != clickedItem ? Guid.NewGuid() : Guid.Empty;

            _gridViewDialog.Cancel();

            // Вариант вида по умолчанию
            int gridIcon = Resource.Drawable.view_8;

            // Maps the picked entry to its grid and view icon; the two six-camera and two
            // eight-camera entries differ only in Greed value and icon.
            switch (clickedItem.Type)
            {
                case ListItemType.TwoCamGrid:
                    _gView = Greed.Two;
                    gridIcon = Resource.Drawable.view_2;
                    break;

                case ListItemType.FourCamGrid:
                    _gView = Greed.Four;
                    gridIcon = Resource.Drawable.view_4;
                    break;

                case ListItemType.SixCamGrid:
                    _gView = Greed.Six;
                    gridIcon = Resource.Drawable.view_6_v2;
                    break;

                case ListItemType.SixCustomCamGrid:
                    _gView = Greed.SixCustom;
                    gridIcon = Resource.Drawable.view_6;
                    break;

                case ListItemType.EightCamGrid:
                    _gView = Greed.Eight;
                    gridIcon = Resource.Drawable.view_8;
                    break;

                case ListItemType.EightCustomCamGrid:
                    _gView = Greed.EightCustom;
                    gridIcon = Resource.Drawable.view_8_pic1;
                    break;

                case ListItemType.FifCamGrid:
                    _gView = Greed.Fifteen;
                    gridIcon = Resource.Drawable.view_15;
                    break;
            }

            // When the grid shrinks, the first ticked cameras in list order that fit the new
            // capacity stay ticked and the rest are unticked, wherever they are in the list.
            if (_maxChek > GridTypesHelper.TypeCapacity(_gView))
            {
                for (int i = 0, ticked = 0; i < _countCameras; i++)
                    if (_lv.IsItemChecked(i) && ++ticked > GridTypesHelper.TypeCapacity(_gView))
                        _lv.SetItemChecked(i, false);
            }

            // The limit is updated only after the trim above, which compares against the old
            // value. For example, going from a capacity of 8 to one of 4 unticks the surplus,
            // while going from 4 to 15 unticks nothing and just raises the limit.
            _maxChek = GridTypesHelper.TypeCapacity(_gView);

            // Прописываем имя на кнопке и меняем иконку
            _gridLabel.Text = clickedItem.Name;
            _gridIcon.SetImageResource(gridIcon);
        }


        /// <summary>
        /// Runs after the ListView has toggled the tapped row, so the count includes the new tick.
        /// E.g. with _maxChek 4 and four rows already ticked, a fifth tick brings the count to 5,
        /// so the tapped row is unticked again and an error dialog names the limit 4.
        /// </summary>
        private void lv_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                var checkCount = 0;

                for (int i = 0; i < _countCameras; i++)
                {
                    if (_lv.IsItemChecked(i))
                        checkCount++;
                }

                // Unticking never raises the count, so only an over-limit tick reaches the code
                // below.
                if (checkCount <= _maxChek) return;
                _lv.SetItemChecked(e.Position, false);
                var errorDialog = new AlertDialog.Builder(this);
                errorDialog.SetTitle(MyLocalization.Strings.Error);
                errorDialog.SetIcon(Resource.Drawable.dialog_error_ico);
                // The message places the limit between two localized text parts.
                errorDialog.SetMessage(MyLocalization.Strings.AddCameraError1+ _maxChek+ MyLocalization.Strings.AddCameraError2);
                errorDialog.SetCancelable(true);
                errorDialog.SetNeutralButton(MyLocalization.Strings.Ok, delegate { });
                var dialog = errorDialog.Create();
                dialog.Show();
            }
            catch (Exception ex)
            {
                // Errors are logged and the screen stays open.
                ApplicationManager.Log.LogError(ex, "", " 16", true);
            }
        }

        private void button_Click(object sender, EventArgs e)
        {
            try
            {
                // The checked positions can include rows whose state is false after being
                // unticked, so each row is tested with Get rather than trusting Size.
                var sp = _lv.CheckedItemPositions;
                // Checks run in order: a non-empty name, then at least one ticked row, then a
                // connected server. Each failure returns without saving.
                var name = FindViewById<EditText>(Resource.Id.etNewViewName).Text;
                if (!string.IsNullOrEmpty(name))
                {
                    if (!Enumerable.Range(0, _lv.Count).Any(sp.Get))
                    {
                        Toast.MakeText(this, MyLocalization.Strings.NoCamerasAdd, ToastLength.Short).Show();
                        return;
                    }
                    var server = ApplicationManager.GetConnectedServer();
                    if (server == null) return;
                    var viewCamdict = new Dictionary<int, Guid>();
                    // Ticked rows fill consecutive slots from 0 in list order, e.g. ticked rows 1
                    // and 4 become slots 0 and 1 with those channels' ids; gaps between rows do
                    // not leave empty slots.
                    int slot = 0;
                    for (int i = 0; i < _lv.Count; i++)
                    {
                        if (!sp.Get(i)) continue;
                        viewCamdict.Add(slot, server.ActiveChannels[i].Id);
                        slot++;
                    }
                    // The insert or update and the save happen together under
                    // ApplicationManager.LockObj, the lock OnCreate takes for camera lookups.
                    lock (ApplicationManager.LockObj)
                    {
                        // A new view gets a fresh Id and goes to the front of server.Views.
                        if (string.IsNullOrEmpty(_guid))
                            server.Views.Insert(0, new UserView { Id = Guid.NewGuid(), Dict = viewCamdict, Name = name, GreedView = _gView });
                        else
                        {
                            // An edit re-finds the view by id; if it no longer exists nothing is
                            // changed, but the save still runs and the activity still closes.
                            var view = server.Views.Find(v => v.Id == new Guid(_guid));
                            if (view != null)
                            {
                                view.Dict = viewCamdict;
                                view.Name = name;
                                view.GreedView = _gView;
                                // Saving an edit also resets IsDemo to 0.
                                view.IsDemo = 0;
                            }
                        }
                        AndroidApplicationManager.ConfigStorage.SaveViewChange();
                    }
                    Finish();
                }
                else
                {
                    Toast.MakeText(this, MyLocalization.Strings.NoViewName, ToastLength.Short).Show();
                }

            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "", " 21", true);
            }
        }

        protected override void OnResume()
        {
            // Orientation comes from the shared AndroidApplicationManager.Orientation and is
            // applied on every resume, before base.OnResume.
            RequestedOrientation = AndroidApplicationManager.Orientation;

            base.OnResume();
        }

        #endregion // Overrides of Activity
    }
}
