using PelvatraDataCommon;

namespace PelvatraOmegaWebDefender_DATA.Models
{
    /// <summary>
    /// A web-session rule: the recorded session (rtp) that the rule replays in a browser, with
    /// the browser's options. The columns of VALNEVO_OMEGA_WEBDEFENDER_RULE beyond those that
    /// every product's rule table shares.
    /// </summary>
    public class OmegaSDKRuleWebSessionTable : OmegaSDKRuleTable
    {
        public string rtp { get; set; }
        public string vbscript { get; set; }
        public string parameters { get; set; }
        public bool disable_new_window { get; set; }
        public int re_run_script { get; set; }
        public int timeout { get; set; }
        public bool no_external_url { get; set; }
        public int? slow_mo { get; set; }
        public bool headless_off { get; set; }
        public bool incognito { get; set; }
        public string viewport { get; set; }
        public string extra_arguments { get; set; }
    }
}
