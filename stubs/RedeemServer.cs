// Stands in for the game's redeem-code server: a small HTTP responder on 127.0.0.1 that looks the
// posted form field "code" up in its table and answers "Info|<gift>" or "Error|-1".
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;

public class RedeemServer : System.IDisposable
{
	readonly Dictionary<string, string> m_Codes;
	readonly HttpListener m_Listener = new HttpListener();

	public string Url { get; private set; }

	public RedeemServer(IDictionary<string, string> codes)
	{
		m_Codes = new Dictionary<string, string>(codes);
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + port + "/";
		m_Listener.Prefixes.Add(Url);
		m_Listener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (m_Listener.IsListening)
		{
			HttpListenerContext ctx;
			try
			{
				ctx = await m_Listener.GetContextAsync();
			}
			catch (System.Exception)
			{
				return;
			}
			string body;
			using (System.IO.StreamReader reader = new System.IO.StreamReader(ctx.Request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			string code = HttpUtility.ParseQueryString(body)["code"] ?? ctx.Request.QueryString["code"];
			string gift;
			string answer = code != null && m_Codes.TryGetValue(code.Trim(), out gift) ? "Info|" + gift : "Error|-1";
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			ctx.Response.ContentType = "text/plain; charset=utf-8";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}
	}

	public void Dispose()
	{
		if (m_Listener.IsListening)
			m_Listener.Stop();
		m_Listener.Close();
	}
}
