using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace PelvatraOmegaCommon
{
    /// <summary>
    /// The operators and options of the older product's rule definition lines. The parsers name
    /// one operator after what it tests: on an event id it compares, on a text field
    /// (Source, Category, Text, User, UserData, a log line) "Greater Than" and "Contains" test
    /// that the field contains the value, "Less Than" that it does not, "Begin With" that it
    /// starts with it, "End With" that it does not.
    /// </summary>
    public enum ATTokenCompare
    {
        eInvalid = -1,
        Unknown = eInvalid,

        eGreater = 0,
        ATCMP_GREATER_THAN = eGreater,
        SourceContains = eGreater,
        CategoryContains = eGreater,
        TextContains = eGreater,
        UserContains = eGreater,
        UserDataContains = eGreater,
        LogContainsString = eGreater,

        eLess = 1,
        ATCMP_LESS_THAN = eLess,
        SourceNotContains = eLess,
        CateogryNotContains = eLess,
        TextNotContains = eLess,
        UserNotContains = eLess,
        UserDataNotContains = eLess,
        LogContainsStringNot = eLess,

        eEqual = 2,
        ATCMP_EQUAL_TO = eEqual,
        SourceEquals = eEqual,
        CategoryEquals = eEqual,
        TextEquals = eEqual,
        UserEquals = eEqual,
        UserDataEquals = eEqual,

        eNotEqual = 3,
        ATCMP_NOT_EQUAL_TO = eNotEqual,
        SourceNotEquals = eNotEqual,
        CategoryNotEquals = eNotEqual,
        TextNotEquals = eNotEqual,
        UserNotEquals = eNotEqual,
        UserDataNotEquals = eNotEqual,

        ATCMP_BEGIN_WITH = 4,
        SourceStartsWith = ATCMP_BEGIN_WITH,
        CategoryStartsWith = ATCMP_BEGIN_WITH,
        TextStartsWith = ATCMP_BEGIN_WITH,
        UserStartsWith = ATCMP_BEGIN_WITH,
        UserDataStartsWith = ATCMP_BEGIN_WITH,

        ATCMP_END_WITH = 5,
        SourceNotStartsWith = ATCMP_END_WITH,
        CategoryNotStartsWith = ATCMP_END_WITH,
        TextNotStartsWith = ATCMP_END_WITH,
        UserNotStartsWith = ATCMP_END_WITH,
        UserDataNotStartsWith = ATCMP_END_WITH,

        eLessEqual = 6,
        eGreaterEqual = 7,
        LogMatchesString = 8,
        LogMatchesStringNot = 9,
        eAll = 10,
        eAny = 11,
        eTo = 12,
        eBefore = 13,
        eAfter = 14,
        eNoCase = 15,
        eWholeWord = 16,
        eRegEx = 17,
    }

    /// <summary>
    /// Reads a rule definition line token by token. Tokens are separated by white space; a
    /// double-quoted run is one token, without its quotes; the words of an operator or option
    /// (such as "Greater Than Or Equal" or "Match Whole Word Only") are read as one token.
    /// Words compare without regard to case. index is the position of the next word.
    /// </summary>
    public class ATStringTokens
    {
        private static readonly (string[] words, ATTokenCompare value)[] phrases = new (string, ATTokenCompare)[]
        {
            ("Greater Than Or Equal", ATTokenCompare.eGreaterEqual), (">=", ATTokenCompare.eGreaterEqual),
            ("Less Than Or Equal", ATTokenCompare.eLessEqual), ("<=", ATTokenCompare.eLessEqual),
            ("Greater Than", ATTokenCompare.eGreater), (">", ATTokenCompare.eGreater),
            ("Contains", ATTokenCompare.eGreater), ("Contain", ATTokenCompare.eGreater),
            ("Less Than", ATTokenCompare.eLess), ("<", ATTokenCompare.eLess), ("Does Not Contain", ATTokenCompare.eLess),
            ("Equal To", ATTokenCompare.eEqual), ("=", ATTokenCompare.eEqual),
            ("Not Equal To", ATTokenCompare.eNotEqual), ("<>", ATTokenCompare.eNotEqual),
            ("Begin With", ATTokenCompare.ATCMP_BEGIN_WITH), ("End With", ATTokenCompare.ATCMP_END_WITH),
            ("Matches", ATTokenCompare.LogMatchesString), ("Does Not Match", ATTokenCompare.LogMatchesStringNot),
            ("All", ATTokenCompare.eAll), ("Any", ATTokenCompare.eAny),
            ("To", ATTokenCompare.eTo), ("Before", ATTokenCompare.eBefore), ("After", ATTokenCompare.eAfter),
            ("Case Sensitive", ATTokenCompare.eNoCase), ("Match Whole Word Only", ATTokenCompare.eWholeWord), ("Regular Expression", ATTokenCompare.eRegEx),
        }.Select(p => (p.Item1.Split(' '), p.Item2)).OrderByDescending(p => p.Item1.Length).ToArray();

        private readonly List<string> words = new List<string>();
        private readonly List<bool> quoted = new List<bool>();

        public int index { get; set; }

        public ATStringTokens(string line)
        {
            var word = new StringBuilder();
            bool inQuotes = false, wasQuoted = false;
            foreach (char c in (line ?? string.Empty) + " ")
            {
                if (c == '"')
                {
                    inQuotes = !inQuotes;
                    wasQuoted = true;
                }
                else if (char.IsWhiteSpace(c) && !inQuotes)
                {
                    if (word.Length > 0 || wasQuoted)
                    {
                        words.Add(word.ToString());
                        quoted.Add(wasQuoted);
                    }
                    word.Clear();
                    wasQuoted = false;
                }
                else
                    word.Append(c);
            }
        }

        /// <summary>
        /// Reads the next token; false at the end of the line.
        /// </summary>
        public bool GetNextToken(ref string token)
        {
            if (index >= words.Count)
                return false;
            int count = MatchPhrase(out ATTokenCompare _) ?? 1;
            token = string.Join(" ", words.Skip(index).Take(count));
            index += count;
            return true;
        }

        /// <summary>
        /// Reads the next token as an operator or option: eInvalid when it is none. False at the
        /// end of the line.
        /// </summary>
        public bool GetNextToken(ref ATTokenCompare compare)
        {
            if (index >= words.Count)
                return false;
            int? count = MatchPhrase(out compare);
            if (count == null)
                compare = ATTokenCompare.eInvalid;
            index += count ?? 1;
            return true;
        }

        /// <summary>
        /// Whether the next token is the one given; it is read unless peek is set.
        /// </summary>
        public bool IsNextToken(string expected, bool peek = false)
        {
            int start = index;
            string token = null;
            bool found = GetNextToken(ref token) && string.Compare(token, expected, true) == 0;
            if (peek || !found)
                index = start;
            return found;
        }

        /// <summary>
        /// Skips tokens.
        /// </summary>
        public void Advance(int count)
        {
            string token = null;
            for (int i = 0; i < count && GetNextToken(ref token); i++)
            {
            }
        }

        private int? MatchPhrase(out ATTokenCompare value)
        {
            foreach (var phrase in phrases)
            {
                if (index + phrase.words.Length <= words.Count
                    && phrase.words.Select((w, i) => !quoted[index + i] && string.Compare(w, words[index + i], true) == 0).All(m => m))
                {
                    value = phrase.value;
                    return phrase.words.Length;
                }
            }
            value = ATTokenCompare.eInvalid;
            return null;
        }
    }
}
