/*
 * A deleted container, reported by id alone in ModifiedContainerResponseObject.
 */
namespace engineeringTool.Models
{
   public class DeletedContainer
    {
        public string id { get; set; }
    }
}
