namespace PelvatraDbAudit
{
    /// <summary>
    /// The user on whose behalf rows are changed; record headers take its name.
    /// </summary>
    public class DbAuditUser
    {
        public string user { get; set; }

        public static implicit operator string(DbAuditUser auditUser)
        {
            return auditUser?.user;
        }
    }
}
