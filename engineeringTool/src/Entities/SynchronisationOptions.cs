namespace engineeringTool.Entities
{
    /// <summary>
    /// Choices of the save-mapping dialog, handed back through its Tag: the title and description
    /// to save, and whether the controllers are rescanned first.
    /// </summary>
    public class SynchronisationOptions
    {
        public string title { get; set; }
        public string description { get; set; }
        public bool isSynchronised { get; set; }
    }
}
