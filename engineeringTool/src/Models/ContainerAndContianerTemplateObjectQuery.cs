namespace engineeringTool.Models
{
    /// <summary>
    /// JSON holding four bulk SQL texts that are run, in the order containers, container default
    /// aggregations, template aggregations, template objects, to load containers and template
    /// objects into the local database.
    /// </summary>
    public class ContainerAndContianerTemplateObjectQuery
    {
        public string containersQuery { get; set; }
        public string containersDefaultAggregationQuery { get; set; }
        public string templateAggregationQuery { get; set; }
        public string containerTemplateObjectQuery { get; set; }
    }
}
