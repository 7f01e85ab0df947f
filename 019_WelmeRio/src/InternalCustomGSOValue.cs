/*
 * Holds the access lists of a custom GSO in two forms. CustomGSOValue keeps one string list per
 * access level, next to the object's uuid and its GSO text. InternalCustomGSOValue keeps one plain
 * string per level and is the value type of GlobalVariables.g_dictExistingGSO.
 */
using System;
using System.Collections.Generic;

namespace WelmeRio
{
    internal class CustomGSOValue
    {
        public Guid objectId { get; set; }
        public string gso { get; set; }
        public List<string> denied { get; set; } = new List<string>();
        public List<string> read_only { get; set; } = new List<string>();
        public List<string> full_access { get; set; } = new List<string>();
    }

    internal class InternalCustomGSOValue
    {
        public string denied { get; set; }
        public string read_only { get; set; }
        public string full_access { get; set; }
    }
}
