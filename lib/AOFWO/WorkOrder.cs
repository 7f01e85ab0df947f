using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace AOFWO
{
    /// <summary>
    /// A work order of the forecaster: the performance data points that a server collected, per
    /// machine and counter, handed to the forecaster as an XML file in its WO folder.
    /// </summary>
    [XmlRoot("AOF_WORKORDER")]
    public class WorkOrder
    {
        public string request_server { get; set; }
        public DateTime request_datetime_utc { get; set; }
        public List<OneMachineWO> counters { get; set; } = new List<OneMachineWO>();

        /// <summary>
        /// Writes the work order into the folder as "&lt;request_server&gt;_{guid}.WO" (or as the
        /// file name given), first under a .tmp name and then renamed, so that a reader never
        /// opens a half-written one. fileName returns the file written; message the error.
        /// </summary>
        public bool WriteXmlToFolder(string folder, ref string fileName, ref string message)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName))
                    fileName = Path.Combine(folder, string.Format("{0}_{{{1}}}.WO", request_server, Guid.NewGuid()));

                using (FileStream fs = new FileStream(fileName + ".tmp", FileMode.Create))
                    new XmlSerializer(typeof(WorkOrder)).Serialize(fs, this);

                if (File.Exists(fileName))
                    File.Delete(fileName);
                File.Move(fileName + ".tmp", fileName);
                return true;
            }
            catch (Exception e)
            {
                message = e.Message;
                return false;
            }
        }
    }

    /// <summary>
    /// The counters of one machine, kept in a data store of the forecaster.
    /// </summary>
    public class OneMachineWO
    {
        public string machine { get; set; }
        public string datastore { get; set; }
        public List<OnePerfCounterWO> counters { get; set; } = new List<OnePerfCounterWO>();
    }

    /// <summary>
    /// One counter (object, counter, instance) of a product's vendor, with its data points.
    /// </summary>
    public class OnePerfCounterWO
    {
        public string perf_object { get; set; }
        public string perf_counter { get; set; }
        public string perf_instance { get; set; }
        public string vendor { get; set; }
        public List<OnePerfDataPointWO> data { get; set; } = new List<OnePerfDataPointWO>();
    }

    public class OnePerfDataPointWO
    {
        public double metric { get; set; }
        public DateTime snaptime_utc { get; set; }
    }
}
