/*
 * Shows a grid of live camera pictures under a command panel and lets the user drag one picture
 * onto another slot to swap them. The view stacks the panel over a drag layer, which holds the
 * RelativeLayout carrying a single reused DynamicGrid. Each grid cell hosts one
 * MultiPictureChannelContainer, stored by camera id and placed by its IndexInGrid. Initialization
 * must run after construction: it hooks layout and panel events and fills the grid, after which
 * each layout pass computes the slot rectangles used for hit testing. A switch of view or
 * orientation tears the cells down and rebuilds them, reusing containers whose camera ids are
 * still in the view's slot map, and a drop on another slot writes the swapped map back and saves
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Brirarel.UIControls.Additional;
using Brirarel.UIControls.Containers;
using Brirarel.Util;
using Manager;
using Orientation = Android.Widget.Orientation;
using RectangleF = System.Drawing.RectangleF;
using SizeF = System.Drawing.SizeF;
using StatusIconType = Brirarel.UIControls.Additional.StatusIconType;
using PointF = System.Drawing.PointF;

namespace Brirarel.Views
{
    internal sealed class MultiPictureView : LinearLayout
    {

        /// <summary>
        /// Raised by Channel_Click after the fullscreen camera id has been set; when null, a click
        /// only sets that id.
        /// </summary>
        public Action GoToFullScreen;
        /// <summary>
        /// Raised by ChangeView with the new index, after the grid has been rebuilt for it.
        /// </summary>
        public Action<int> SelectGrid;

        /// <summary>
        /// Slot index to rectangle in grid coordinates, filled by SetContainersFrames on a layout
        /// pass and emptied on every ChangeConfiguration. StartMoving, MovingContainer and
        /// Channel_Click hit-test against it, so until the next layout pass after a rebuild no slot
        /// is found.
        /// </summary>
        private readonly Dictionary<int, RectangleF> _containersRectangle = new Dictionary<int, RectangleF>();
        /// <summary>
        /// Keyed by the camera id that ApplicationManager.View gives each slot. Slot lookups search
        /// the values by IndexInGrid with First, which throws when no container holds that index.
        /// </summary>
        private readonly Dictionary<Guid, MultiPictureChannelContainer> _channelContainers = new Dictionary<Guid, MultiPictureChannelContainer>();
        /// <summary>
        /// Set by StartMoving and reset to null only after a swap in StopMoving; a drop back onto
        /// its own slot leaves it set.
        /// </summary>
        private MultiPictureChannelContainer _movingContainer;
        private bool _portOrient;
        /// <summary>
        /// ChangeView sets this to a server view index, so _grids is indexed by the same numbers as
        /// the server's Views.
        /// </summary>
        private int _curGridIndex;
        private readonly Greed[] _grids;
        private readonly Context _context;
        private readonly ViewGroup _gridLayout;
        private readonly CommandPanel _gridCommandPanel;
        private readonly DynamicGrid _dinamicGrid;
        private readonly ViewGroup _viewForDragging;
        private SaveProportionsMode _proportionsMode;
        private readonly RunOnUiThread _runOnUiThread;
        /// <summary>
        /// Created in StartMoving and handed to AddView, so MovingContainer's margin changes act on
        /// the dragged view's own parameters.
        /// </summary>
        private RelativeLayout.LayoutParams _layoutParams;

        /// <summary>
        /// Builds only the panel and the layers; no containers exist until Initialization calls
        /// FillView.
        /// </summary>
        public MultiPictureView(Context cont, int curGridInd, Greed[] grids, Action onBackPressed, RunOnUiThread runOnUiThread)
            : base(cont)
        {
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            Orientation = Orientation.Vertical;

            _runOnUiThread = runOnUiThread;
            _grids = grids;
            _context = cont;
            _curGridIndex = curGridInd;
            _gridCommandPanel = new CommandPanel(_context, _grids, _curGridIndex, onBackPressed);
            AddView(_gridCommandPanel);

            _gridLayout = new RelativeLayout(cont) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
            _viewForDragging = new RelativeLayout(cont) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent) };
            // The grid layout sits inside the drag layer, so a container moved into the drag layer
            // is placed in the same coordinates as the grid and, being added later, is drawn above
            // it.
            _viewForDragging.AddView(_gridLayout);
            AddView(_viewForDragging);


            // Created once; FillView re-adds it to _gridLayout after each ChangeConfiguration has
            // removed it.
            _dinamicGrid = new DynamicGrid(_context);

        }

        public Greed GetGridType()
        {
            return _grids[_curGridIndex];
        }

        public bool IsPortraitOpientation()
        {
            return _portOrient;
        }

        /// <summary>
        /// Call once; each call adds another layout listener and another ButtonClick handler.
        /// </summary>
        public void Initialization(bool portOrient, SaveProportionsMode propMode)
        {
            _portOrient = portOrient;
            _proportionsMode = propMode;
            // Cell sizes are known only after layout, so the rectangles are computed from this
            // listener on every global layout of the grid layout.
            _gridLayout.ViewTreeObserver.AddOnGlobalLayoutListener(new GlobalLayoutListener(SetContainersFrames));
            _gridCommandPanel.ButtonClick += ChangeView;
            FillView(portOrient, propMode);
        }

        /// <summary>
        /// Rebuilds with the stored proportions mode, then lets the panel redraw its buttons for
        /// the current grid index.
        /// </summary>
        public void OnConfigurationChanged(bool changeToPortraitOrientation)
        {
            ChangeConfiguration(changeToPortraitOrientation, _proportionsMode);
            _gridCommandPanel.ChangeButtons(_curGridIndex);
        }

        /// <summary>
        /// Recomputes the sound icon of every container: None unless the camera exists with sound
        /// on and a connected server can receive sound.
        /// </summary>
        public void UpdateChannelsContainers()
        {
            foreach (var container in _channelContainers)
            {
                var camera = ApplicationManager.GetCameraInfo(container.Key);
                var server = ApplicationManager.GetConnectedServer();
                var soundPossible = camera != null && camera.IsSoundOn && server != null && server.CanReceiveSound;
                // True when sound is audible, with no player or a volume above zero. It selects
                // SoundOn; a volume of zero selects SoundOff.
                var soundAudible = ApplicationManager.Player == null || ApplicationManager.Player.Volume > 0;
                var status = StatusIconType.None;
                if (soundPossible)
                    status = soundAudible ? StatusIconType.SoundOn : StatusIconType.SoundOff;
                container.Value.SetStatusIcon(status);
            }
        }


        /// <summary>
        /// Gives null for an unknown id, so callers test the result rather than catch a missing
        /// key.
        /// </summary>
        public MultiPictureChannelContainer GetChannelContainer(Guid id)
        {
            return _channelContainers.ContainsKey(id) ? _channelContainers[id] : null;
        }

        /// <summary>
        /// Statistics are shown even when no container has this id; ShowStatictics does its own
        /// lookup.
        /// </summary>
        public void DrawingFrame(RawFrame frame, ActiveCamera activeCamera)
        {
            var container = GetChannelContainer(activeCamera.Id);
            if (container != null)
                container.ProcessRawFrame(frame);
            ShowStatictics(activeCamera);
        }

        /// <summary>
        /// Failures are logged and not rethrown, so a caller on another path is not interrupted.
        /// </summary>
        public void ShowLoadIndicatorOrNoConnectText(Guid key, bool showLoadIndicator)
        {
            try
            {
                var container = GetChannelContainer(key);
                var state = showLoadIndicator
                    ? WaitingVideoComponentStat.LoadIndicator
                    : WaitingVideoComponentStat.NoConnectLabel;
                if (container != null)
                    container.ChangeNoVideoComponentState(state);
            }
            catch (Exception exc)
            {
                ApplicationManager.Log.LogError(exc, "", " ShowLoadIndicatorOrNoConnectText");
            }
        }

        /// <summary>
        /// Skips work when no update is flagged and the grid's shape agrees with the orientation.
        /// Example: portrait with a 720x1100 grid makes portraitMatches true and returns early;
        /// after a switch to landscape the same 720x1100 matches neither test, so the rectangles
        /// are rebuilt. A square grid matches neither and always rebuilds.
        /// </summary>
        private void SetContainersFrames()
        {
            try
            {
                var dinamicGridSize = _dinamicGrid.GetSize();
                var portraitMatches = _portOrient && dinamicGridSize.Height > dinamicGridSize.Width;
                var landscapeMatches = !_portOrient && dinamicGridSize.Width > dinamicGridSize.Height;
                if (_dinamicGrid.NeedToUpdateContent == false && (portraitMatches || landscapeMatches))
                    return;
                // Rectangles are taken from the containers' current measured sizes before the
                // grid's size is determined again; UpDateContainersContent then clears the flag.
                SetContainersRectangle(_grids[_curGridIndex]);
                _dinamicGrid.DetermineSize();
                UpDateContainersContent();
            }
            catch (Exception exc)
            {
                ApplicationManager.Log.LogError(exc, "", " SetContainersFrames");
            }
        }

        /// <summary>
        /// Hands each active camera's ImageProp, written by OutputFrameInfoReceived, to its
        /// container, then clears the update flag so later layout passes can return early.
        /// </summary>
        private void UpDateContainersContent()
        {
            foreach (var id in _channelContainers)
            {
                var container = id.Value;
                var camera = ApplicationManager.GetActiveCameraIfExist(id.Key, VideoMode.MultiPictureRT);
                if (camera != null)
                    container.SetDisplayProportionsMode(camera.ImageProp);
            }
            _dinamicGrid.ClearNeedUpdateContentFlag();
        }

        private void SetContainersRectangle(Greed gridType)
        {
            if (GridTypesHelper.IsCustomGrid(gridType))
                SetCustomContainersFrame(gridType);
            else
                SetTypicalContainersFrame(gridType);
        }

        /// <summary>
        /// Reads each slot's measured size by IndexInGrid and lets DragHelper place the slots from
        /// those sizes; the caller passes _grids[_curGridIndex], so both capacity calls agree.
        /// </summary>
        private void SetCustomContainersFrame(Greed gridType)
        {
            var containersSize = new Dictionary<int, SizeF>(GridTypesHelper.TypeCapacity(gridType));
            for (var i = 0; i < GridTypesHelper.TypeCapacity(_grids[_curGridIndex]); i++)
            {
                var channel = _channelContainers.First(c => c.Value.IndexInGrid == i).Value;
                var size = new SizeF(channel.Width, channel.Height);
                containersSize.Add(channel.IndexInGrid, size);
            }
            SetCustomContainersRectangle(gridType, containersSize);
        }

        /// <summary>
        /// Treats all cells as equal in size and places each at column times width, row times
        /// height. Portrait takes j as column and i as row; landscape swaps them, so cnt runs down
        /// columns. Example: a two-by-two grid with 300x200 containers puts cnt 1 at (300,0) in
        /// portrait and at (0,200) in landscape.
        /// </summary>
        private void SetTypicalContainersFrame(Greed gridType)
        {
            var countRows = GridTypesHelper.RowsCount(gridType, true);
            var countColumns = GridTypesHelper.ColumnsCount(gridType, true);
            var cnt = 0;
            for (var i = 0; i < countRows; i++)
                for (var j = 0; j < countColumns; j++)
                {
                    var channel = _channelContainers.First(x => x.Value.IndexInGrid == cnt).Value;
                    var containerSize = new SizeF(channel.Width, channel.Height);
                    var countCol = _portOrient ? j : i;
                    var countRow = _portOrient ? i : j;
                    var topPoint = new PointF(countCol * containerSize.Width, countRow * containerSize.Height);
                    SetContainerRectangle(cnt, topPoint, containerSize);
                    cnt++;
                }
        }

        private void SetCustomContainersRectangle(Greed gridType, IDictionary<int, SizeF> containersSize)
        {
            for (var index = 0; index < GridTypesHelper.TypeCapacity(gridType); index++)
            {
                var topPoint = DragHelper.CalculateTopPoint(index, _portOrient, gridType, containersSize);
                SetContainerRectangle(index, topPoint, containersSize[index]);
            }
        }

        /// <summary>
        /// Overwrites an existing entry, so repeated layout passes keep one rectangle per slot.
        /// </summary>
        private void SetContainerRectangle(int containerIndex, PointF topPointF, SizeF frameSize)
        {
            var rectF = new RectangleF(topPointF, frameSize);
            if (_containersRectangle.ContainsKey(containerIndex))
                _containersRectangle[containerIndex] = rectF;
            else
                _containersRectangle.Add(containerIndex, rectF);
        }

        /// <summary>
        /// Returns without change when no server is connected or the index holds no view.
        /// </summary>
        private void ChangeView(int viewIndex)
        {
            var server = ApplicationManager.GetConnectedServer();
            if (server == null)
                return;
            var userView = server.Views[viewIndex];
            if (userView == null)
                return;

            // Dropped so the rebuilt containers do not replay frames from the previous view.
            AndroidApplicationManager.LastFrames.Clear();
            // An empty slot map gets a freshly made id at slot 0, so the view holds at least one
            // entry.
            if (userView.Dict.Count == 0)
                userView.Dict.Add(0, Guid.NewGuid());
            // The shared view is replaced under LockObj, the same lock ChangeContainers holds when
            // it edits the map.
            lock (ApplicationManager.LockObj)
            {
                ApplicationManager.View = userView;
            }
            // All containers are dropped, so every slot of the new view gets a fresh container.
            _channelContainers.Clear();
            _curGridIndex = viewIndex;
            ChangeConfiguration(_portOrient, _proportionsMode);
            if (SelectGrid != null)
                SelectGrid(viewIndex);
        }

        /// <summary>
        /// Empties every cell and the grid layout, then builds them again for the given
        /// orientation.
        /// </summary>
        private void ChangeConfiguration(bool changeToPortraitOrientation, SaveProportionsMode proportionMode)
        {
            _portOrient = changeToPortraitOrientation;
            foreach (var cell in _dinamicGrid.Cells)
                cell.RemoveAllViews();
            // FillView subscribes with +=, so the old handlers are removed here; otherwise each
            // rebuild would fire every handler once more.
            _dinamicGrid.StartMoving = null;
            _dinamicGrid.Moving = null;
            _dinamicGrid.StopMoving = null;
            _dinamicGrid.ClickAction = null;
            _gridLayout.RemoveAllViews();
            // An unmapped slot gets a new id on each rebuild, so its old container is dropped.
            foreach (var id in _channelContainers.Keys.Where(k => !ApplicationManager.View.Dict.ContainsValue(k)).ToList())
                _channelContainers.Remove(id);
            // Rectangles are cleared and the flag is set after refilling, so the next layout pass
            // computes them anew for the rebuilt cells.
            FillView(changeToPortraitOrientation, proportionMode);
            UpdateChannelsContainers();
            _containersRectangle.Clear();
            _dinamicGrid.SetNeedUpdateContentFlag();
        }

        /// <summary>
        /// Sets up the shared grid for this orientation and grid type, attaches it and its
        /// handlers, then fills its cells.
        /// </summary>
        private void FillView(bool portraitOrientation, SaveProportionsMode proportionMode)
        {
            var grid = _grids[_curGridIndex];
            _dinamicGrid.Initialize(portraitOrientation, grid);
            _gridLayout.AddView(_dinamicGrid);
            _dinamicGrid.StartMoving += StartMoving;
            _dinamicGrid.Moving += MovingContainer;
            _dinamicGrid.StopMoving += StopMoving;
            _dinamicGrid.ClickAction += Channel_Click;

            CreateChannelsContainers(_dinamicGrid.Cells, grid, AndroidApplicationManager.LastFrames, AndroidApplicationManager.Debug, portraitOrientation, proportionMode);
        }

        /// <summary>
        /// For each slot it reuses the container of the slot's camera id or creates one, sets its
        /// IndexInGrid and adds it to cell i. If two slots share an id, the later slot takes over
        /// the one container, and because it already has a parent the later cell stays empty.
        /// </summary>
        private void CreateChannelsContainers(IList<SpecificLinearLayout> cells, Greed grid, IDictionary<Guid, RawFrame> lastFrames, bool debugMode, bool portOrient,
            SaveProportionsMode proportionsMode)
        {
            var containersCount = GridTypesHelper.TypeCapacity(grid);
            var borders = CreateBorders(grid, portOrient);
            for (var i = 0; i < containersCount; i++)
            {
                var cameraId = ApplicationManager.View.GetCameraId(i);
                var camera = ApplicationManager.GetCameraInfo(cameraId);
                if (!_channelContainers.ContainsKey(cameraId))
                {
                    var server = ApplicationManager.GetConnectedServer();
                    var soundPossible = camera != null && camera.IsSoundOn && server != null && server.CanReceiveSound;
                    var soundAudible = ApplicationManager.Player == null || ApplicationManager.Player.Volume > 0;
                    var status = StatusIconType.None;
                    if (soundPossible)
                        status = soundAudible ? StatusIconType.SoundOn : StatusIconType.SoundOff;
                    // A slot with no camera info gets the localized text for no selected camera
                    // and is created with the empty flag set.
                    var text = camera != null ? camera.Name : Localization.MyLocalization.Strings.CameraNotSelected;
                    var options = new VideoViewCreationOptions(camera == null, VideoStreamFormat.MJPEG, _runOnUiThread, proportionsMode, debugMode, status,
                        grid == Greed.Two || grid == Greed.Four,
                        i == containersCount - 1);
                    var container = new MultiPictureChannelContainer(_context, text, borders[i], camera == null, options);
                    // cameraId is declared inside the loop, so each handler reports its own slot's
                    // camera.
                    container.OutputFrameInfoReceived += info => OutputFrameInfoReceived(cameraId, info);
                    // A new container starts with the load indicator until
                    // ShowLoadIndicatorOrNoConnectText or a frame changes that.
                    container.ChangeNoVideoComponentState(WaitingVideoComponentStat.LoadIndicator);
                    _channelContainers.Add(cameraId, container);
                }
                else
                {
                    var container = _channelContainers[cameraId];
                    // A reused container gets the border for its new slot and is sent the last
                    // stored frame of its camera, or null when there is none.
                    container.CreateBorder(borders[i]);
                    var lastFrame = lastFrames.ContainsKey(cameraId) ? lastFrames[cameraId] : null;
                    container.ProcessRawFrame(lastFrame);
                }
                var channelContainer = _channelContainers[cameraId];
                channelContainer.IndexInGrid = i;
                channelContainer.PrepareToPlayVideo(VideoStreamFormat.MJPEG, true);
                // Containers still attached elsewhere are not added again; ChangeConfiguration's
                // RemoveAllViews on the cells detaches reused ones first.
                if (channelContainer.Parent as View != null)
                    continue;
                (cells[i]).AddView(channelContainer);
            }
        }

        /// <summary>
        /// Stores the reported width-to-height ratio on the active camera; UpDateContainersContent
        /// applies it on the next flagged layout pass.
        /// </summary>
        private void OutputFrameInfoReceived(Guid channelId, OutputFrameInfo info)
        {
            var camera = ApplicationManager.GetActiveCameraIfExist(channelId, VideoMode.MultiPictureRT);
            if (camera != null)
                camera.ImageProp = (float)info.WidthHeightRatio;
        }

        /// <summary>
        /// Finds the slot under the touch; with overlapping rectangles the last match in
        /// enumeration wins, and outside every rectangle nothing starts. A container already in the
        /// drag layer or without a parent is left alone.
        /// </summary>
        private void StartMoving(PointF location)
        {
            try
            {
                int? containerIndex = null;
                foreach (var pair in _containersRectangle.Where(pair => pair.Value.Contains(location)))
                    containerIndex = pair.Key;
                if (!containerIndex.HasValue)
                    return;
                _movingContainer = _channelContainers.FirstOrDefault(c => c.Value.IndexInGrid == containerIndex).Value;
                var parent = _movingContainer.Parent as ViewGroup;
                if (parent == null || parent == _viewForDragging)
                    return;
                parent.RemoveView(_movingContainer);

                var countCells = GridTypesHelper.TypeCapacity(_grids[_curGridIndex]);
                var gridType = _grids[_curGridIndex];
                // In a custom grid the dragged picture takes the size of the last slot's
                // rectangle; in a typical grid it keeps its own size.
                var containerFinalSize = GridTypesHelper.IsCustomGrid(gridType) ? _containersRectangle[countCells - 1].Size : new SizeF(_movingContainer.Width, _movingContainer.Height);
                // Centres the new size inside the old rectangle. Example: a 400x300 container
                // shrunk to 200x150 gets offset (100,75), so a slot at (0,300) yields margins
                // (100,375).
                var containersOffset = new SizeF((_movingContainer.Width - containerFinalSize.Width) / 2, (_movingContainer.Height - containerFinalSize.Height) / 2);
                var finalLocation = _containersRectangle[containerIndex.Value].Location + containersOffset;

                _layoutParams = new RelativeLayout.LayoutParams((int)containerFinalSize.Width, (int)containerFinalSize.Height)
                {
                    LeftMargin = (int)finalLocation.X,
                    TopMargin = (int)finalLocation.Y
                };
                _viewForDragging.AddView(_movingContainer, _layoutParams);
                _movingContainer.SetTransformedSize(containerFinalSize);
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "", " StartMoving");
            }
        }

        /// <summary>
        /// DragIndex follows the slot under the finger and keeps its last value when the finger
        /// leaves all rectangles; the picture moves only while it is in the drag layer.
        /// </summary>
        private void MovingContainer(PointF location)
        {
            try
            {
                if (_movingContainer == null)
                    return;
                foreach (var pair in _containersRectangle.Where(pair => pair.Value.Contains(location)))
                    _movingContainer.DragIndex = pair.Key;

                if (_movingContainer.Parent as ViewGroup != _viewForDragging)
                    return;
                var containerSize = _movingContainer.GetTransformedSize();

                // Centres the picture under the finger, then clamps it inside the grid. Example:
                // grid 800x600, picture 200x150, finger at (780,20) gives 680 clamped to 600 and
                // -55 raised to 0.
                var deltaX = location.X - containerSize.Width / 2;
                var deltaY = location.Y - containerSize.Height / 2;

                var gridSize = _dinamicGrid.GetSize();

                if (deltaX > gridSize.Width - containerSize.Width) deltaX = gridSize.Width - containerSize.Width;
                if (deltaY > gridSize.Height - containerSize.Height) deltaY = gridSize.Height - containerSize.Height;

                deltaX = deltaX < 0 ? 0 : deltaX;
                deltaY = deltaY < 0 ? 0 : deltaY;

                _layoutParams.LeftMargin = (int)deltaX;
                _layoutParams.TopMargin = (int)deltaY;


                // Layout moves the view at once, without waiting for a layout pass; the margins
                // above keep a later pass at the same spot.
                _movingContainer.Layout((int)deltaX, (int)deltaY, (int)(deltaX + containerSize.Width),
                    (int)(deltaY + containerSize.Height));
                _movingContainer.SetAllBorders();
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "", " MovingContainer");
            }
        }

        /// <summary>
        /// Ends a drag: the picture leaves the drag layer with its own border restored, and goes
        /// back to its cell or trades places with the picture at DragIndex.
        /// </summary>
        private void StopMoving(PointF location)
        {
            try
            {
                if (_movingContainer == null || _movingContainer.Parent as ViewGroup != _viewForDragging)
                    return;
                if (_viewForDragging == null)
                    return;
                _viewForDragging.RemoveView(_movingContainer);
                _movingContainer.CreateBorder(_movingContainer.GetBorder());

                var oldIndexInGrid = _movingContainer.IndexInGrid;
                var newIndexInGrid = _movingContainer.DragIndex;

                if (newIndexInGrid == oldIndexInGrid)
                {
                    // Match-parent parameters replace the fixed drag-layer ones before the picture
                    // rejoins its cell.
                    _movingContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
                    _dinamicGrid.Cells[_movingContainer.IndexInGrid].AddView(_movingContainer);
                    return;
                }

                ChangeContainers(_movingContainer, newIndexInGrid, oldIndexInGrid);
                _movingContainer = null;
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "", " StopMoving");
            }
        }

        /// <summary>
        /// Swaps the slots of two containers, their borders and their cells, then writes both slot
        /// ids into the view's map and saves it. Some container must hold newIndexInGrid, or First
        /// throws.
        /// </summary>
        private void ChangeContainers(MultiPictureChannelContainer container, int newIndexInGrid, int oldIndexInGrid)
        {
            var otherContainer = _channelContainers.First(x => x.Value.IndexInGrid == newIndexInGrid).Value;
            container.IndexInGrid = newIndexInGrid;
            otherContainer.IndexInGrid = oldIndexInGrid;

            var containerChannelId = _channelContainers.First(c => c.Value == container).Key;
            var otherChannelId = _channelContainers.First(c => c.Value == otherContainer).Key;

            var borderContainer = otherContainer.GetBorder();
            var border = container.GetBorder();
            container.CreateBorder(borderContainer);
            otherContainer.CreateBorder(border);
            // The target cell's occupant is removed first; the dragged picture's old cell is
            // already empty because StopMoving took it out.
            if (_dinamicGrid.Cells[newIndexInGrid].ChildCount != 0)
                _dinamicGrid.Cells[newIndexInGrid].RemoveViewAt(0);
            container.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            otherContainer.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            _dinamicGrid.Cells[oldIndexInGrid].AddView(otherContainer);

            _dinamicGrid.Cells[newIndexInGrid].AddView(container);
            lock (ApplicationManager.LockObj)
            {
                ApplicationManager.View.Dict[newIndexInGrid] = containerChannelId;
                ApplicationManager.View.Dict[oldIndexInGrid] = otherChannelId;
                // The made-up id of an empty slot is not saved into the view.
                foreach (var slot in new[] { newIndexInGrid, oldIndexInGrid })
                    if (_channelContainers[ApplicationManager.View.Dict[slot]].IsContainerEmpty())
                        ApplicationManager.View.Dict.Remove(slot);
                AndroidApplicationManager.ConfigStorage.SaveViewChange();
            }
        }

        /// <summary>
        /// A click outside every rectangle leaves containerIndex at 0 and so acts on slot 0. Empty
        /// containers, a null slot map or a camera with no active stream end the click without
        /// change.
        /// </summary>
        private void Channel_Click(PointF location)
        {
            try
            {
                var containerIndex = 0;
                foreach (var pair in _containersRectangle.Where(pair => pair.Value.Contains(location)))
                    containerIndex = pair.Key;
                var channel = _channelContainers.FirstOrDefault(c => c.Value.IndexInGrid == containerIndex);
                if (channel.Value.IsContainerEmpty() || ApplicationManager.View.Dict == null)
                    return;
                var camera = ApplicationManager.GetActiveCameraIfExist(channel.Key, VideoMode.MultiPictureRT);
                if (camera == null)
                    return;
                // A copy of the current frame is kept so the fullscreen screen has a picture
                // before new frames arrive.
                AndroidApplicationManager.LastFrame = camera.GetRawFrameCopy();
                ApplicationManager.SetCameraFullscreenId(camera.Id);
                // A pending drag is finished before leaving the grid.
                if (_movingContainer != null)
                    StopMoving(location);
                if (GoToFullScreen != null)
                    GoToFullScreen();
            }
            catch (Exception exc)
            {
                ApplicationManager.Log.LogError(exc, "", "Переход в полноэкранный режим");
            }
        }

        /// <summary>
        /// Returns one pair of flags per slot, in the same row-by-row order as
        /// SetTypicalContainersFrame, so borders[i] belongs to slot i.
        /// </summary>
        private Tuple<bool, bool>[] CreateBorders(Greed grid, bool portraitOrientation)
        {
            var containersCount = GridTypesHelper.TypeCapacity(grid);
            var borders = new Tuple<bool, bool>[containersCount];
            if (GridTypesHelper.IsCustomGrid(grid))
            {
                for (var i = 0; i < containersCount; i++)
                    borders[i] = GetBorders(grid, i, portraitOrientation);
            }
            else
            {
                var count = 0;
                var rowsCount = GridTypesHelper.RowsCount(grid, true);
                var columnsCount = GridTypesHelper.ColumnsCount(grid, true);
                for (var i = 0; i < rowsCount; i++)
                    for (var j = 0; j < columnsCount; j++)
                    {
                        borders[count] = GetBorders(i, j, portraitOrientation);
                        count++;
                    }
            }

            return borders;
        }

        /// <summary>
        /// Fixed table for custom grids: slots 0 and 1 do not depend on orientation, slots 3 to 5
        /// depend on it and on EightCustom, and slot 2 and slots above 5 get two false flags.
        /// </summary>
        private Tuple<bool, bool> GetBorders(Greed grid, int index, bool orient)
        {
            switch (index)
            {
                case 0:
                    return new Tuple<bool, bool>(true, true);
                case 1:
                    return new Tuple<bool, bool>(true, false);
                case 3:
                    if (orient)
                        return new Tuple<bool, bool>(true, false);
                    return grid == Greed.EightCustom ? new Tuple<bool, bool>(false, false) : new Tuple<bool, bool>(false, true);
                case 4:
                    if (grid == Greed.EightCustom)
                        return orient ? new Tuple<bool, bool>(false, false) : new Tuple<bool, bool>(false, true);
                    return new Tuple<bool, bool>(false, false);
                case 5:
                    if (grid == Greed.EightCustom)
                        return orient ? new Tuple<bool, bool>(true, false) : new Tuple<bool, bool>(false, false);
                    return new Tuple<bool, bool>(false, false);
                default:
                    return new Tuple<bool, bool>(false, false);
            }
        }

        /// <summary>
        /// In portrait the first flag is set in the first column and the second in the first row;
        /// landscape swaps them. Example: i=1, j=0 gives (true,false) in portrait and (false,true)
        /// in landscape.
        /// </summary>
        private Tuple<bool, bool> GetBorders(int i, int j, bool orient)
        {
            return new Tuple<bool, bool>(orient ? j == 0 : i == 0, orient ? i == 0 : j == 0);
        }

        /// <summary>
        /// Does nothing outside debug mode; in debug mode the camera's frame statistics go to its
        /// container when one exists.
        /// </summary>
        public void ShowStatictics(ActiveCamera activeCamera)
        {
            try
            {
                if (!AndroidApplicationManager.Debug)
                    return;
                var str = activeCamera.GetFrameStatictic();
                if (_channelContainers.ContainsKey(activeCamera.Id))
                    _channelContainers[activeCamera.Id].ShowDebugInformation(str);
            }
            catch (Exception exc)
            {
                ApplicationManager.Log.LogError(exc, "", "ShowStatictics");
            }
        }
    }
}
