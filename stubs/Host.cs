// Stand-in for the web server that hosts the ICD web service: serves this folder (icd.asmx) with
// Mono's own System.Web at http://localhost:8731/icd1.0/ until the process is stopped.
using System;
using System.IO;
using System.Net;
using System.Web;
using System.Web.Hosting;

namespace IcdStub
{
    /// <summary>
    /// Serves the folder above bin/ as the ASP.NET application /icd1.0 on an HttpListener at
    /// localhost port 8731: Main creates the hosting domain, Serve handles requests one at a time
    /// forever, and each Request buffers its body and passes status, headers and output back to the
    /// listener.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        static void Main()
        {
            // This program sits in bin/ of the folder it serves.
            string folder = Path.GetDirectoryName(Path.GetDirectoryName(typeof(Host).Assembly.Location));
            Host host = (Host)ApplicationHost.CreateApplicationHost(typeof(Host), "/icd1.0", folder);
            host.Serve("http://localhost:8731/icd1.0/");
        }

        public void Serve(string prefix)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            while (true)
                HttpRuntime.ProcessRequest(new Request(listener.GetContext()));
        }
    }

    /// <summary>
    /// Hands one HttpListener request to ASP.NET and its answer back.
    /// </summary>
    class Request : SimpleWorkerRequest
    {
        private HttpListenerContext context;
        private byte[] body;

        public Request(HttpListenerContext context)
            : base(context.Request.Url.AbsolutePath.Substring("/icd1.0/".Length),
                   context.Request.Url.Query.TrimStart('?'), TextWriter.Null)
        {
            this.context = context;
            MemoryStream ms = new MemoryStream();
            context.Request.InputStream.CopyTo(ms);
            body = ms.ToArray();
        }

        public override string GetHttpVerbName() { return context.Request.HttpMethod; }
        public override string GetKnownRequestHeader(int index) { return context.Request.Headers[GetKnownRequestHeaderName(index)]; }
        public override string GetUnknownRequestHeader(string name) { return context.Request.Headers[name]; }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override void SendStatus(int statusCode, string statusDescription) { context.Response.StatusCode = statusCode; }
        public override void SendUnknownResponseHeader(string name, string value) { context.Response.AddHeader(name, value); }
        public override void SendResponseFromMemory(byte[] data, int length) { context.Response.OutputStream.Write(data, 0, length); }
        public override void FlushResponse(bool finalFlush) { context.Response.OutputStream.Flush(); }
        public override void EndOfRequest() { context.Response.Close(); }

        public override void SendKnownResponseHeader(int index, string value)
        {
            // HttpListener sets the length itself.
            if (index != HeaderContentLength)
                context.Response.AddHeader(GetKnownResponseHeaderName(index), value);
        }
    }
}
