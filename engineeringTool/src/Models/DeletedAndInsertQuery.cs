/*
 * Holds nine query strings: six delete queries covering containers, template objects, aggregations
 * and mappings, and three bulk queries. Every field starts null, so any field left unset reads as
 * null.
 */
namespace engineeringTool.Models
{
   public class DeletedAndInsertQuery
    {
        public string deleteContainerObject { get; set; }
        public string deleteContainerAggregationObject { get; set; }
        public string deleteSiteContainerAggregationMappingObject { get; set; }
        public string deleteTemplateObject { get; set; }
        public string deleteTemplateObjectAggregationObject { get; set; }
        public string deleteTemplateObjectAggregationObjectMapping { get; set; }
        public string containerBulkQuery { get; set; }
        public string containerSiteMappingBulkQuery { get; set; }
        public string containerAggregationAndMappingUpdateBulkQuery { get; set; }
    }
}
