/*
 * Stands in for Brarevel during tests. A background thread takes each request on localhost:4000
 * and queues its path and body, and Next hands those bodies out one at a time to the test.
 * Wait.Until polls a condition until it holds.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using Xunit;

// Every test that loads the add-in holds port 4001, and most hold 4000: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CallaZo.Tests
{
    /// <summary>Stands on localhost:4000 in Brarevel's place and keeps what the add-in sends.</summary>
    public sealed class BrarevelCapture : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Thread-safe queue: the listener thread adds to it and Next takes from it on the test
        /// thread.
        /// </summary>
        private readonly BlockingCollection<(string Path, string Body)> requests = new BlockingCollection<(string, string)>();

        public BrarevelCapture()
        {
            listener.Prefixes.Add("http://localhost:4000/");
            listener.Start();
            // As a background thread it never keeps the test process alive. Dispose closes the
            // listener, which makes GetContext throw and ends the loop through the empty catch.
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = listener.GetContext();
                        using (var reader = new StreamReader(context.Request.InputStream))
                        {
                            requests.Add((context.Request.Url.AbsolutePath, reader.ReadToEnd()));
                        }
                        context.Response.Close();
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        /// <summary>The body of the next request to the path, skipping requests to other paths.</summary>
        public string Next(string path)
        {
            // Each take waits up to 20 s. A request to another path is dropped, not put back, so a
            // later Next for that path never sees it.
            while (requests.TryTake(out var request, 20000))
            {
                if (request.Path == path)
                {
                    return request.Body;
                }
            }
            throw new TimeoutException($"Nothing was sent to {path}");
        }

        public void Dispose() => listener.Close();
    }

    public static class Wait
    {
        public static void Until(Func<bool> condition)
        {
            var waited = Stopwatch.StartNew();
            while (!condition())
            {
                // Fails the test once 40 s have passed without the condition holding, checking
                // every 50 ms.
                Assert.True(waited.ElapsedMilliseconds < 40000, "Timed out");
                Thread.Sleep(50);
            }
        }
    }
}
