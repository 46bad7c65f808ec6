// Stand-in for Debian's xsp4 (mono-xsp4 4.2), which fails to start on Mono 6.8 (TypeLoadException for
// Mono.Security.Protocol.Tls types): a small host that serves web/ so TrackRequest runs in ASP.NET's pipeline.
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace WebHost
{
    /// <summary>
    /// Serves a site folder on 127.0.0.1: WebHost.exe &lt;site folder&gt; &lt;port&gt;. Each request runs through
    /// HttpRuntime, so the modules web.config registers see it; the response's status, content type and body
    /// are handed back to the caller.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            string root = Path.GetFullPath(args[0]);
            Site site = (Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", root);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[1] + "/");
            listener.Start();
            Console.WriteLine("Serving " + root + " on http://127.0.0.1:" + args[1] + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    int status;
                    string contentType;
                    // Only the verb, path and query reach the site; request headers and body are
                    // not passed on, where xsp4 hands the application the whole request.
                    byte[] body = site.Process(context.Request.HttpMethod, context.Request.Url.AbsolutePath, context.Request.Url.Query.TrimStart('?'), out status, out contentType);
                    context.Response.StatusCode = status;
                    if (contentType != null)
                        context.Response.ContentType = contentType;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex);
                    context.Response.StatusCode = 500;
                }
                context.Response.Close();
            }
        }
    }

    /// <summary>Lives in the site's application domain.</summary>
    public class Site : MarshalByRefObject
    {
        public byte[] Process(string verb, string path, string query, out int status, out string contentType)
        {
            Request request = new Request(verb, path.TrimStart('/'), query);
            HttpRuntime.ProcessRequest(request);
            request.Done.WaitOne();
            status = request.Status;
            contentType = request.ContentType;
            return request.Body.ToArray();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    class Request : SimpleWorkerRequest
    {
        readonly string verb;
        public int Status = 200;
        public string ContentType;
        public readonly MemoryStream Body = new MemoryStream();
        public readonly System.Threading.ManualResetEvent Done = new System.Threading.ManualResetEvent(false);

        public Request(string verb, string page, string query) : base(page, query, TextWriter.Null)
        {
            this.verb = verb;
        }

        public override string GetHttpVerbName() { return verb; }
        public override void SendStatus(int statusCode, string statusDescription) { Status = statusCode; }
        public override void SendKnownResponseHeader(int index, string value)
        {
            // Content-Type is the only response header kept, so others such as Location never
            // reach the client, unlike xsp4, which sends them back.
            if (index == HeaderContentType)
                ContentType = value;
        }
        public override void SendResponseFromMemory(byte[] data, int length) { Body.Write(data, 0, length); }
        public override void SendResponseFromFile(string filename, long offset, long length)
        {
            using (FileStream file = File.OpenRead(filename))
            {
                if (length < 0)
                    length = file.Length - offset;
                byte[] data = new byte[length];
                file.Seek(offset, SeekOrigin.Begin);
                Body.Write(data, 0, file.Read(data, 0, data.Length));
            }
        }
        public override void EndOfRequest() { Done.Set(); }
    }
}
