// Plain stand-in for the game's share server (pla_share.php), which can't be had: an HTTP server on
// 127.0.0.1 that the game reaches through the proxy setting (http_proxy), its URL left as written.
// It answers a posted level with the name of the image it would make, or an Error line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class ShareServer : IDisposable
{
	private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
	public Dictionary<string, string> lastForm { get; private set; }

	public ShareServer()
	{
		listener.Start();
		Task.Run(Serve);
	}

	public string Proxy { get { return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port; } }

	private async Task Serve()
	{
		while (true)
		{
			using (var client = await listener.AcceptTcpClientAsync())
			{
				var stream = client.GetStream();
				var reader = new StreamReader(stream, Encoding.ASCII);
				int length = 0;
				for (string line = await reader.ReadLineAsync(); !string.IsNullOrEmpty(line); line = await reader.ReadLineAsync())
					if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
						length = int.Parse(line.Substring(15).Trim());
				var body = new char[length];
				for (int read = 0; read < length;)
					read += await reader.ReadAsync(body, read, length - read);
				lastForm = new string(body).Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('='))
					.ToDictionary(p => WebUtility.UrlDecode(p[0]), p => WebUtility.UrlDecode(p.Length > 1 ? p[1] : string.Empty));
				string answer = lastForm.TryGetValue("levelName", out var level) && level != string.Empty
					? "share_" + level + "_" + lastForm.GetValueOrDefault("steps") + ".png" : "Error: no levelName";
				var bytes = Encoding.UTF8.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nConnection: close\r\nContent-Length: "
					+ Encoding.UTF8.GetByteCount(answer) + "\r\n\r\n" + answer);
				await stream.WriteAsync(bytes, 0, bytes.Length);
			}
		}
	}

	public void Dispose() { listener.Stop(); }
}
