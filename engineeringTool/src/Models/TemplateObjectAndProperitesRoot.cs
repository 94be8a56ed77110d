/*
 * Response listing top-level TemplateContainer entries under a response header.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
    public class TemplateObjectAndProperitesRoot
    {
        public ResponseHeader responseHeader { get; set; }
        public List<TemplateContainer> containers { get; set; }
    }
}
