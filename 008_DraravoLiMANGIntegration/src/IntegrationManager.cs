/*
 * Makes standalone HTTP calls against full URLs, independent of the protocol configuration, and
 * reports connectivity through the Plugin.Connectivity API. Each call creates its own HttpClient.
 * The sync and update downloads turn a failure status into an Exception carrying the reason
 * phrase, while PostUrl returns the response without checking it.
 */
#region using directives

using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Draravo.LiMA_NG.Common;
using Encoding = Portable.Text.Encoding;

using Plugin.Connectivity;

#endregion

namespace Draravo.LiMA_NG.Integration
{
    public class IntegrationManager : IntegrationBase
    {
        public static bool IsDeviceOnline {
            get { return CrossConnectivity.Current.IsConnected; }

        }

        public async Task<byte[]> LaunchURLForSync(Uri targetUrl)
        {

            System.Net.Http.HttpResponseMessage response;
            HttpClient client = new HttpClient();
            response = await client.GetAsync(targetUrl);

            if (! response.IsSuccessStatusCode)
                throw new Exception(response.ReasonPhrase);

            return await (response.Content.ReadAsByteArrayAsync());
         
        }

        /// <summary>
        /// Named entities are transferred in UTF8 encoding, so the server response
        /// can optionally be converted from UTF8 to 1252 before it is read as 1252 text.
        /// </summary>
        public Task<string> LaunchURLForUpdate(Uri targetUrl, bool convertServerResponseFromUTF8To1252 = false, HttpContent postData = null)
        {
            // The request runs inside Task.Run on the thread pool, with a handler that uses no
            // proxy. A given postData makes it a POST; without one it is a GET.
            return Task.Run(async () => {
            HttpResponseMessage response;
            HttpClient client = new HttpClient(new HttpClientHandler() { Proxy = null, UseProxy = false });
            response = postData == null ? await client.GetAsync(targetUrl) : await client.PostAsync(targetUrl, postData);
            if (response.IsSuccessStatusCode) {
                byte[] respose = null;
                // With conversion, the bytes are read as UTF-8 and re-encoded to code page 1252
                // before the 1252 decode, so é sent as C3 A9 becomes E9 and reads as é. Without
                // conversion, the same two bytes decode as Ã©.
                if (convertServerResponseFromUTF8To1252)
                {
                    Encoding iso = Encoding.UTF8;
                    Encoding win1252 = Encoding.GetEncoding(1252);
                    byte[] responseInUTF8 = await response.Content.ReadAsByteArrayAsync();
                    respose =
                        Encoding.Convert(
                            iso, win1252, responseInUTF8);
             }
             else
                    respose = await (response.Content.ReadAsByteArrayAsync());

                return (Encoding.GetEncoding(1252)).GetString(respose, 0, respose.Length);
            }

            // Only failures are logged, with the response headers rather than the body, before the
            // reason phrase is thrown.
            NGLog.Logger().Error(string.Format(
                "Exception while calling server: reason phrase [{0}]\nURL [{1}]\nResponse [{2}]",
                response.ReasonPhrase, targetUrl.AbsoluteUri, response.Headers));
            throw new Exception(response.ReasonPhrase);
        });
        }

        public async Task<HttpResponseMessage> PostUrl(string targetUrl, HttpContent xmlPostData)
        {
            return await new HttpClient().PostAsync(targetUrl, xmlPostData);
        }

        public async Task<Stream> LaunchUrlForZipDownload(Uri targetUrl)
        {
            // GetStreamAsync itself throws HttpRequestException for a failure status, so there is
            // no status check here.
            return await new HttpClient().GetStreamAsync(targetUrl);
        }

        /// <summary>
        /// This reads the same CrossConnectivity value as the static IsDeviceOnline, but through an
        /// instance.
        /// </summary>
        public bool CheckForConnectivity()
        {
            return CrossConnectivity.Current.IsConnected;
        }

    }
}
