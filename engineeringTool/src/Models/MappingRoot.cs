using System.Collections.Generic;

namespace engineeringTool.Models
{
    /// <summary>
    /// The complete mapping of one site, as the server returns it and as the full save builds it.
    /// Property names are the JSON member names.
    /// </summary>
    public class MappingRoot
    {
        public MappingRequestHeader requestHeader { get; set; }
        public ResponseHeader responseHeader { get; set; }
        public string siteId { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public List<MappingBacnetDevice> bacnetDevices { get; set; }
        public List<MappedTrendDevice> trendDevices { get; set; }
        public List<MappingDevice> devices { get; set; }
        public List<MappingContainer> containers { get; set; }
        public List<MappingTemplateContainer> templateContainers { get; set; }
        public List<MappingMelvobexObject> melvobexObjects { get; set; }
        public List<MappingMivonoObject> mivonoObjects { get; set; }
    }
}
