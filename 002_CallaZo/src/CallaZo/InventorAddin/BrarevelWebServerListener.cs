/*
 * Runs a small HTTP server inside the add-in so that Brarevel can call back into Inventor.
 * StartListener opens the listener and hands the accept loop to a thread-pool task. Each request
 * is read, given a status code and closed before the next one is accepted, so requests are served
 * one at a time. StopListener closes the listener, which ends the loop, and valid insert requests
 * are passed on to InventorHelper.InsertComponent.
 */
using CallaZo.AddinHelpers.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Net;
using System.Threading.Tasks;

namespace CallaZo.InventorAddin
{
    /// <summary>
    /// Takes Brarevel's requests on http://localhost:4001/: POST /insert-component with
    /// {"filePath": "..."} places that file into the open assembly.
    /// </summary>
    public class BrarevelWebServerListener
    {
        private const string ListenerPrefix = "http://localhost:4001/";

        private readonly InventorHelper inventorHelper;
        private HttpListener listener;

        public BrarevelWebServerListener(InventorHelper inventorHelper)
        {
            this.inventorHelper = inventorHelper;
        }

        public void StartListener()
        {
            // A fresh listener is made on each start, since a closed HttpListener cannot be
            // started again.
            listener = new HttpListener();
            listener.Prefixes.Add(ListenerPrefix);
            listener.Start();
            LogFileWriter.Write($"CallaZo : Listening on {ListenerPrefix}");
            // The loop receives the listener as an argument, so StopListener setting the field to
            // null does not touch a loop already running; that loop ends through the closed
            // listener instead.
            Task.Run(() => Listen(listener));
        }

        public void StopListener()
        {
            listener?.Close();
            listener = null;
            LogFileWriter.Write("CallaZo : Listener stopped");
        }

        private async Task Listen(HttpListener httpListener)
        {
            while (httpListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Closing the listener makes a pending GetContextAsync throw, and the filter
                    // below treats those exception types as shutdown and leaves the loop without
                    // logging.
                    context = await httpListener.GetContextAsync();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                // Handle reads the body and runs the insertion before the response is closed, so
                // Brarevel gets its status only after the component has been placed or has failed.
                context.Response.StatusCode = Handle(context.Request);
                context.Response.Close();
            }
        }

        private int Handle(HttpListenerRequest request)
        {
            // Any other method or path is answered with 404 without reading the body.
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/insert-component")
            {
                return 404;
            }

            try
            {
                string body;
                using (var reader = new StreamReader(request.InputStream, request.ContentEncoding))
                {
                    body = reader.ReadToEnd();
                }
                LogFileWriter.Write($"CallaZo : Insert component request {body}");
                // Malformed JSON throws a JsonException and is answered with 400, and a missing
                // filePath gives null, which the check below also answers with 400.
                string filePath = (string)JObject.Parse(body)["filePath"];
                if (string.IsNullOrEmpty(filePath))
                {
                    return 400;
                }
                inventorHelper.InsertComponent(filePath);
                return 200;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return 400;
            }
            catch (Exception ex)
            {
                // Failures inside InsertComponent end here, for example the cast failing when a
                // part document is active; they are answered with 500 and the message is logged.
                LogFileWriter.Write($"CallaZo : Error inserting component - {ex.Message}");
                return 500;
            }
        }
    }
}
