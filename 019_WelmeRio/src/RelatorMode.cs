/*
 * Pairs a relator name with an integer test mode value.
 */
using log4net;

namespace WelmeRio
{
    class RelatorMode
    {
        public string name { get; set; }
        public int test_mode { get; set; }
    }
}
