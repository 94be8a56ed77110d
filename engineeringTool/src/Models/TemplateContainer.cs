/*
 * Top-level template container: ids, company, parent, descriptions, type fields, status, sites and
 * aggregations. It differs from ContainerModel.TemplateContainer in nesting Company and Parent
 * objects and using Models.Aggregation. TemplateObjectAndProperitesRoot lists this type.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
   public class TemplateContainer
    {
        public string id { get; set; }
        public string containerId { get; set; }
        public string containerClientId { get; set; }
        public string templateClientId { get; set; }
        public string templateId { get; set; }
        public Company company { get; set; }
        public string name { get; set; }
        public Parent parent { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public string categoryType { get; set; }
        public string containerType { get; set; }
        public int status { get; set; }
        public List<Sites> sites { get; set; }
        public object createdAt { get; set; }
        public object updatedAt { get; set; }
        public List<Aggregation> aggregations { get; set; }
    }

   
}
