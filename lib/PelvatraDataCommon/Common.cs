namespace PelvatraDataCommon
{
    /// <summary>
    /// Receives the progress messages of a long database task.
    /// </summary>
    public delegate void UpdateProgressMessage(string message);

    /// <summary>
    /// One column of a database table, as the database reports it.
    /// </summary>
    public class ColumnInfo
    {
        public string Name { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
