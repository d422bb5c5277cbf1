/*
 * Reports the network type as Unknown every time, without inspecting any connection.
 */
using System;

namespace GARTEBEX.DataExchange.NetworkMonitoring
{
	public class NetworkReporter : INetworkReporter
	{
		public NetworkType Type
		{
			get
			{
				return NetworkType.Unknown;
			}
		}
    }
}
