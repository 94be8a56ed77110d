/*
 * Identifies an item to delete by the client ids of the item, its container and its device, plus a
 * DeleteMappingItem type.
 */
namespace engineeringTool.Models
{
    public class DeleteItem
    {
        public string itemClientId { get; set; }
        public string itemContainerClientId { get; set; }
        public string itemDeviceClientId { get; set; }
        public DeleteMappingItem itemType { get; set; }
    }
}
