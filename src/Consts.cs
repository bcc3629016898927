/*
 * Shared constants: remote settings and push endpoints, a push history path one folder above the
 * per-user application data path, a custom window message, and the registry key and value a later
 * launch sets to ask the running window to come forward.
 */
using System.Windows.Forms;

namespace ESTARTWidget
{
	class Consts
	{
		public static readonly string SETTINGS_URL = "http://download.widget-portal.example/pub/estartwidget/settings.json";
		public static readonly string PUSH_API_URL = "http://api.widget-portal.example/estartwidget/api.php";
		public static readonly string PUSHHISTORY_JSON_PATH = Application.UserAppDataPath + @"\..\pushhistory.json";

		public static readonly int WM_SHOWWINDOW = 0x0018;  // [SHOWWINDOW]メッセージ
		public static readonly int WM_APP = 0x8000;         // [WM_APP]メッセージ
		public static readonly int WM_APP_ACTIVATE = WM_APP + 0x0001; // ウインドウアクティベート

		public static readonly string REGKEY_ROOT_SUBKEY = @"Software\INSIGHT\ESTARTWidget";
		public static readonly string REGKEY_ACTIVATE_REQUEST = "ActivateRequest";
	}
}
