// ポータルサーバー(settings.json、プッシュ API、メニューページ、インストーラ)の代役。
// HTTP プロキシとして受け(http_proxy=http://127.0.0.1:ポート)、root/ホスト名/パス のファイルを返す。無いものは 404。
// 使い方: Portal.exe [ポート(既定 8080)] [root(既定 www)]
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Portal
{
	public static class PortalServer
	{
		public static void Main(string[] args)
		{
			var port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			Start(port, args.Length > 1 ? args[1] : "www");
			Console.WriteLine("portal stand-in on port {0}", port);
			Thread.Sleep(Timeout.Infinite);
		}

		public static void Start(int port, string root)
		{
			var listener = new HttpListener();
			listener.Prefixes.Add("http://*:" + port + "/");
			listener.Start();
			new Thread(() =>
			{
				while (true)
					Answer(listener.GetContext(), root);
			}) { IsBackground = true }.Start();
		}

		private static void Answer(HttpListenerContext context, string root)
		{
			var url = context.Request.Url;
			var path = Path.Combine(root, url.Host + url.AbsolutePath);
			var response = context.Response;
			if (File.Exists(path))
			{
				var body = File.ReadAllBytes(path);
				response.ContentType = path.EndsWith(".html") ? "text/html; charset=utf-8" : path.EndsWith(".json") ? "application/json" : "application/octet-stream";
				response.OutputStream.Write(body, 0, body.Length);
			}
			else
			{
				response.StatusCode = 404;
			}
			Console.WriteLine("{0} {1}", response.StatusCode, url);
			response.Close();
		}
	}
}
