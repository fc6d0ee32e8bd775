/*
 * Provides a TCP liveness check and a cancellable sleep, which waits on the token's handle and
 * then throws if cancellation was signalled.
 */
namespace Brivato.EKKR
{
	using System;
	using System.Net.Sockets;
	using System.Threading;

	static class ConnectionExtensions
	{
		public static bool CheckConnection(this TcpClient cl)
		{
			if (cl == null) return false;
			if (!cl.Connected) return false;
			// A socket that polls readable but has no bytes available means the peer closed the
			// connection.
			if (cl.Client.Poll(0, SelectMode.SelectRead) && cl.Available == 0) return false;
			return true;
		}
		public static void Sleep(this CancellationToken ct, int ms)
		{
			ct.WaitHandle.WaitOne(ms);
			ct.ThrowIfCancellationRequested();
		}
		public static void Sleep(this CancellationToken ct, TimeSpan t)
		{
			ct.WaitHandle.WaitOne(t);
			ct.ThrowIfCancellationRequested();
		}
	}
}
