namespace PelvatraCommon
{
    public static partial class Constants
    {
        /// <summary>
        /// What a Microsoft 365 tenant is called in messages about a node.
        /// </summary>
        public const string Microsoft365Unit = "Microsoft 365 Unit";
    }
}
