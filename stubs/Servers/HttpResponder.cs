// Stand-in for the game's web server (the region host's REST pages): a tiny HTTP/1.1 responder on
// 127.0.0.1 for the start screen's version and news requests. The client reaches it as its HTTP proxy
// (HttpClient.DefaultProxy), so a request line carries the absolute URL the code names.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Servers
{
	public class HttpResponder
	{
		/// <summary>Body of ".../versionex.php": the server's protocol id (the client's one means up to date).</summary>
		public string ProtocolId = MMO.Common.Operations.Login.PROTOCOL_ID;

		/// <summary>Body of ".../message": the news text (empty: no news).</summary>
		public string News = "";

		private TcpListener m_listener;

		/// <summary>The port listened on (useful after Start(0)).</summary>
		public int Port { get; private set; }

		/// <summary>Listens on 127.0.0.1:port; port 0 takes a free one.</summary>
		public void Start(int port)
		{
			m_listener = new TcpListener(IPAddress.Loopback, port);
			m_listener.Start();
			Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			Task.Run(AcceptLoop);
		}

		public void Stop()
		{
			if (m_listener != null)
			{
				m_listener.Stop();
				m_listener = null;
			}
		}

		private async Task AcceptLoop()
		{
			TcpListener listener = m_listener;
			while (true)
			{
				TcpClient client;
				try
				{
					client = await listener.AcceptTcpClientAsync();
				}
				catch (Exception)
				{
					return; // stopped
				}
				_ = Task.Run(() => Serve(client));
			}
		}

		/// <summary>One request per connection: "GET http://host/path HTTP/1.1", headers, then the answer.</summary>
		private void Serve(TcpClient client)
		{
			using (client)
			{
				try
				{
					NetworkStream stream = client.GetStream();
					StreamReader reader = new StreamReader(stream, Encoding.ASCII);
					string[] requestLine = (reader.ReadLine() ?? "").Split(' ');
					while (!string.IsNullOrEmpty(reader.ReadLine()))
					{
					}

					string path = requestLine.Length > 1 ? requestLine[1].Split('?')[0] : "";
					string body = null;
					if (path.EndsWith("/versionex.php"))
					{
						body = ProtocolId;
					}
					else if (path.EndsWith("/message"))
					{
						body = News;
					}

					byte[] content = Encoding.UTF8.GetBytes(body ?? "Not Found");
					string head = (body != null ? "HTTP/1.1 200 OK" : "HTTP/1.1 404 Not Found") +
						"\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " + content.Length + "\r\nConnection: close\r\n\r\n";
					byte[] headBytes = Encoding.ASCII.GetBytes(head);
					stream.Write(headBytes, 0, headBytes.Length);
					stream.Write(content, 0, content.Length);
				}
				catch (IOException)
				{
					// The client went away.
				}
			}
		}
	}
}
