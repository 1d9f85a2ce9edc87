using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Calbedor.Net
{
    /// <summary>
    /// Перегрузки, которых нет в .NET Framework 4.8 (код написан для .NET Core)
    /// </summary>
    internal static class Net48Compat
    {
        public static bool StartsWith(this string s, char c) => s.Length > 0 && s[0] == c;

        public static bool EndsWith(this string s, char c) => s.Length > 0 && s[s.Length - 1] == c;

        public static string[] Split(this string s, string separator) => s.Split(new[] { separator }, StringSplitOptions.None);

        public static string[] Split(this string s, char separator, StringSplitOptions options) => s.Split(new[] { separator }, options);

        public static async Task ConnectAsync(this TcpClient client, string host, int port, CancellationToken token)
        {
            using (token.Register(client.Close))
                await client.ConnectAsync(host, port);
        }
    }
}
