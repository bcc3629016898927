// 次のリリースのインストーラの代役。何もインストールせず、
// 起動された引数を LocalApplicationData の installer-args.txt に追記して終わる。
using System;
using System.IO;

namespace Installer
{
	static class Setup
	{
		static void Main(string[] args)
		{
			var line = string.Join(" ", args);
			Console.WriteLine("installer stand-in: " + line);
			File.AppendAllText(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "installer-args.txt"), line + Environment.NewLine);
		}
	}
}
