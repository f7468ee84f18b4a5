// Stand-in for the vendor's licence and update service (the ExternalUrls addresses), which can't
// be had here. As a licence server it always refuses: every day count it answers is 0.
// Start: mono stubs/LicenceServer/bin/Debug/net48/LicenceServer.exe http://127.0.0.1:PORT/ VERSION
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenceServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Start(args[0], args[1]);
            Console.WriteLine("Serving " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Listens on the prefix, such as http://127.0.0.1:8080/, on a background thread.
        /// </summary>
        public static HttpListener Start(string prefix, string version)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() => Serve(listener, version)) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(HttpListener listener, string version)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body = Answer(context.Request.Url.AbsolutePath, version);
                context.Response.StatusCode = body == null ? 404 : 200;
                if (body != null && context.Request.HttpMethod != "HEAD")
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }

        private static string Answer(string path, string version)
        {
            switch (path)
            {
                case "/":
                    return string.Empty;
                case "/pass_safe_service/30day.php":
                case "/pass_safe_service/365fulldatediff.php":
                    return "<days_left>0</days_left>";
                case "/pass_safe_service/update.php":
                    return "<version>" + version + "</version>";
                default:
                    return null;
            }
        }
    }
}
