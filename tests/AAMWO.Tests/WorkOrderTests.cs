/*
 * Checks that work orders survive a round trip through a file: a work order holding fire-event or
 * reply entries is written with WriteWO, as XML or in the other format, then read back with
 * ReadWO, and the values read are compared with those written. Each test instance gets its own
 * temp folder. The constructor creates it and Dispose deletes it recursively, so files never carry
 * over between tests. The cases also pin what a read does to the file: a successful read with the
 * second argument true leaves nothing at the path, and an unreadable file fails, is not retriable,
 * and is left renamed with a .BAD suffix.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AAMCommon;
using AAMWO;
using Xunit;

namespace AAMWO.Tests
{
    public class WorkOrderTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" format is 32 hex digits with no dashes, so every instance gets a folder
        /// name of its own.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "aamwo_" + Guid.NewGuid().ToString("N"));

        public WorkOrderTests() { Directory.CreateDirectory(folder); }

        public void Dispose() { Directory.Delete(folder, true); }

        /// <summary>
        /// The first entry sets the keyword list and the lookback, so the round trip covers a list
        /// field and an int field. The second entry leaves them at their defaults.
        /// </summary>
        private static AAMWorkOrder MakeWorkOrder()
        {
            var wo = new AAMWorkOrder { Vendor = "Pelvatra" };
            wo.Collection.Add(new FireEventReq { Uuid = Guid.NewGuid(), Machine = "SRV1", Rule = "CPU", Keywords = new List<string> { "a", "b" }, IgnoreSameEventLookback = 5 });
            wo.Collection.Add(new FireEventReq { Uuid = Guid.NewGuid(), Machine = "SRV2", Rule = "DISK" });
            return wo;
        }

        /// <summary>
        /// The xml flag is paired with the type passed to ReadWO: a file written as XML is read as
        /// MIXED_REQ, and the other format is read as FIRE_EVENT_REQ.
        /// </summary>
        [Theory]
        [InlineData(true, AAMWorkOrder.AAMWorkOrderType.MIXED_REQ)]
        [InlineData(false, AAMWorkOrder.AAMWorkOrderType.FIRE_EVENT_REQ)]
        public void WrittenWorkOrderReadsBackWithItsEntries(bool xml, AAMWorkOrder.AAMWorkOrderType type)
        {
            string file = Path.Combine(folder, "one.WO");
            AAMWorkOrder wo = MakeWorkOrder();
            Assert.True(wo.WriteWO(file, xml, out string writeErr), writeErr);

            bool ok = AAMWorkOrder.ReadWO(file, true, type, out string vendor, out string user, out string server,
                out List<WOBase> entries, out string err, out bool retriable);

            Assert.True(ok, err);
            Assert.Equal("Pelvatra", vendor);
            // MakeWorkOrder never sets a server, yet the read reports this machine's name, so the
            // writer records it.
            Assert.Equal(Environment.MachineName, server);
            Assert.Equal(2, entries.Count);
            var first = Assert.IsType<FireEventReq>(entries[0]);
            Assert.Equal(wo.Collection[0].Uuid, first.Uuid);
            Assert.Equal("SRV1", first.Machine);
            Assert.Equal(new[] { "a", "b" }, first.Keywords);
            Assert.Equal(5, first.IgnoreSameEventLookback);
            // After a successful read with the second argument true, no file remains at the path.
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void ReplyEntryIsWrittenAndReadAsXml()
        {
            string file = Path.Combine(folder, "reply.WR");
            var wo = new AAMWorkOrder();
            // The comment contains a CRLF, so the test checks that GetCommentLines splits it into
            // two lines and drops the separator.
            wo.Collection.Add(new WOResponse { Uuid = Guid.NewGuid(), bCritical = true, Comment = "line 1\r\nline 2" });
            Assert.True(wo.WriteWO(file, true, out string writeErr), writeErr);

            Assert.True(AAMWorkOrder.ReadWO(file, false, AAMWorkOrder.AAMWorkOrderType.MIXED_REQ, out _, out _, out _,
                out List<WOBase> entries, out string err, out _), err);
            var reply = Assert.IsType<WOResponse>(Assert.Single(entries));
            Assert.Equal(new[] { "line 1", "line 2" }, reply.GetCommentLines());
        }

        [Fact]
        public void UnreadableWorkOrderFailsWithMessageAndIsRenamedBad()
        {
            string file = Path.Combine(folder, "bad.WO");
            File.WriteAllText(file, "this is not a work order");

            bool ok = AAMWorkOrder.ReadWO(file, true, AAMWorkOrder.AAMWorkOrderType.MIXED_REQ, out _, out _, out _,
                out List<WOBase> entries, out string err, out bool retriable);

            Assert.False(ok);
            Assert.False(retriable);
            Assert.False(string.IsNullOrWhiteSpace(err));
            // The failed read keeps the file under a .BAD name rather than deleting it.
            Assert.True(File.Exists(file + ".BAD"));
        }
    }
}
