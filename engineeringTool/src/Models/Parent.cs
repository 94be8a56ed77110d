/*
 * Id and name of a parent, as referenced by the top-level TemplateContainer.
 */
namespace engineeringTool.Models
{
   public class Parent
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
