/*
 * Response for object icons: a ResponseHeader plus a list of icons, each with id, name, path and a
 * selection flag.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
    /// <summary>
    /// Inherits isSelected and path from ObjectIconSelection, so each icon also carries a selection
    /// state that starts false.
    /// </summary>
    public class ObjectIcon: ObjectIconSelection
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class ObjectIconResponseRoot
    {
        public ResponseHeader responseHeader { get; set; }
        public List<ObjectIcon> icons { get; set; }
    }
    public class ObjectIconSelection
    {
        public bool isSelected { get; set; }
        public string path { get; set; }
    }
}
