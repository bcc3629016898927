/*
 * Entry point that allows one running window: if another process with the same name exists, it
 * sets the ActivateRequest registry value to 1 and exits, and the running form's registry check
 * brings its window forward. Otherwise it builds the form and runs the message loop.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Runtime.Serialization.Json;
using Microsoft.Win32;

namespace ESTARTWidget
{
	static class Program
	{
		#region プロセス関連WindowsAPI

		/// <summary>
		/// ウィンドウの表示状態を設定します
		/// </summary>
		/// <param name="hWnd">ウィンドウのハンドル</param>
		/// <param name="nCmdShow">表示状態</param>
		/// <returns>以前の表示状態が表示されている場合はゼロ以外の値が返ります。以前の表示状態が非表示だった場合はゼロが返ります。</returns>
		[DllImport("USER32.DLL")]
		private static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

		/// <summary>
		/// 指定したウィンドウをフォアグラウンドに表示し、
		/// スレッドにキーボード入力のフォーカスを与えます
		/// </summary>
		/// <param name="hWnd">ウィンドウのハンドル</param>
		/// <returns>成功すると、zero 以外の値が返ります</returns>
		[DllImport("USER32.DLL")]
		private static extern bool SetForegroundWindow(IntPtr hWnd);

		[DllImport("user32.dll")]
		private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);

		[DllImport("user32.dll")]
		private static extern bool IsIconic(IntPtr hWnd);

		[DllImport("user32.dll")]
		public static extern int SendMessage(
			IntPtr hWnd, // 送り先のウィンドウハンドル
			int wMsg, // メッセージ
			int wParam, // １番目のメッセージ
			int lParam // ２番目のメッセージ
		);

		[DllImport ("Microsoft.VisualBasic.dll")]
		private static extern bool AppActivate(IntPtr hWnd);


		/// <summary> 通常表示 </summary>
		private const int SW_NORMAL = 1;

		/// <summary> 元のサイズに戻して表示 </summary>
		private const int SW_RESTORE = 9;

		#endregion

		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			var process = Process.GetCurrentProcess();
			var processes = Process.GetProcessesByName(process.ProcessName);
			// The list includes this process, so the Id check skips it; the first other match is
			// enough to hand off and return without creating a form.
			foreach (var p in processes)
			{
				if(p.Id != process.Id)
				{
					var regkey = Registry.CurrentUser.CreateSubKey(Consts.REGKEY_ROOT_SUBKEY);
					regkey.SetValue(Consts.REGKEY_ACTIVATE_REQUEST, 1);
					regkey.Close();
					return;
				}
			}

			// 設定が取得できずコンストラクタで閉じられた場合はそのまま終了
			var form = new ESTARTWidgetForm();
			// The constructor closes the form when settings could not be loaded, so Main then
			// returns without running it.
			if (!form.IsDisposed)
				Application.Run(form);
		}

		/// <summary>
		/// Always returns false.
		/// </summary>
		public static bool ShowPrevProcess()
		{
			return false;
		}
	}
}
