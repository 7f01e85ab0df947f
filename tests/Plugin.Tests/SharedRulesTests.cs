/*
 * Tests two shared helpers. The first is RSCache.ReadXml, which reads a file of ROW elements into
 * row caches, adding a suffix to a chosen column and recording each rename. The second is
 * ATStringTokens, which splits a rule's description into tokens: single words, quoted values, and
 * operators or options that span several words.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PelvatraOmegaCommon;
using Xunit;

namespace Plugin.Tests
{
    public class SharedRulesTests
    {
        [Fact]
        public void RowFileIsReadWithSuffixAndRenames()
        {
            // A random name keeps separate runs from sharing a file. The finally block deletes it.
            string path = Path.Combine(Path.GetTempPath(), "VALNEVO_" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path,
                "<ROWS>" +
                "<ROW UUID=\"5c1f0c1e-8d7a-4d3e-9a34-0f0e1d2c3b4a\"><NAME>DISK</NAME><RULE_DEF_2>a&#x1;b\r\nc</RULE_DEF_2></ROW>" +
                "<ROW><NAME></NAME><RULE_TYPE>x</RULE_TYPE></ROW>" +
                "</ROWS>");
            try
            {
                var renames = new Dictionary<string, string>();
                // "_NEW" is appended to each NAME value. Each renamed value is also recorded in
                // renames.
                List<RSCache> rows = RSCache.ReadXml(path, "_NEW", "NAME", renames);

                Assert.Equal(2, rows.Count);
                Assert.Equal(new Guid("5c1f0c1e-8d7a-4d3e-9a34-0f0e1d2c3b4a"), rows[0].uuid);
                // The ROW's UUID attribute becomes the row's uuid, and "DISK" becomes "DISK_NEW".
                Assert.Equal("DISK_NEW", rows[0].dictCol2Val["NAME"]);
                // The character reference &#x1; comes back as that control character. The CR LF
                // inside the value splits it into two lines.
                Assert.Equal(new[] { "a\u0001b", "c" }, rows[0].dictCol2Val.GetStringValue("RULE_DEF_2").ParseStringByNewLine());
                Assert.Equal("", rows[1].GetStringValue("NAME"));
                Assert.Equal(Guid.Empty, rows[1].uuid);
                // Only the row with a non-empty name is recorded as renamed. The empty name stays
                // empty and has no UUID, so its uuid is Guid.Empty.
                Assert.Equal("DISK_NEW", Assert.Single(renames).Value);
                // A file that does not exist gives an empty list rather than an exception.
                Assert.Empty(RSCache.ReadXml(path + ".missing", "_NEW", "NAME", renames));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void OperatorsOptionsAndQuotedValuesAreOneTokenEach()
        {
            var tokens = new ATStringTokens("Event Contains String \"Logon  Failure\" From Event Fields: Text Case Sensitive Match Whole Word Only");
            // Matching ignores case, since "event" matches "Event". A match moves past the token.
            Assert.True(tokens.IsNextToken("event"));
            var compare = ATTokenCompare.eInvalid;
            // The phrase "Contains" is read as the TextContains operator.
            Assert.True(tokens.GetNextToken(ref compare));
            Assert.Equal(ATTokenCompare.TextContains, compare);
            string value = null;
            // The quoted value comes back without its quotes, and the double space inside it is
            // kept.
            Assert.True(tokens.IsNextToken("String") && tokens.GetNextToken(ref value));
            Assert.Equal("Logon  Failure", value);
            Assert.True(tokens.IsNextToken("From") && tokens.IsNextToken("Event") && tokens.IsNextToken("Fields:"));
            // With true, the test expects the token to be checked but not consumed. That is why
            // Advance(1) is needed to step over "Text".
            Assert.True(tokens.IsNextToken("Text", true));
            tokens.Advance(1);
            Assert.True(tokens.GetNextToken(ref value));
            // An option of two words is returned as a single token.
            Assert.Equal("Case Sensitive", value);
            Assert.True(tokens.GetNextToken(ref compare));
            // "Match Whole Word Only" is read as the eWholeWord option. After it the text is used
            // up, so the next read returns false.
            Assert.Equal(ATTokenCompare.eWholeWord, compare);
            Assert.False(tokens.GetNextToken(ref compare));

            tokens = new ATStringTokens("Greater Than Or Equal 1,000 Percent");
            Assert.True(tokens.GetNextToken(ref value));
            // Read into a string, an operator of four words is returned whole.
            Assert.Equal("Greater Than Or Equal", value);
            Assert.True(tokens.GetNextToken(ref compare));
            // "1,000" is not an operator. The read still succeeds and consumes the token, but it
            // sets eInvalid, so "Percent" is next.
            Assert.Equal(ATTokenCompare.eInvalid, compare);
            Assert.True(tokens.IsNextToken("percent"));
        }
    }
}
