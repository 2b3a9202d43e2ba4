/*
 * Sends pan, tilt, zoom, focus and preset commands for one channel to a server as HTTP GET
 * requests on its /ptz path, with login and password in the query. Construction starts an
 * asynchronous capabilities download. When it is answered or fails, GotPtzCaps fires and a presets
 * download follows, which ends with GotPtzPresets. Move and zoom commands choose a continuous or a
 * stepped form from PtzCapabilities, which only the capabilities answer sets. Continuous commands
 * share one RequestState, so a new one is dropped while the previous one is unanswered, and Stop
 * sends the stop address stored there.
 */
using System;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Xml;
using Common.Helpers;
using Manager;

namespace Common.PTZ
{
	public class PtzRequester
	{
		#region Nested Type

		/// <summary>
		/// Holds the latest continuous command: its address, the matching stop address and the
		/// answered flag. It passes between the caller's thread, the thread pool and the response
		/// callback.
		/// </summary>
		private class RequestState
		{
			// This flag is used to indicate if the response has been received for the request
			public volatile bool GotResponse;
			public string Uri;
			public string StopUri;
		}

		#endregion

		public event EventHandler<EventArgs> GotPtzCaps;
		public event EventHandler<EventArgs> GotPtzPresets;

		private readonly string _serverUri;
		private readonly string _login;
		private readonly string _password;
		private readonly Guid _channelId;

		/// <summary>
		/// The last command started through StartNewRequest, or null before the first one; Stop
		/// reads its StopUri.
		/// </summary>
		private RequestState _state;
		public PtzCapabilities PtzCapabilities { get; private set; }
		public string[] Presets { get; private set; }
		/// <summary>
		/// Frame size from the capabilities answer, which MoveTo uses to turn fractions into
		/// pixels; both stay 0 if the answer carries no resolution.
		/// </summary>
		protected int Height { get; private set; }
		protected int Width { get; private set; }

		public PtzRequester(string serverUri, string login, string password, Guid channelId)
		{
			_channelId = channelId;
			_serverUri = serverUri;
			// Login and password are escaped once here, so every query built later can append them
			// as they are.
			_login = ConnectionParams.EscapeQueryValue(login);
			_password = ConnectionParams.EscapeQueryValue(password);
			GetCaps();
		}

		public void StartMove(int pan, int tilt)
		{
			// Without continuous directions, the same values are sent as step sizes instead of
			// speeds; pan 3 and tilt -2 give tiltstep=-2&panstep=3.
			var supportContiniousMove = this.PtzCapabilities.SupportedContiniousMoveDirections != PanTiltDirection.None;
			var uri = _serverUri + "/ptz?login=" + _login + "&password=" + _password + "&channelid=" + _channelId +
			         (supportContiniousMove ? "&command=startmove&tiltspeed=" + tilt + "&panspeed=" + pan : "&command=move&tiltstep=" + tilt + "&panstep=" + pan);
			
			StartNewRequest( uri, _channelId);
		}

		public void StartZoom(int speed)
		{
			var uri = _serverUri + "/ptz?login=" + _login + "&password=" + _password +
			         "&channelid=" + _channelId +
			         (this.PtzCapabilities.ContiniousZoomSupports ? "&command=startzoom&speed=" + speed : "&command=zoom&zoomstep=" + speed);
			StartNewRequest(uri, _channelId);
		}

		public void StepZoom(int speed, int stopTimeOut)
		{
			var uri = _serverUri + "/ptz?login=" + _login + "&password=" + _password +
			          "&channelid=" + _channelId + "&stoptimeout="+stopTimeOut +
			         (this.PtzCapabilities.ContiniousZoomSupports ? "&command=startzoom&speed=" + speed : "&command=zoom&zoomstep=" + speed);
			StartNewRequest(uri, _channelId);
		}
		public void StartChangeFocus(int speed, int stopTimeOut)
		{
			var uri = _serverUri + "/ptz?login=" + _login + "&password=" + _password +
					  "&channelid=" + _channelId + 
					 "&command=startchangefocus&speed=" + speed + "&stoptimeout=" + stopTimeOut;
			StartNewRequest(uri, _channelId);
		}

		public void Stop()
		{
			// Sends the stop address of the last started command and marks that command answered,
			// so the next StartNewRequest is not held back.
			SendPtzCommandStop(_state);
		}

		public void SetAutoFocus()
		{
			var uri = _serverUri + "/ptz?login=" + _login + "&password=" + _password +
			         "&channelid=" + _channelId +
			         "&command=setautofocus";

			// One-shot commands bypass StartNewRequest: they neither wait for nor block a
			// continuous command, and they pass no state, so OnGetResponse sets no flag.
			var req = WebRequest.Create(uri);
			req.BeginGetResponse(ar => OnGetResponse(req, ar), null);
		}

		public void GoHome()
		{
			var uri = _serverUri + "/ptz?login=" + _login + "&password=" + _password +
					 "&channelid=" + _channelId +
					 "&command=gohome";

			var req = WebRequest.Create(uri);
			req.BeginGetResponse(ar => OnGetResponse(req, ar), null);
		}

		public void GoToPreset(int presetIndex)
		{
			var uri = _serverUri + "/ptz?login=" + _login + "&password=" + _password +
					 "&channelid=" + _channelId + "&command=gotopreset&presetindex=" + presetIndex;

			var req = WebRequest.Create(uri);
			req.BeginGetResponse(ar => OnGetResponse(req, ar), null);
		}

		public void MoveTo(double pX, double pY)
		{
			if(!this.PtzCapabilities.MoveToSupports)return;
			
			// pX and pY are fractions of the frame; with Width 1920 and pX 0.5, absX is 960, and
			// the cast truncates toward zero.
			var absX = (int) (pX*Width);
			var absY = (int) (pY*Height);
	
			var uri = _serverUri + "/ptz?login=" + _login + "&password=" + _password +
			          "&channelid=" + _channelId + "&command=moveto&x=" + absX + "&y=" + absY + "&width=" + Width + "&height=" + Height;

			var req = WebRequest.Create(uri);
			req.BeginGetResponse(ar => OnGetResponse(req, ar), null);
		}

		private void GetCaps()
		{
			var uri = _serverUri + "/ptz?login=" + _login + "&password=" + _password +
					  "&channelid=" + _channelId +
			         "&command=getcapabilities&random=" + Guid.NewGuid();
			var wc = new WebClient();
			wc.DownloadStringCompleted += wc_DownloadCapsStringCompleted;
			wc.DownloadStringAsync(new Uri(uri));
		}

		// Retrieve the string event handler.
		private void wc_DownloadCapsStringCompleted(object sender, DownloadStringCompletedEventArgs e)
		{
			// A retry raises the event and asks for the presets once its own answer has come.
			var retry = false;
			try
			{
				// An empty answer, or one containing "timeout" in any letter case, is retried
				// after a two-second pause on the callback thread. If the download itself failed,
				// reading e.Result throws and the catch logs it.
				if (string.IsNullOrEmpty(e.Result) || e.Result.ToLower().Contains("timeout"))
				{
					Thread.Sleep(2000);
					GetCaps();
					retry = true;
					return;
				}
				// The root's xmlns is given as the default namespace, so the serializer matches
				// the elements in whatever namespace the server uses; with no xmlns, an empty
				// string is passed.
				var nameSpace = ParseXmlNamespase(e.Result);
				var serializer = new XmlSerializer(typeof(CameraCapabilities), null, null, null,
																		   nameSpace);

				var xmlReader = XmlReader.Create(new StringReader(e.Result));

				// An unreadable document returns early, and so does a missing resolution, yet
				// finally still raises the caps event and requests presets.
				if (!serializer.CanDeserialize(xmlReader)) return;

				var data = serializer.Deserialize(xmlReader);

				var capabilities = data as CameraCapabilities;

				if (capabilities == null)return;
				this.PtzCapabilities = capabilities.PtzCapabilities;

				if (capabilities.Resolution == null) return;
				Width = capabilities.Resolution.Width;
				Height = capabilities.Resolution.Height;
			}
			catch (Exception ex)
			{
				ApplicationManager.Log.LogError(ex, "85616138-d258-4a1c-b777-2b6b0fc41528", " DownloadCapsString", true);
			}
			finally
			{
				// The finally block runs on every path, exceptions included, so each answered
				// attempt ends the chain once; only the retry path skips it, because the new
				// request will do it.
				if (!retry)
				{
					OnGotPtzCaps();
					GetPresets();
				}
			}
		}

		private string ParseXmlNamespase(string configuration)
		{
			// Malformed text makes Parse throw, and the calling handler's catch logs it.
			var xdoc = XDocument.Parse(configuration);
			if (xdoc.Root == null) return string.Empty;

			var xAttribute = xdoc.Root.Attribute("xmlns");
			return xAttribute == null ? 
				string.Empty : 
				xAttribute.Value;
		}

		private void GetPresets()
		{
			var uri = _serverUri + "/ptz?login=" + _login + "&password=" + _password +
					  "&channelid=" + _channelId +
			         "&command=getpresets&random=" + Guid.NewGuid();
			var wc = new WebClient();
			wc.DownloadStringCompleted += wc_DownloadPresetsStringCompleted;
			wc.DownloadStringAsync(new Uri(uri));
		}

		// Retrieve the string event handler.
		private void wc_DownloadPresetsStringCompleted(object sender, DownloadStringCompletedEventArgs e)
		{
			try
			{
				// The retry here needs no flag: OnGotPtzPresets sits after the try block, so the
				// return skips it.
				if (string.IsNullOrEmpty(e.Result) || e.Result.ToLower().Contains("timeout"))
				{
					Thread.Sleep(2000);
					GetPresets();
					return;
				}
				var nameSpace = ParseXmlNamespase(e.Result);
				var serializer = new XmlSerializer(typeof (string[]), null, null, null,
				                                   nameSpace);

				var xmlReader = XmlReader.Create(new StringReader(e.Result));

				if (serializer.CanDeserialize(xmlReader))
				{
					var data = serializer.Deserialize(xmlReader);
					// Presets keeps its previous value if the answer cannot be read as a string
					// array.
					Presets = data as string[];
				}

			}
			catch (Exception ex)
			{
				ApplicationManager.Log.LogError(ex, "da2132d8-cfbd-42a2-af06-ec145dab916d", " DownloadPresetsString", true);
			}

			OnGotPtzPresets();
		}

		private void StartNewRequest(string uri, Guid channelId)
		{
			// A command starts only if there is no earlier one or that one has been answered;
			// otherwise the call is dropped, not queued.
			var gotResponse = true;
			if (_state != null)
				gotResponse = _state.GotResponse;

			if (gotResponse)
			{
				// The new state replaces _state before the work is queued, so Stop already targets
				// this command.
				_state = new RequestState {Uri = uri, StopUri = GetStopUri(_serverUri, _login, _password, channelId)};
				// Start the asynchronous request.
				ThreadPool.QueueUserWorkItem(PtzComand, _state);
			}
		}

		private static string GetStopUri(string serverUri, string login, string password, Guid channelId)
		{
			return serverUri + "/ptz?login=" + login + "&password=" + password +
			       "&channelid=" + channelId + "&command=stop";
		}

		private static void PtzComand(object state)
		{
			// Send the request.
			var reqState = state as RequestState;
			if (reqState != null)
				SendPtzCommand(reqState);
		}

		private static void SendPtzCommand(RequestState reqState)
		{
			try
			{
				var req = WebRequest.Create(reqState.Uri);
				// The flag is cleared just before sending. OnGetResponse sets it again when it
				// receives reqState back as AsyncState.
				reqState.GotResponse = false;
				req.BeginGetResponse(ar => OnGetResponse(req, ar), reqState);
			}
			catch (Exception ex)
			{
				ApplicationManager.Log.LogError(ex, "0c9f5524-e14f-41e3-bd6e-0888c1832d73", " SendPtzCommand", true);
			}
		}

		/// <summary>
		/// Ends the request and closes its response (an error answer's too), so its connection
		/// is freed for the next command.
		/// </summary>
		private static void OnGetResponse(WebRequest req, IAsyncResult ar)
		{
			try
			{
				var rs = ar.AsyncState as RequestState;
				// The flag is set before EndGetResponse, so a request that ends in an error still
				// lets the next command through.
				if (rs != null) rs.GotResponse = true;
				req.EndGetResponse(ar).Close();
			}
			catch (Exception ex)
			{
				var webException = ex as WebException;
				// An error answer carries its own response, which is closed here as well.
				if (webException != null && webException.Response != null) webException.Response.Close();
				ApplicationManager.Log.LogError(ex, "2a294ef8-8a9f-44f4-9fce-8cce964e4260", " PtzOnGetResponse", true);
			}
		}

		private void OnGotPtzPresets()
		{
			// The handler is copied to a local first, so an unsubscribe between the check and the
			// call cannot leave it null.
			var handler = GotPtzPresets;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		private void OnGotPtzCaps()
		{
			var handler = GotPtzCaps;
			if (handler != null) handler(this, EventArgs.Empty);
		}

		private static void SendPtzCommandStop(RequestState reqState)
		{
			try
			{
				var req = WebRequest.Create(reqState.StopUri);
				reqState.GotResponse = true;
				// The stop request passes null state, so its own answer changes no flag.
				req.BeginGetResponse(ar => OnGetResponse(req, ar), null);
			}
			catch (Exception ex)
			{
				ApplicationManager.Log.LogError(ex, "af91cf6c-4a91-4f25-a4a2-3f80b9703b94", " SendPtzCommandStop", true);
			}
		}
	}
}
