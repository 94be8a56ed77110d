namespace engineeringTool.Entities
{
    /// <summary>
    /// One entry of the aggregation type list: name is the AggregationType shown to the user,
    /// type its number as text ("-1" for the Select entry).
    /// </summary>
    public class AggregationTypes
    {
        public string name { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// One entry of the aggregation priority list.
    /// </summary>
    public class AggregationPriority
    {
        public string name { get; set; }
        public int priorityNo { get; set; }
    }
}
