/*
 * Holds one row of a relator comparison: the relator name, a missing object, its category and a
 * comment, each with a display name.
 */
using System;
using System.ComponentModel;

namespace WelmeRio 
{
    class RelatorCompareInfo
    {
        [DisplayName("Relator Name")]
        public string name { get; set; }
        [DisplayName("Missing Object")]
        public string missing_object { get; set; }
        [DisplayName("Category")]
        public string missing_category { get; set; }
        [DisplayName("Comment")]
        public string comment { get; set; }
    }
}
