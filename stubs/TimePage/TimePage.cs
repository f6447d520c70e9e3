// Replacement of the web time page http://www.beijing-time.org/time.asp, which `_data` and
// `ManualManager` read with WWW and which can't be reached here. A small HTTP server on loopback
// that WWW goes through as its proxy (EngineHost.WwwProxy): it answers GET .../time.asp with the
// date and time of the machine's clock in the page's format
// "t0=new Date().getTime(); nyear=2014; nmonth=11; nday=27; nwday=4; nhrs=18; nmin=49; nsec=6;"
// and 404 to anything else. No request leaves the machine.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class TimePage : IDisposable
{
    /// <summary>The clock the page reads; a test may set another.</summary>
    public static Func<DateTime> Clock = () => DateTime.Now;

    readonly TcpListener m_Listener;

    /// <summary>Starts the page on a free loopback port.</summary>
    public TimePage()
    {
        m_Listener = new TcpListener(IPAddress.Loopback, 0);
        m_Listener.Start();
        Task.Run(Serve);
    }

    /// <summary>The proxy address to give WWW (EngineHost.WwwProxy).</summary>
    public string Proxy { get { return "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port; } }

    /// <summary>The page's text for a moment.</summary>
    public static string Page(DateTime t)
    {
        return string.Format("t0=new Date().getTime(); nyear={0}; nmonth={1}; nday={2}; nwday={3}; nhrs={4}; nmin={5}; nsec={6};",
            t.Year, t.Month, t.Day, (int)t.DayOfWeek, t.Hour, t.Minute, t.Second);
    }

    async Task Serve()
    {
        while (true)
        {
            TcpClient client;
            try { client = await m_Listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Answer(client));
        }
    }

    static void Answer(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var head = new StringBuilder();
            int b;
            while (!head.ToString().EndsWith("\r\n\r\n") && (b = stream.ReadByte()) >= 0) head.Append((char)b);
            string[] request = head.ToString().Split(' ');
            Uri url = request.Length > 1 ? new Uri(new Uri("http://localhost"), request[1]) : null;
            bool found = request[0] == "GET" && url != null && url.Host == "www.beijing-time.org" && url.AbsolutePath == "/time.asp";
            byte[] body = Encoding.ASCII.GetBytes(found ? Page(Clock()) : "not found");
            string status = found ? "200 OK" : "404 Not Found";
            byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/html\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
            stream.Write(reply, 0, reply.Length);
            stream.Write(body, 0, body.Length);
        }
    }

    public void Dispose() { m_Listener.Stop(); }
}
