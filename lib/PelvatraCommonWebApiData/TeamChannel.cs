namespace PelvatraCommonWebApiData
{
    /// <summary>
    /// A channel of a Microsoft Teams team.
    /// </summary>
    public class TeamChannel
    {
        public string TeamId { get; set; }
        public string TeamName { get; set; }
        public string ChannelId { get; set; }
        public string ChannelName { get; set; }
    }
}
