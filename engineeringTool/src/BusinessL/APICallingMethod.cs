/*
 * Sends JSON-typed HTTP requests with HttpWebRequest and returns the reply body as a string
 * instead of throwing to the caller. GetAPIWithOutToken posts a body without a token header and
 * replaces any reply containing markup. GetAPI, PostAPI and PutAPI add the access-token header and
 * return the body as received. Every method logs the URL before the request and the result after
 * it through EtLogs. Error-status replies and transport failures also become string results, so
 * callers tell outcomes apart only by the returned text.
 */
using engineeringTool.Models;
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// The methods keep no fields; the only state they touch is the process-wide
    /// ServicePointManager configuration, which every call sets again before it creates its
    /// request.
    /// </summary>
    public static class APICallingMethod
    {
        /// <summary>
        /// Posts ToBase64String as the body to apiUrl without an access-token header. The result
        /// can be the reply body, the body of an error-status reply,
        /// FixStrings.ApiResponseInCorrectFormatString when either body contains '&lt;', or
        /// FixStrings.NoResponseFromServerString when no body could be read.
        /// </summary>
        public static string GetAPIWithOutToken(string ToBase64String, string apiUrl)
        {
            // The result stays empty only when the server answers with an empty body, because
            // every failure path assigns a message.
            string result = string.Empty;
            try
            {
                EtLogs.WriteLinePrintLog(FixStrings.APIRequestString+apiUrl, PrintLogs.YES.ToString());
                // Both settings are global to the process, so they also govern every
                // HttpWebRequest created later. Assigning Tls12 replaces the protocol flags, so no
                // other TLS version stays enabled.
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(apiUrl);
                httpWebRequest.Method = APIMethod.POST.ToString();
                httpWebRequest.ContentType = FixStrings.ApplicationJsonString;
                // HttpWebRequest counts both values in milliseconds. Timeout bounds
                // GetRequestStream and GetResponse, and ReadWriteTimeout bounds each read or write
                // on the streams.
                httpWebRequest.Timeout = FixStrings.APITimeOut;
                httpWebRequest.ReadWriteTimeout = FixStrings.APITimeOut;
                HttpWebResponse response;

                // The writer is disposed before GetResponse, which flushes the body and closes the
                // request stream. StreamWriter without an explicit encoding writes the string as
                // UTF-8.
                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(ToBase64String);
                }

                // A status outside the success range makes GetResponse throw a WebException, which
                // the first catch below handles.
                response = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                    // The group may match zero characters, so any '<' anywhere in the reply
                    // matches. For example, '<html>...' becomes the incorrect-format string, while
                    // '{"ok":true}' passes through unchanged.
                    Regex rx = new Regex("<(\\s*[(!\\/?)\\w+]*)");
                    bool istrue = rx.IsMatch(result);
                    if (istrue)
                    {
                        result = FixStrings.ApiResponseInCorrectFormatString;
                    }
                }
            }
            catch (WebException ex)
            {
                try
                {
                    // For an error status, ex.Response holds the server reply, and its body goes
                    // through the same markup check as a success. On a timeout or connection
                    // failure ex.Response is null, so reading from it throws and the inner catch
                    // sets the no-response string.
                    HttpWebResponse httpWebRes = (HttpWebResponse)ex.Response;
                    using (var streamReader = new StreamReader(httpWebRes.GetResponseStream()))
                    {
                        result = streamReader.ReadToEnd();
                        Regex rx = new Regex("<(\\s*[(!\\/?)\\w+]*)");
                        bool istrue = rx.IsMatch(result);
                        if (istrue)
                        {
                            result = FixStrings.ApiResponseInCorrectFormatString;
                        }
                    }
                }
                catch (Exception e)
                {
                    result = FixStrings.NoResponseFromServerString;
                    // The logged message comes from the exception raised while reading the error
                    // reply, not from the WebException itself.
                    EtLogs.WriteLine(FixStrings.TraceErrorString + e.Message.ToString());
                }
               
            }
            catch (Exception ex)
            {
                // Other failures, such as WebRequest.Create rejecting an empty or malformed
                // apiUrl, also yield the no-response string rather than propagating.
                result = FixStrings.NoResponseFromServerString;
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
            // This line runs after success and after both catches, so each call writes a request
            // line and a response line to the log.
            EtLogs.WriteLinePrintLog(FixStrings.APIResponseString + result, PrintLogs.YES.ToString());
            return result;
        }

        /// <summary>
        /// Sends a GET with accessToken in the header named by FixStrings.AccessTokenString and
        /// writes no body. Errors are handled as in GetAPIWithOutToken, but without the markup
        /// check, so an HTML reply is returned as it arrived.
        /// </summary>
        public static string GetAPI(string apiUrl, string accessToken)
        {
            string result = string.Empty;
            try
            {
                EtLogs.WriteLinePrintLog(FixStrings.APIRequestString+apiUrl, PrintLogs.YES.ToString());
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(apiUrl);
                httpWebRequest.Method = APIMethod.GET.ToString();
                httpWebRequest.ContentType = FixStrings.ApplicationJsonString;
                httpWebRequest.Headers.Add(FixStrings.AccessTokenString, accessToken);
                httpWebRequest.Timeout = FixStrings.APITimeOut;
                httpWebRequest.ReadWriteTimeout = FixStrings.APITimeOut;
                HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                try
                {
                    
                    // An error-status body is returned as the result. A null ex.Response, as on a
                    // timeout, ends in the inner catch with the no-response string.
                    HttpWebResponse httpWebRes = (HttpWebResponse)ex.Response;
                    using (var streamReader = new StreamReader(httpWebRes.GetResponseStream()))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
                catch (Exception e)
                {
                    result = FixStrings.NoResponseFromServerString;
                    EtLogs.WriteLine(FixStrings.TraceErrorString + e.Message.ToString());
                }
                
            }
            catch (Exception ex)
            {
                result = FixStrings.NoResponseFromServerString;
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
            EtLogs.WriteLinePrintLog(FixStrings.APIResponseString + result, PrintLogs.YES.ToString());
            return result;
        }

        /// <summary>
        /// Behaves like GetAPIWithOutToken but sends the access-token header and skips the markup
        /// check. An HTML error page is therefore returned verbatim.
        /// </summary>
        public static string PostAPI(string ToBase64String, string apiUrl, string accessToken)
        {
            string result = string.Empty;
            try
            {
                EtLogs.WriteLinePrintLog(FixStrings.APIRequestString + apiUrl, PrintLogs.YES.ToString());
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(apiUrl);
                httpWebRequest.Method = APIMethod.POST.ToString();
                httpWebRequest.ContentType = FixStrings.ApplicationJsonString;
                httpWebRequest.Headers.Add(FixStrings.AccessTokenString, accessToken);
                httpWebRequest.Timeout = FixStrings.APITimeOut;
                httpWebRequest.ReadWriteTimeout = FixStrings.APITimeOut;
                HttpWebResponse response;

                // The body has to be written and the stream closed before GetResponse is called;
                // the reply is read only after that.
                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(ToBase64String);
                }

                response = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }
            }
            catch (WebException ex)
            {
                try
                {
                    HttpWebResponse httpWebRes = (HttpWebResponse)ex.Response;
                    // A non-success status still yields the server's body, so the caller receives
                    // error text in the same string slot as a normal result.
                    using (var streamReader = new StreamReader(httpWebRes.GetResponseStream()))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
                catch (Exception e)
                {
                    result = FixStrings.NoResponseFromServerString;
                    EtLogs.WriteLine(FixStrings.TraceErrorString + e.Message.ToString());
                }
               
            }
            catch (Exception ex)
            {
                result = FixStrings.NoResponseFromServerString;
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
            EtLogs.WriteLinePrintLog(FixStrings.APIResponseString + result, PrintLogs.YES.ToString());
            return result;
        }

        /// <summary>
        /// Identical to PostAPI apart from the PUT method: the same header, the same body write,
        /// the same error mapping and the same logging.
        /// </summary>
        public static string PutAPI(string ToBase64String, string apiUrl, string accessToken)
        {
            string result = string.Empty;
            try
            {
                EtLogs.WriteLinePrintLog(FixStrings.APIRequestString + apiUrl, PrintLogs.YES.ToString());
                ServicePointManager.Expect100Continue = true;
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(apiUrl);
                httpWebRequest.Method = APIMethod.PUT.ToString();
                httpWebRequest.ContentType = FixStrings.ApplicationJsonString;
                httpWebRequest.Headers.Add(FixStrings.AccessTokenString, accessToken);
                httpWebRequest.Timeout = FixStrings.APITimeOut;
                httpWebRequest.ReadWriteTimeout = FixStrings.APITimeOut;
                HttpWebResponse response;

                using (StreamWriter streamWriter = new StreamWriter(httpWebRequest.GetRequestStream()))
                {
                    streamWriter.Write(ToBase64String);
                }

                response = (HttpWebResponse)httpWebRequest.GetResponse();
                using (var streamReader = new StreamReader(response.GetResponseStream()))
                {
                    result = streamReader.ReadToEnd();
                }

            }
            catch (WebException ex)
            {
                try
                {
                    // The error body is returned unchanged; any exception while reading it,
                    // including a null ex.Response, gives the no-response string.
                    HttpWebResponse httpWebRes = (HttpWebResponse)ex.Response;
                    using (var streamReader = new StreamReader(httpWebRes.GetResponseStream()))
                    {
                        result = streamReader.ReadToEnd();
                    }
                }
                catch (Exception e)
                {
                    result = FixStrings.NoResponseFromServerString;
                    EtLogs.WriteLine(FixStrings.TraceErrorString + e.Message.ToString());
                }
               
            }
            catch (Exception ex)
            {
                result = FixStrings.NoResponseFromServerString;
                EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message.ToString());
            }
            EtLogs.WriteLinePrintLog(FixStrings.APIResponseString + result, PrintLogs.YES.ToString());
            return result;
        }

      
    }
}
