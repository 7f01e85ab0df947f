using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace PririTra
{
    /// <summary>
    /// How history is made up for one rule of a vendor: the texts of its events ($MACHINE$,
    /// $VALUE$ and $INSTANCE$ filled in), the windows of the day in which machines break it, and
    /// the counters it reports with their normal values.
    /// </summary>
    internal class OneTestRule
    {
        public string rule { get; set; }
        public string vendor { get; set; }
        public bool? is_sla { get; set; }
        public string summary_broken { get; set; }
        public string message_broken { get; set; }
        public string summary_not_broken { get; set; }
        public string message_not_broken { get; set; }
        public List<OneEventData> events { get; set; }
        public List<OnePerfData> perfdata { get; set; }

        /// <summary>
        /// The test rules that come with the program (JSON).
        /// </summary>
        public static string GetJson()
        {
            using (StreamReader reader = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("PririTra.Resource.TDG.json")))
            {
                return reader.ReadToEnd();
            }
        }
    }

    /// <summary>
    /// The machines that break a rule in the windows of each day, with the value (spread by up
    /// to deviation percent) of the counter instance that they report then (every counter
    /// when no instance is named).
    /// </summary>
    internal class OneEventData
    {
        public List<string> machines { get; set; }
        public List<OneEventTime> event_times { get; set; }
        public double value { get; set; }
        public double? deviation { get; set; }
        public string instance { get; set; }
    }

    /// <summary>
    /// A window of the day, local "HH:mm" times.
    /// </summary>
    internal class OneEventTime
    {
        public string start_event_time { get; set; }
        public string end_event_time { get; set; }

        [JsonIgnore]
        public DateTime? dtStart { get; set; }

        [JsonIgnore]
        public DateTime? dtEnd { get; set; }
    }

    /// <summary>
    /// A counter with its normal values: around averval (moved by up to deviation percent),
    /// between minval and maxval.
    /// </summary>
    internal class OnePerfData
    {
        public string perf_object { get; set; }
        public string perf_counter { get; set; }
        public string perf_instance { get; set; }
        public double deviation { get; set; }
        public double averval { get; set; }
        public double minval { get; set; }
        public double maxval { get; set; }
    }
}
