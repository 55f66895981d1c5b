// STAND-IN for Brarevel, the desktop app that the add-in talks to; the real one can't be had here.
// It listens on http://localhost:4000/, prints each request's path and body, and answers 200.
using System;
using System.IO;
using System.Net;

namespace Brarevel
{
    public static class Program
    {
        public static void Main()
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:4000/");
            listener.Start();
            Console.WriteLine("Brarevel stand-in listening on http://localhost:4000/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                using (var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding))
                {
                    Console.WriteLine($"Brarevel: {context.Request.Url.AbsolutePath} {reader.ReadToEnd()}");
                }
                context.Response.StatusCode = 200;
                context.Response.Close();
            }
        }
    }
}
