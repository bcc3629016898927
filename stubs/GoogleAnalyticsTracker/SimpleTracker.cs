// アクセス解析サービス(GoogleAnalyticsTracker)の代役。
// イベントをどこにも送らず、標準出力に書くだけ。
using System;
using System.Threading.Tasks;
using GoogleAnalyticsTracker.Core;

namespace GoogleAnalyticsTracker.Core
{
	public class SimpleTrackerEnvironment
	{
		public SimpleTrackerEnvironment(string hostName, string osIdentifier, string osVersion, string osVersionString)
		{
		}
	}
}

namespace GoogleAnalyticsTracker.Simple
{
	public class SimpleTracker
	{
		private readonly string account;

		public SimpleTracker(string account, string domain, SimpleTrackerEnvironment environment)
		{
			this.account = account;
		}

		public Task TrackEventAsync(string category, string action, string label)
		{
			// The real library sends this event to Google Analytics; this stub only prints it.
			Console.WriteLine("[GA {0}] event {1} {2} {3}", account, category, action, label);
			return Task.CompletedTask;
		}
	}
}
