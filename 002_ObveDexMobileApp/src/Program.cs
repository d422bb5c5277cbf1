/*
 * Entry point that sets the registry root and application name before the first form runs, so any
 * settings read later use these keys.
 */
using System;
using System.Windows.Forms;
using ObveDex.Mobile.Common;

namespace ObveDex.Mobile.App
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[MTAThread]
        static void Main()
        {
            RegistryMgr.RegistryRoot = @"Software\ObveDex\TS-Mode";
            RegistryMgr.ApplicationName = "AFCalibration";
            Application.Run(new AppMainLoadForm());
        }

	}
}
