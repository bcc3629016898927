/*
 * Drives ESTARTWidgetForm end to end against two portal stubs used as HTTP proxies. One listens on
 * port 18080 and serves the www folder; the other listens on 18081 and serves a temp copy whose
 * settings.json reports a newer CurrentVersion. Each test picks a portal by setting the
 * process-wide default proxy and builds the form as Program.Main does. It then reaches private
 * fields and protected event methods by reflection to fire ticks, clicks and navigations. Modal
 * dialogs are answered from a background task that polls the open forms.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;
using Timer = System.Windows.Forms.Timer;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ESTARTWidget.Tests
{
	public class WidgetTests
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
		static readonly string Www = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"../../../../stubs/Portal/www"));
		const int PortalPort = 18080;
		const int NewerPortalPort = 18081;

		/// <summary>
		/// Runs once before the first test. Both listener threads are background threads, so they
		/// do not keep the test process alive.
		/// </summary>
		static WidgetTests()
		{
			Portal.PortalServer.Start(PortalPort, Www);

			// CurrentVersion だけ新しくした settings.json を返すポータル
			var newer = Path.Combine(Path.GetTempPath(), "newer-portal");
			foreach (var file in Directory.GetFiles(Www, "*", SearchOption.AllDirectories))
			{
				// Substring keeps the leading separator and the relative path, e.g.
				// Www/host/pub/a.json becomes newer/host/pub/a.json.
				var copy = newer + file.Substring(Www.Length);
				Directory.CreateDirectory(Path.GetDirectoryName(copy));
				File.Copy(file, copy, true);
			}
			var settings = newer + "/download.widget-portal.example/pub/estartwidget/settings.json";
			// The replacement needs this exact text with this spacing. If settings.json is
			// formatted otherwise, nothing changes, and the newer portal serves the same version.
			File.WriteAllText(settings, File.ReadAllText(settings).Replace("\"CurrentVersion\": \"1.0.0.0\"", "\"CurrentVersion\": \"1.0.0.1\""));
			Portal.PortalServer.Start(NewerPortalPort, newer);
		}

		static void UseProxy(int port)
		{
			// Port 9 is used elsewhere as a proxy the tests expect to fail, so network calls made
			// after that switch error out.
			WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
		}

		// Program.Main と同じ手順でフォームを作る
		static ESTARTWidgetForm NewForm(int port = PortalPort)
		{
			UseProxy(port);
			Application.EnableVisualStyles();
			return new ESTARTWidgetForm();
		}

		static T Field<T>(object target, string name)
		{
			// A renamed or missing field gives null here and a NullReferenceException, so such
			// breaks show only at run time.
			return (T)target.GetType().GetField(name, Any).GetValue(target);
		}

		// コントロールやタイマー自身のイベントを起こす
		static void Raise(object target, string method, object arg)
		{
			// MethodInfo.Invoke wraps any exception from the target in TargetInvocationException,
			// which is why the sidebar test inspects InnerException.
			target.GetType().GetMethod(method, Any).Invoke(target, new[] { arg });
		}

		// title のダイアログが出たら、wait ミリ秒おいて answer のボタンを押す
		static Task<bool> Answer(string title, DialogResult answer, int wait = 0)
		{
			return Task.Run(() =>
			{
				// Polls up to 300 times at 100 ms, about 30 seconds. The sleep sits in the
				// increment, so the first check is immediate, and a timeout returns false.
				for (var i = 0; i < 300; i++, Thread.Sleep(100))
				{
					try
					{
						var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == title && f.IsHandleCreated);
						if (box != null)
						{
							Thread.Sleep(wait);
							// The click is marshalled onto the dialog's own thread. The button is
							// matched by the enum name, e.g. DialogResult.OK matches the text
							// "OK".
							box.Invoke(new Action(() => box.Controls.OfType<Button>().First(b => b.Text == answer.ToString()).PerformClick()));
							return true;
						}
					}
					catch (InvalidOperationException) { } // 別スレッドのダイアログが作られている途中
				}
				return false;
			});
		}

		[Fact]
		public void StartReadsSettingsAndLaysOutWindow()
		{
			using (var form = NewForm())
			{
				Assert.Equal("http://start.widget-portal.example/widget/menu.html?_ewidget_menu=true", Field<Settings>(form, "settings").NavigationPainURL);
				var scrollBarWidth = new VScrollBar().Width;
				var sidebarWidth = 330 + scrollBarWidth;
				Assert.Equal(sidebarWidth, Field<WebBrowser>(form, "navigationBrowser").Width);
				var main = Field<WebBrowser>(form, "mainBrowser");
				Assert.Equal(sidebarWidth, main.Left);
				// With a 17-pixel scroll bar, the sidebar is 347 wide, the main browser starts at
				// 347, and it is form.Width - 364 wide.
				Assert.Equal(form.Width - sidebarWidth - scrollBarWidth, main.Width);
			}
		}

		[Fact]
		public void UnreachableSettingsShowDialogThenEnd()
		{
			UseProxy(9);
			// プッシュの最初の間隔(1 分)より長く出しておいても落ちない
			var answered = Answer("E STARTウィジェット 通信エラー", DialogResult.OK, 61 * 1000);
			// Main is found by name with non-public flags and invoked with no arguments. It
			// returns only after the error dialog is closed.
			typeof(ESTARTWidgetForm).Assembly.GetType("ESTARTWidget.Program").GetMethod("Main", Any).Invoke(null, null);
			Assert.True(answered.Result);
		}

		[Theory]
		[InlineData(DialogResult.OK)]
		[InlineData(DialogResult.Cancel)]
		public void NewerVersionRunsInstallerOnlyWhenAnsweredOK(DialogResult answer)
		{
			var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			var installer = Path.Combine(folder, "ESTARTWidgetSetup.exe");
			var record = Path.Combine(folder, "installer-args.txt");
			// Clearing an earlier record keeps a leftover from passing the Cancel case.
			File.Delete(record);
			// Polling starts before the form is built, so it is already running whenever the
			// update dialog appears.
			var answered = Answer("E STARTウィジェット アップデート検知", answer);
			using (NewForm(NewerPortalPort))
			{
				Assert.True(answered.Result);
				// OK ならインストーラが走って消されるまで(30 秒まで)、Cancel なら 1 秒待つ
				var until = DateTime.Now.AddSeconds(answer == DialogResult.OK ? 30 : 1);
				// Stops once the installer has recorded its arguments and been deleted. In the
				// Cancel case it waits the full second, to give a wrongly started installer time
				// to write.
				while (DateTime.Now < until && !(File.Exists(record) && !File.Exists(installer)))
					Thread.Sleep(200);
			}
			// Trim drops the newline the stub appends. A null result means no record file exists.
			Assert.Equal(answer == DialogResult.OK ? "/NORESTART /SILENT" : null, File.Exists(record) ? File.ReadAllText(record).Trim() : null);
			Assert.False(File.Exists(installer));
		}

		[Fact]
		public void SidebarOpensContentLinksInNewMainBrowserAndLeavesTheRest()
		{
			using (var form = NewForm())
			{
				var sidebar = Field<WebBrowser>(form, "navigationBrowser");
				var old = Field<WebBrowser>(form, "mainBrowser");
				// The menu page and about:blank must stay in the sidebar, without cancelling and
				// without replacing the main browser.
				foreach (var url in new[] { "http://start.widget-portal.example/widget/menu.html?_ewidget_menu=true", "about:blank" })
				{
					var stay = new WebBrowserNavigatingEventArgs(new Uri(url), "");
					Raise(sidebar, "OnNavigating", stay);
					Assert.False(stay.Cancel);
					Assert.Same(old, Field<WebBrowser>(form, "mainBrowser"));
				}

				var bounds = old.Bounds;
				var link = new WebBrowserNavigatingEventArgs(new Uri("http://start.widget-portal.example/widget/news.html"), "");
				// Mono では WebBrowser を一つ破棄すると、残りの Navigate がエンジン無しで NullReferenceException になる
				var thrown = Record.Exception(() => Raise(sidebar, "OnNavigating", link));
				Assert.True(thrown == null || thrown.InnerException.TargetSite.Name == "Navigate", thrown?.ToString());
				var main = Field<WebBrowser>(form, "mainBrowser");
				// A content link is cancelled in the sidebar. The old main browser is disposed and
				// swapped for a new one with the same bounds, anchored on all sides so it resizes
				// with the form.
				Assert.True(link.Cancel);
				Assert.True(old.IsDisposed);
				Assert.DoesNotContain(old, form.Controls.Cast<Control>());
				Assert.Contains(main, form.Controls.Cast<Control>());
				Assert.Equal(bounds, main.Bounds);
				Assert.Equal(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, main.Anchor);
			}
		}

		[Fact]
		public void PushTickShowsNoticeAndBalloonClickShowsWindow()
		{
			using (var form = NewForm())
			{
				var timer = Field<Timer>(form, "pushTimer");
				var tray = Field<NotifyIcon>(form, "notifyIcon");
				Raise(timer, "OnTick", EventArgs.Empty);
				Assert.Equal("今日のニュースが届きました", tray.BalloonTipText);
				// After the first tick, the interval becomes 3,600,000 ms, which is one hour.
				Assert.Equal(60 * 60 * 1000, timer.Interval);
				Assert.False(form.Visible);
				Raise(tray, "OnBalloonTipClicked", EventArgs.Empty);
				Assert.True(form.Visible);
			}
			using (var form = NewForm())
			{
				// The proxy is switched after construction, so only the tick's fetch fails. The
				// empty balloon text and the absence of a thrown exception show that the failure
				// is absorbed.
				UseProxy(9);
				Raise(Field<Timer>(form, "pushTimer"), "OnTick", EventArgs.Empty);
				Assert.Equal("", Field<NotifyIcon>(form, "notifyIcon").BalloonTipText);
			}
		}

		[Fact]
		public void ClosingHidesTrayClickShowsAndExitEnds()
		{
			using (var form = NewForm())
			{
				var tray = Field<NotifyIcon>(form, "notifyIcon");
				form.Show();
				// Closing only hides the form; it stays undisposed, so the tray can show it again.
				form.Close();
				Assert.False(form.Visible);
				Assert.False(form.IsDisposed);
				Raise(tray, "OnMouseClick", new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0));
				Assert.False(form.Visible);
				Raise(tray, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
				Assert.True(form.Visible);
				form.Close();
				Raise(tray, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0));
				Assert.True(form.Visible);

				// Single throws if the menu text changes or appears twice.
				tray.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(item => item.Text == "終了(&X)").PerformClick();
				Assert.True(form.IsDisposed);
				Application.DoEvents(); // Exit が積んだ終了メッセージをこのスレッドから片付ける
			}
		}

		[Fact]
		public void ActivationRequestAndMessageShowWindow()
		{
			const string key = @"Software\INSIGHT\ESTARTWidget";
			using (var form = NewForm())
			{
				var timer = Field<Timer>(form, "ActivateRequestCheckTimer");
				// Passing false means a missing key is no error, so the first tick sees no
				// request.
				Registry.CurrentUser.DeleteSubKeyTree(key, false);
				Raise(timer, "OnTick", EventArgs.Empty);
				Assert.False(form.Visible);

				Registry.CurrentUser.CreateSubKey(key).SetValue("ActivateRequest", 1);
				Raise(timer, "OnTick", EventArgs.Empty);
				Assert.True(form.Visible);
				// Showing the window also resets the request value to 0, so the next tick does not
				// show it again.
				Assert.Equal(0, Registry.CurrentUser.OpenSubKey(key).GetValue("ActivateRequest"));

				form.Hide();
				// A message with this id, sent to the form's handle, also brings the hidden window
				// back.
				Raise(form, "WndProc", Message.Create(form.Handle, 0x8001, IntPtr.Zero, IntPtr.Zero));
				Assert.True(form.Visible);
			}
		}

		[Fact]
		public void AddGetParamAppendsWithQuestionMarkOrAmpersandAndEncodesValue()
		{
			using (var form = NewForm())
			{
				Assert.Equal("http://a.example/p?k=v", form.addGetParam("http://a.example/p", "k", "v"));
				// An existing query gets '&' instead of '?', and the value is form-encoded: the
				// space becomes '+' and '&' becomes %26.
				Assert.Equal("http://a.example/p?x=1&k=a+b%26c", form.addGetParam("http://a.example/p?x=1", "k", "a b&c"));
			}
		}
	}
}
