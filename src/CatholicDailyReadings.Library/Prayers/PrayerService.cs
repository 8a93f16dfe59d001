/*
 * Loads the prayer list from a JSON file embedded in the library assembly. Each entry's lowercase
 * title and text keys map onto Prayer. Any failure is traced and an empty list is returned.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;

namespace CatholicDailyReadings.Library.Prayers
{
    public class Prayer
    {
        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("text")]
        public string Text { get; set; }
    }

    public class PrayerService
    {
        public static List<Prayer> GetPrayers()
        {
            List<Prayer> prayers = new List<Prayer>();
            try
            {
                // The name must match the embedded resource's namespace-qualified name. If it
                // doesn't, the stream is null, and the exception that follows is caught below.
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CatholicDailyReadings.Library.Prayers.prayers.json"))
                {
                    string json = "";
                    using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8))
                    {
                        json = streamReader.ReadToEnd();
                    }

                    prayers = JsonConvert.DeserializeObject<List<Prayer>>(json);
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError(ex.Message);
            }
            return prayers;
        }
    }
}
