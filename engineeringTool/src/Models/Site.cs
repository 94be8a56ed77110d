/*
 * Site reference that carries only an id.
 */
namespace engineeringTool.Models
{
   public class Site
    {
        public string id { get; set; }
    }
}
