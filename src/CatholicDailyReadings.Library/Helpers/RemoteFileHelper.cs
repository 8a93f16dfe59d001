/*
 * Checks whether a remote file exists by sending an HTTP HEAD request, so only headers are
 * fetched.
 */
using System;
using System.Net;
using System.Threading.Tasks;

namespace CatholicDailyReadings.Library.Helpers
{
    public class RemoteFileHelper
    {
        public static async Task<bool> FileExistsAsync(string url)
        {
            try
            {
                // Only a 200 status counts. Any exception, such as the WebException raised for
                // error statuses or an invalid URL, yields false.
                var request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "HEAD";
                var response = await request.GetResponseAsync() as HttpWebResponse;
                var retVal = response.StatusCode == HttpStatusCode.OK;
                response.Close();
                return retVal;
            }
            catch
            {
                return false;
            }
        }
    }
}
