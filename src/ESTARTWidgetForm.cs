/*
 * Main window of a tray widget, with a navigation browser on the left and a content browser on the
 * right. The constructor downloads JSON settings, loads the navigation page, sizes the panes,
 * sends a launch event and may offer an update in the background. A timer polls the push API and
 * shows the item as a balloon, keeping it in pushApi for the balloon click. A second timer polls
 * the registry for activation requests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization.Json;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Web;
using GoogleAnalyticsTracker.Core;
using GoogleAnalyticsTracker.Simple;
using ESTARTWidget.Properties;
using Microsoft.Win32;

namespace ESTARTWidget
{
	public partial class ESTARTWidgetForm : Form
	{
		/// <summary>
		/// Values are in milliseconds: 60 000 before the first push check, 3 600 000 between later
		/// checks, and 10 000 for each balloon, which also delays the update prompt.
		/// </summary>
		private int FirstNotifyInterval = 60 * 1000;
		private int NotifyInterval = 60 * 60 * 1000;
		private int BalloonDisplayDuration = 10 * 1000;
		private const int NAVIGATION_BAR_WIDTH = 330;

		private const string UpdateDialogTitle = "E STARTウィジェット アップデート検知";
		private const string UpdateDialogBody = "新しいバージョンがあります。インストールしますか？";
		private const string UpdateErrorDialogBody = "アップデートに失敗しました。";

		private const string NetworkErrorDialogTitle = "E STARTウィジェット 通信エラー";
		private const string NetworkErrorDialogBody = "設定が取得できませんでした。アプリケーションを終了します。";

		private Settings settings;
		private PushApi pushApi;

		private const int WM_ACTIVATE = 0x0006;

		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			Console.WriteLine(m.ToString());
			if (m.Msg == Consts.WM_APP_ACTIVATE)
			{
				ActivateWindow();
			}
		}
		/// <summary>
		/// Starts the query with '?' if the URL has none and with '&amp;' otherwise, and
		/// URL-encodes only the value, so "a?b=1", "k", "x y" gives "a?b=1&amp;k=x+y".
		/// </summary>
		public String addGetParam(String url, String key, String value)
		{
			url += url.IndexOf("?") == -1 ? "?" : "&";
			url += key + "=" + HttpUtility.UrlEncode(value);

			return url;
		}

		public ESTARTWidgetForm()
		{
			InitializeComponent();

			// settings.jsonを取得
			while (true)
			{
				// The loop body runs once: parsed settings break out, and any failure shows the
				// error dialog, closes the form and returns, which Main detects through
				// IsDisposed.
				var request = WebRequest.Create(Consts.SETTINGS_URL);
				try
				{
					using (var stream = request.GetResponse().GetResponseStream())
					{
						var serializer = new DataContractJsonSerializer(typeof(Settings));
						settings = (Settings)serializer.ReadObject(stream);
					}
				}
				catch (Exception) { }

				if (settings != null)
					break;

				// 失敗したらダイアログだした後に終了(ダイアログ中にプッシュ通知を取りに行かない)
				pushTimer.Stop();
				MessageBox.Show(NetworkErrorDialogBody, NetworkErrorDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
				Close();
				return;
			}

			navigationBrowser.Navigate(settings.NavigationPainURL);

			SetupWindow();

			pushTimer.Interval = FirstNotifyInterval;

			// Track App Launch
			// Trackingで時間かかるので待たない

			var estartWidgetVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
			TrackByGA("app", "run", estartWidgetVersion.ProductVersion);

			// Check update
			// アップデート通知
			var localFileVersion = new Version(FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion);
			var latestVersion = new Version(settings.CurrentVersion);
			if (localFileVersion.CompareTo(latestVersion) < 0)
			{
				// On a pool thread, the installer is saved under local application data by its
				// URL's last segment, run with /NORESTART /SILENT, awaited and deleted; any
				// exception here shows the update error dialog through the OnlyOnFaulted
				// continuation.
				Task.Run(() =>
				{
					Task.Delay(BalloonDisplayDuration).Wait();

					if (MessageBox.Show(UpdateDialogBody, UpdateDialogTitle, MessageBoxButtons.OKCancel) == DialogResult.OK)
					{
						var uri = new Uri(settings.InstallerURL);
						var saveToFilePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + "\\" + uri.Segments.Last();

						var client = new WebClient();
						client.DownloadFile(settings.InstallerURL, saveToFilePath);
						client.Dispose();

						// インストーラ起動
						Process.Start(saveToFilePath, "/NORESTART /SILENT").WaitForExit();
						File.Delete(saveToFilePath);
					}
				}).ContinueWith(task => MessageBox.Show(UpdateErrorDialogBody, UpdateDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error), TaskContinuationOptions.OnlyOnFaulted);
			}
		}

		/// <summary>
		/// Builds a tracker from this machine's host name and OS details, then starts sending one
		/// event with the given category, action and label.
		/// </summary>
		private static void TrackByGA(string category, string action, string label)
		{
			// 装置個別情報取得
			String hostName = System.Net.Dns.GetHostName();
			String osIdentifier = System.Environment.OSVersion.Platform.ToString();
			String osVersion = System.Environment.OSVersion.Version.ToString();
			String osVersionString = System.Environment.OSVersion.VersionString;

			// Tracker生成
			var tracker = new SimpleTracker("UA-XXXXXXXX-X", "start.widget-portal.example", new SimpleTrackerEnvironment(hostName, osIdentifier, osVersion, osVersionString));

			// Event送信
			tracker.TrackEventAsync(category, action, label);
		}

		/// <summary>
		/// Widens the navigation pane by the scrollbar width: with a 17-pixel scrollbar it is 347
		/// wide and the content pane gets Width − 347 − 17. The form's minimum width becomes 347,
		/// which OnNavigating uses to detect a collapsed widget.
		/// </summary>
		private void SetupWindow()
		{
			int VScrollBarWidth = new VScrollBar().Width;
			int navigationBarWidth = NAVIGATION_BAR_WIDTH + VScrollBarWidth;

			navigationBrowser.MinimumSize = new Size(navigationBarWidth, navigationBrowser.MinimumSize.Height);
			navigationBrowser.Size = new Size(navigationBarWidth, navigationBrowser.Size.Height);

			mainBrowser.Location = new Point(navigationBarWidth, mainBrowser.Location.Y);
			mainBrowser.Size = new Size(Width - navigationBarWidth - VScrollBarWidth, mainBrowser.Size.Height);

			this.MinimumSize = new Size(navigationBarWidth, navigationBrowser.MinimumSize.Height);
		}

		private void ActivateWindow()
		{
			this.Visible = true;
			this.WindowState = FormWindowState.Normal;
			this.Activate();
		}

		private void OnNavigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			string navigationUrl = e.Url.OriginalString;

			// 「http」で始まらない場合は標準の動作に任せる
			if (!navigationUrl.StartsWith("http"))
			{
				return;
			}

			// サイドバーのメニューの場合も標準の動作に任せる
			if (navigationUrl.IndexOf("_ewidget_menu=true") != -1)
			{
				return;
			}

			// ユーザクリックによる場合、対象を新しく生成するWebBrowser に変更する
			e.Cancel = true;

			// ウィジェットの幅が最小値だった場合、外部ブラウザで開く
			if (Size.Width <= MinimumSize.Width)
			{
				Process.Start(navigationUrl);
				return;
			}

			// The link opens in a fresh WebBrowser copying the content pane's layout; the old
			// control is removed and disposed first, so its page and history are dropped.
			var newBrowser = new WebBrowser();
			newBrowser.Size = mainBrowser.Size;
			newBrowser.Location = mainBrowser.Location;
			newBrowser.Anchor = mainBrowser.Anchor;
			newBrowser.Dock = mainBrowser.Dock;
			newBrowser.MinimumSize = mainBrowser.MinimumSize;
			newBrowser.ScriptErrorsSuppressed = mainBrowser.ScriptErrorsSuppressed;

			Controls.Remove(mainBrowser);
			mainBrowser.Dispose();
			mainBrowser = newBrowser;

			Controls.Add(newBrowser);

			mainBrowser.Navigate(e.Url.OriginalString);
		}

		/// <summary>
		/// Only the first tick waits FirstNotifyInterval; each later one waits NotifyInterval.
		/// </summary>
		private void pushTimer_Tick(object sender, EventArgs e)
		{
			ShowNewNotif();
			pushTimer.Interval = NotifyInterval;
		}

		private void ESTARTWidgetForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// With Shift held any close goes through; otherwise a user close only hides to the
			// tray, and Application.Exit from the menu has another close reason so it is not
			// cancelled.
			if ((ModifierKeys & Keys.Shift) == Keys.Shift)
				return;

			// 「アプリケーションの終了」以外のときは
			// 破棄ではなく隠す
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				Hide();
			}
		}
		private void ShowNewNotif()
		{
			// An empty or missing PushInfoURL falls back to the built-in push API address.
			string url = settings.PushInfoURL;
			if (string.IsNullOrEmpty(url))
			{
				url = Consts.PUSH_API_URL;
			}
			var request = WebRequest.Create(url);

			// 通知取得
			try
			{
				using (var stream = request.GetResponse().GetResponseStream())
				{
					var serializer = new DataContractJsonSerializer(typeof(PushApi));
					pushApi = (PushApi)serializer.ReadObject(stream);
				}
			}
			catch (Exception) { pushApi = null; }

			// A failed fetch leaves pushApi null, so no balloon appears and clicking an older
			// balloon opens nothing.
			if (pushApi == null)
			{
				return;
			}

			notifyIcon.BalloonTipIcon = ToolTipIcon.Info;
			notifyIcon.BalloonTipText = pushApi.Title;
			notifyIcon.ShowBalloonTip(BalloonDisplayDuration);
		}

		private void notifyIcon_BalloonTipClicked(object sender, EventArgs e)
		{
			// Activate main window
			ActivateWindow();

			if (pushApi != null)
			{
				mainBrowser.Navigate(pushApi.Link);
			}
		}

		private void ESTARTWidgetForm_ClientSizeChanged(object sender, EventArgs e)
		{
		}

		private void 終了XToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Application.Exit();
		}

		private void notifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ActivateWindow();
		}

		private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				ActivateWindow();
			}
		}

		/// <summary>
		/// Runs each second: a missing key is ignored, a missing or non-integer value makes the
		/// cast throw and ends the tick, and 1 shows the window and is reset to 0 so each request
		/// acts once.
		/// </summary>
		private void OnActivateCheck(object sender, EventArgs e)
		{
			var regkey = Registry.CurrentUser.OpenSubKey(Consts.REGKEY_ROOT_SUBKEY, true);
			if (regkey == null)
				return;

			int flag = 0;
			try
			{
				flag = (int)regkey.GetValue(Consts.REGKEY_ACTIVATE_REQUEST);
			}
			catch (Exception)
			{
				regkey.Close();
				return;
			}

			if (flag == 1)
			{
				ActivateWindow();
				regkey.SetValue(Consts.REGKEY_ACTIVATE_REQUEST, 0);
			}
			regkey.Close();
		}
	}
}
