/*
 * Reads and writes work-order files that carry a requesting server, user, vendor, UTC time and a
 * list of WOBase requests, parsed as XML of this class for the mixed or unknown type and as JSON
 * wrappers for the single-request types. ReadWO runs ReadWOHelper in a retry loop and, when asked,
 * disposes of the file afterwards: it deletes it on success and renames it with a .BAD suffix on a
 * failure that was not a lock conflict. ReadWOHelper reports through out parameters whether a
 * failure came from the file being held by another process. WriteWO serializes the instance to a
 * temporary file and then moves it onto the target name. All three turn exceptions into text with
 * ExceptionToString.
 */
using AAMCommon;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml.Serialization;

namespace AAMWO
{
    /// <summary>
    /// XmlInclude lets the XmlSerializer read and write WOResponse items inside Collection, whose
    /// declared element type is only WOBase.
    /// </summary>
    [XmlRoot("AAM_WORKORDERS")]
    [XmlInclude(typeof(WOResponse))]
    public class AAMWorkOrder
    {
        /// <summary>
        /// These are the Win32 sharing and lock violation codes in HRESULT form; the unchecked cast
        /// is needed because 0x8007xxxx is larger than int.MaxValue. ReadWOHelper compares an
        /// IOException's HRESULT against them to decide whether a read may be retried.
        /// </summary>
        private const int HRESULT_SHARING_VIOLATION = unchecked((int)0x80070020);
        private const int HRESULT_LOCK_VIOLATION = unchecked((int)0x80070021);

        /// <summary>
        /// ReadWOHelper switches on this value: MIXED_REQ and AAM_UNKNOWN are read as XML of this
        /// class, while the other named values are read as JSON into their own wrapper types.
        /// </summary>
        public enum AAMWorkOrderType
        {
            MIXED_REQ = 0,
            FIRE_EVENT_REQ = 1,
            RESOLVE_EVENT_REQ = 2,
            RESET_EVENT_OCCUR_REQ = 3,
            ANSWER_EVENT_REQ = 4,
            AAM_UNKNOWN = 5
        }

        [XmlElement("REQ_SERVER")]
        public string RequestServer { get; set; }

        [XmlElement("REQ_USER")]
        public string RequestUser { get; set; }

        [XmlElement("VENDOR")]
        public string Vendor { get; set; }

        [XmlElement("REQ_UTC")]
        public DateTime ReqTimeUtc { get; set; }

        [XmlArray("WORKORDERS")]
        public List<WOBase> Collection = new List<WOBase>();

        /// <summary>
        /// These defaults describe the creating process; when a file is deserialized, any of these
        /// elements present in it overwrite them.
        /// </summary>
        public AAMWorkOrder()
        {
            ReqTimeUtc = DateTime.UtcNow;
            RequestServer = Environment.MachineName; 
            RequestUser = Environment.UserName;
        }

        /// <summary>
        /// ReadWOHelper is called up to three times, with a 300 ms sleep after every failed attempt
        /// including the last, so a file that never parses costs about 900 ms. The out values are
        /// those of the last attempt.
        /// </summary>
        public static bool ReadWO(string wo, bool bRemoveWO, AAMWorkOrderType eType, out string Vendor, out string RequestUser, out string RequestServer, 
            out List<WOBase> reqList, out string err, out bool bRetirable)
        {
            bool bOK = false;
            bRetirable = false;
            try
            {
                int retry = 0;
                do
                {
                    if (ReadWOHelper(wo, eType, out Vendor, out RequestUser, out RequestServer, out reqList, out err, out bRetirable) == true)
                    {
                        bOK = true;
                        return true;
                    }
                    else
                    {
                        System.Threading.Thread.Sleep(300);
                        retry++;
                    }
                } while (retry < 3);
                return false;
            }
            finally
            {
                // The finally runs after either return, so it sees bOK and the last attempt's
                // bRetirable. A failure that was a lock conflict on the final attempt leaves the
                // file in place.
                if (bRemoveWO)
                {
                    try
                    { 
                        if (bOK)
                            File.Delete(wo); 
                        else if (bRetirable == false)  // Note: retirable means we attempted to lock the file and failed - for some reason!
                        {
                            // File.Move throws when the destination exists, so an older .BAD copy
                            // is removed first and replaced.
                            if (File.Exists(wo + ".BAD"))
                                File.Delete(wo + ".BAD");

                            File.Move(wo, wo + ".BAD");
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Every out value is reset first, and the method returns true once the chosen branch has
        /// parsed the file and copied its header fields and requests out.
        /// </summary>
        public static bool ReadWOHelper(string wo, AAMWorkOrderType eType, out string Vendor, out string RequestUser, out string RequestServer,
            out List<WOBase> reqList, out string err, out bool bRetriable)
        {
            bool bOK = false;
            Vendor = string.Empty;
            RequestUser = string.Empty;
            RequestServer = string.Empty;
            reqList = null;
            err = string.Empty;
            bRetriable = true;
            try
            {
                switch(eType)
                {
                    case AAMWorkOrderType.MIXED_REQ:
                    case AAMWorkOrderType.AAM_UNKNOWN:
                        {
                            using (FileStream fs = new FileStream(wo, FileMode.Open))
                            {
                                bRetriable = false;   // If we could create the handle, we could lock the whole file, so no retries.
                                // The XML root is this class itself, so the file's header elements
                                // and WORKORDERS list come back as a new AAMWorkOrder.
                                XmlSerializer ser = new XmlSerializer(typeof(AAMWorkOrder));
                                AAMWorkOrder aamWO = (AAMWorkOrder)ser.Deserialize(fs);
                                reqList = aamWO.Collection;
                                Vendor = aamWO.Vendor;
                                RequestUser = aamWO.RequestUser;
                                RequestServer = aamWO.RequestServer;
                            }
                            break;
                        }

                    case AAMWorkOrderType.FIRE_EVENT_REQ:
                        {
                            // A missing file throws FileNotFoundException here, whose HRESULT is
                            // neither lock code, so the read is marked non-retriable.
                            string json = File.ReadAllText(wo);
                            bRetriable = false;   // If we could create the handle, we could lock the whole file, so no retries.
                            JsonFireEventReqWorkOrder wobj = JsonConvert.DeserializeObject<JsonFireEventReqWorkOrder>(json);
                            reqList = new List<WOBase>();
                            // The foreach with an explicit element type casts each item as it is
                            // copied into a List<WOBase>, so callers get one list type whatever
                            // the file type.
                            foreach (FireEventReq req in wobj.Collection)
                                reqList.Add(req);

                            Vendor = wobj.Vendor;
                            RequestUser = wobj.RequestUser;
                            RequestServer = wobj.RequestServer;
                            break;
                        }

                    case AAMWorkOrderType.RESOLVE_EVENT_REQ:
                        {
                            string json = File.ReadAllText(wo);
                            bRetriable = false;   // If we could create the handle, we could lock the whole file, so no retries.
                            JsonResolveEventReqWorkOrder wobj = JsonConvert.DeserializeObject<JsonResolveEventReqWorkOrder>(json);
                            reqList = new List<WOBase>();
                            foreach (ResolveEventReq req in wobj.Collection)
                                reqList.Add(req);

                            Vendor = wobj.Vendor;
                            RequestUser = wobj.RequestUser;
                            RequestServer = wobj.RequestServer;
                            break;
                        }

                    case AAMWorkOrderType.RESET_EVENT_OCCUR_REQ:
                        {
                            string json = File.ReadAllText(wo);
                            bRetriable = false;   // If we could create the handle, we could lock the whole file, so no retries.
                            JsonResetEventOccurReqWorkOrder wobj = JsonConvert.DeserializeObject<JsonResetEventOccurReqWorkOrder>(json);
                            reqList = new List<WOBase>();
                            foreach (ResetEventOccurReq req in wobj.Collection)
                                reqList.Add(req);
                            Vendor = wobj.Vendor;
                            RequestUser = wobj.RequestUser;
                            RequestServer = wobj.RequestServer;
                            break;
                        }

                    case AAMWorkOrderType.ANSWER_EVENT_REQ:
                        {
                            string json = File.ReadAllText(wo);
                            bRetriable = false;   // If we could create the handle, we could lock the whole file, so no retries.
                            JsonAnswerEventReqWorkOrder wobj = JsonConvert.DeserializeObject<JsonAnswerEventReqWorkOrder>(json);
                            reqList = new List<WOBase>();
                            foreach (AnswerEventReq req in wobj.Collection)
                                reqList.Add(req);
                            Vendor = wobj.Vendor;
                            RequestUser = wobj.RequestUser;
                            RequestServer = wobj.RequestServer;
                            break;
                        }

                    // A value outside the enum lands here, and the method still returns true, with
                    // reqList null and the strings empty.
                    default:
                        {  
                            break;
                        }
                }

                bOK = true;
            }
            catch (IOException ioe)
            {
                // GetHRForException yields the exception's HRESULT: for example, a file held open
                // by another process gives 0x80070020 and counts as retriable, while other IO
                // errors do not.
                int errCode = Marshal.GetHRForException(ioe);
                if (errCode == HRESULT_SHARING_VIOLATION || errCode == HRESULT_LOCK_VIOLATION)
                {
                    bRetriable = true;
                }
                else
                {
                    bRetriable = false;
                }

                err = ioe.ExceptionToString();
            }
            catch (Exception e)
            {
                bRetriable = false;
                err = e.ExceptionToString();
            }
            return bOK;
        }

        /// <summary>
        /// The document is first written to wo + ".tmp" and only then moved onto wo, so a partly
        /// written document is not left under the target name. The old target is deleted first
        /// because File.Move will not overwrite an existing file.
        /// </summary>
        public bool WriteWO(string wo, bool bXml, out string err)
        {
            err = string.Empty;
            try
            {
                if (bXml)
                {
                    using (FileStream fs = new FileStream(wo + ".tmp", FileMode.Create))
                    {
                        XmlSerializer ser = new XmlSerializer(typeof(AAMWorkOrder));
                        ser.Serialize(fs, this);
                        fs.Close();
                    }
                }
                else
                    File.WriteAllText(wo + ".tmp", JsonConvert.SerializeObject(this, Formatting.Indented, new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto }));

                if (File.Exists(wo))
                    File.Delete(wo);

                File.Move(wo + ".tmp", wo);
                return true;
            }
            catch (Exception e)
            {
                err = e.ExceptionToString();
                return false;
            }
        }
    }

    public class WOResponse : WOBase
    {
        public WOResponse() { }

        [XmlElement("CRITICAL")]
        public bool bCritical { get; set; }

        [XmlElement("COMMENT")]
        public string Comment { get; set; }

        /// <summary>
        /// Comment is split on '\n' and each piece is trimmed, which also drops the '\r' of CRLF
        /// endings: "a\r\n b" gives ["a", "b"]. Comment must not be null.
        /// </summary>
        public string[] GetCommentLines()
        {
            return Array.ConvertAll<string, string>(Comment.Split('\n'), p => p.Trim());
        }
    }

    static class ExceptionExtensions
    {
        /// <summary>
        /// Only messages are kept, with no stack traces. The recursion walks the whole
        /// InnerException chain and puts the separator line before each inner message. For an outer
        /// exception with one inner exception, the result is the outer message, the separator, and
        /// then the inner message followed by an extra blank line from the nested AppendLine.
        /// </summary>
        public static string ExceptionToString(this Exception ex)
        {
            StringBuilder retVal = new StringBuilder();
            retVal.AppendLine(ex.Message);
            if (ex.InnerException != null)
            {
                retVal.AppendLine("------------------------- Inner Exception: ----------------------------");
                retVal.AppendLine(ExceptionToString(ex.InnerException));
            }

            return retVal.ToString();
        }
    }
}
