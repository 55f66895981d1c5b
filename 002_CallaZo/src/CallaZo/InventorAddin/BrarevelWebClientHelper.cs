/*
 * Sends data from the add-in to a local HTTP service as JSON POST requests. Each public method
 * follows the same path: it serializes its input with Newtonsoft.Json, logs the JSON, opens a new
 * HttpClient with a 5-second timeout, posts, and logs whether the service accepted the request.
 * Every step runs inside a try, so serialization errors, network errors, timeouts and non-success
 * status codes are only logged, and an awaiting caller never sees a failure. The methods share
 * nothing but the constant endpoints and timeout, so they can be called in any order.
 */
using CallaZo.AddinHelpers.Logging;
using CallaZo.InventorAddin.Data;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace CallaZo.InventorAddin
{
    public class BrarevelWebClientHelper
    {
        private const string RECEIVE_DATA_URL = "http://localhost:4000/receive-data";
        private const string RECEIVE_DATA_V2_URL = "http://localhost:4000/v2/receive-data";
        private const string PART_REPLACEMENT_URL = "http://localhost:4000/partReplacement";
        private const string ASSEMBLY_INSPECTION_URL = "http://localhost:4000/assemblyInspection";
        /// <summary>
        /// Read by every method as milliseconds, so each request may take up to 5 seconds; a slower
        /// reply ends in the TaskCanceledException branch.
        /// </summary>
        private const int REQUEST_TIMEOUT_MS = 5000;
        private const string UNMINIMIZED_URL = "http://localhost:4000/unminimized";
        /// <summary>
        /// The same serialized MeasurementData goes to one of two endpoints: the receive-data one
        /// by default, or the unminimized one when isUIrelated is true. The log lines name the
        /// endpoint that was actually used.
        /// </summary>
        public static async Task SendMeasurementData(MeasurementData data, bool isUIrelated = false)
        {
            try
            {
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                LogFileWriter.Write("CallaZo : Measure Data Json Content " + json);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                // The client is created per call and disposed when the method returns, because of
                // the using declaration, so no connection state carries over between sends.
                using var httpClient = new HttpClient() { Timeout = TimeSpan.FromMilliseconds(REQUEST_TIMEOUT_MS) };
                string endPoint = RECEIVE_DATA_URL;
                if (isUIrelated)
                {
                    endPoint = UNMINIMIZED_URL;
                }

                var response = await httpClient.PostAsync(endPoint, content);
                // A 4xx or 5xx reply does not throw; it only selects the failure log line. The
                // response body is never read.
                if (response.IsSuccessStatusCode)
                {
                    LogFileWriter.Write($"CallaZo : Response sent successfully to - {endPoint} with timeout - {REQUEST_TIMEOUT_MS}");
                }
                else
                {
                    LogFileWriter.Write($"CallaZo : Failed to send measurement data to - {endPoint} with timeout - {REQUEST_TIMEOUT_MS}");
                }
            }
            catch (HttpRequestException ex)
            {
                LogFileWriter.Write($"CallaZo : Network Error {ex.Message} , Result - {ex.HResult}");
            }
            catch (TaskCanceledException)
            {
                // HttpClient reports its Timeout being exceeded as a TaskCanceledException, which
                // is why this branch reports a timeout rather than a network error.
                LogFileWriter.Write("CallaZo :  Request to localhost timed out");
            }
            catch (Exception ex)
            {
                // Catches whatever the two branches above miss, including failures inside
                // SerializeObject, since serialization also runs inside the try.
                LogFileWriter.Write("CallaZo :  Error " + ex.Message + " ");
            }
        }

        /// <summary>
        /// Same flow as SendMeasurementData, but it always posts to the v2 receive-data endpoint
        /// and has no alternate target.
        /// </summary>
        public static async Task SendAssemblyData(AssemblyData data)
        {
            try
            {
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(data);
                LogFileWriter.Write("CallaZo : Assembly Data Json Content " + json);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                using var httpClient = new HttpClient() { Timeout = TimeSpan.FromMilliseconds(REQUEST_TIMEOUT_MS) };
                var response = await httpClient.PostAsync(RECEIVE_DATA_V2_URL, content);
                if (response.IsSuccessStatusCode)
                {
                    LogFileWriter.Write($"CallaZo : Assembly data sent successfully to - {RECEIVE_DATA_V2_URL} with timeout - {REQUEST_TIMEOUT_MS}");
                }
                else
                {
                    LogFileWriter.Write($"CallaZo : Failed to send assembly data to - {RECEIVE_DATA_V2_URL} with timeout - {REQUEST_TIMEOUT_MS}");
                }
            }
            catch (HttpRequestException ex)
            {
                LogFileWriter.Write($"CallaZo : Network Error sending assembly data {ex.Message} , Result - {ex.HResult}");
            }
            catch (TaskCanceledException)
            {
                LogFileWriter.Write("CallaZo : Request to localhost timed out (assembly data)");
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error sending assembly data: {ex.Message}");
            }
        }
        /// <summary>
        /// The body is an anonymous object with a single filePath property, so a path of C:\a.ipt
        /// is sent as {"filePath":"C:\\a.ipt"}. A null path serializes as {"filePath":null} and is
        /// still posted.
        /// </summary>
        public static async Task SendPartReplacementRequest(string filePath)
        {
            try
            {
                var requestData = new { filePath = filePath };
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(requestData);
                LogFileWriter.Write("CallaZo : Part Replacement Request: " + json);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                using var httpClient = new HttpClient() { Timeout = TimeSpan.FromMilliseconds(REQUEST_TIMEOUT_MS) };
                var response = await httpClient.PostAsync(PART_REPLACEMENT_URL, content);
                if (response.IsSuccessStatusCode)
                {
                    LogFileWriter.Write($"CallaZo : Part replacement request sent successfully to - {PART_REPLACEMENT_URL}");
                }
                else
                {
                    // Unlike the measurement and assembly methods, this log line gives the
                    // returned status code instead of the endpoint and the timeout.
                    LogFileWriter.Write($"CallaZo : Failed to send part replacement request. Status: {response.StatusCode}");
                }
            }
            catch (HttpRequestException ex)
            {
                LogFileWriter.Write($"CallaZo : Network Error sending part replacement request {ex.Message}");
            }
            catch (TaskCanceledException)
            {
                LogFileWriter.Write("CallaZo : Request to localhost timed out (part replacement)");
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error sending part replacement request: {ex.Message}");
            }
        }

        /// <summary>
        /// Builds the same single-property filePath body as SendPartReplacementRequest and handles
        /// errors the same way; only the endpoint and the log wording differ.
        /// </summary>
        public static async Task SendAssemblyInspectionRequest(string filePath)
        {
            try
            {
                var requestData = new { filePath = filePath };
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(requestData);
                LogFileWriter.Write("CallaZo : Assembly Inspection Request: " + json);
                var content = new StringContent(json, Encoding.UTF8, "application/json");

                using var httpClient = new HttpClient() { Timeout = TimeSpan.FromMilliseconds(REQUEST_TIMEOUT_MS) };
                var response = await httpClient.PostAsync(ASSEMBLY_INSPECTION_URL, content);
                if (response.IsSuccessStatusCode)
                {
                    LogFileWriter.Write($"CallaZo : Assembly inspection request sent successfully to - {ASSEMBLY_INSPECTION_URL}");
                }
                else
                {
                    LogFileWriter.Write($"CallaZo : Failed to send assembly inspection request. Status: {response.StatusCode}");
                }
            }
            catch (HttpRequestException ex)
            {
                LogFileWriter.Write($"CallaZo : Network Error sending assembly inspection request {ex.Message}");
            }
            catch (TaskCanceledException)
            {
                LogFileWriter.Write("CallaZo : Request to localhost timed out (assembly inspection)");
            }
            catch (Exception ex)
            {
                LogFileWriter.Write($"CallaZo : Error sending assembly inspection request: {ex.Message}");
            }
        }
    }
}
