// Stand-in for the elnonex web service: SOAP 1.1 on /tortevik/Service1.asmx (GetControlFile, Version,
// WriteHostData) and the control and list files of its data folder, on 127.0.0.1 only.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace ElnonexService
{
    public class Server
    {
        // The data files name their lists under this address; they are served under the server's own.
        const string g_DataHost = "http://controlfile.example/";
        static readonly XNamespace g_Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace g_Tempuri = "http://tempuri.org/";

        readonly HttpListener m_listener = new HttpListener();
        readonly string m_dataFolder;
        readonly string m_baseUrl;

        /// <summary>WriteHostData appends hostName{dataName{data here, one line a call.</summary>
        public string HostDataFile { get; private set; }

        public Server(int port, string dataFolder)
        {
            m_dataFolder = dataFolder;
            m_baseUrl = "http://127.0.0.1:" + port + "/";
            HostDataFile = Path.Combine(dataFolder, "hostdata.txt");
            m_listener.Prefixes.Add(m_baseUrl);
        }

        public void Start()
        {
            m_listener.Start();
            new Thread(() =>
            {
                while (m_listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = m_listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    catch (ObjectDisposedException) { return; }
                    Handle(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_listener.Close();
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            byte[] body;
            try
            {
                if (context.Request.HttpMethod == "POST")
                {
                    body = Encoding.UTF8.GetBytes(Soap(XDocument.Load(context.Request.InputStream)));
                    response.ContentType = "text/xml; charset=utf-8";
                }
                else
                {
                    string path = Path.Combine(m_dataFolder, context.Request.Url.AbsolutePath.TrimStart('/'));
                    body = Encoding.UTF8.GetBytes(File.ReadAllText(path).Replace(g_DataHost, m_baseUrl));
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[elnonex] " + context.Request.Url.AbsolutePath + ": " + e.Message);
                response.StatusCode = e is FileNotFoundException || e is DirectoryNotFoundException ? 404 : 500;
                body = new byte[0];
            }
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        string Soap(XDocument request)
        {
            XElement call = request.Root.Element(g_Soap + "Body").Elements().First();
            string method = call.Name.LocalName;
            Func<string, string> arg = name => (string)call.Element(g_Tempuri + name);
            string result;
            if (method == "GetControlFile")
            {
                result = m_baseUrl + "tortevik/System/control-" + arg("clientVersion") + ".txt";
            }
            else if (method == "Version")
            {
                result = typeof(Server).Assembly.GetName().Version.ToString();
            }
            else if (method == "WriteHostData")
            {
                lock (this)
                {
                    File.AppendAllText(HostDataFile, arg("hostName") + "{" + arg("dataName") + "{" + arg("data") + Environment.NewLine);
                }
                result = null;
            }
            else
            {
                throw new NotSupportedException("no method " + method);
            }
            Console.WriteLine("[elnonex] " + method);
            XElement answer = new XElement(g_Tempuri + method + "Response");
            if (result != null)
            {
                answer.Add(new XElement(g_Tempuri + method + "Result", result));
            }
            return new XDocument(new XElement(g_Soap + "Envelope", new XElement(g_Soap + "Body", answer))).ToString();
        }

        /// <summary>Usage: ElnonexService PORT; serves the data folder beside it until it is stopped.</summary>
        static void Main(string[] args)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data");
            new Server(Convert.ToInt32(args[0]), folder).Start();
            Console.WriteLine("[elnonex] serving " + folder + " on 127.0.0.1:" + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
