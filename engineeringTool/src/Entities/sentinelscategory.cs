/*
 * Holds one category row: an int row number and id, string category and parent ids and names, a
 * description, a comment, a type and an active value kept as a string.
 */
namespace engineeringTool.Entities
{
    public class sentinelscategory
    {
        public int row{ get; set; }
        public int id { get; set; }
        public string categoryId  { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public string type  { get; set; }
        public string parentCategoryId  { get; set; }
        public string parentCategoryName  { get; set; }
        public string active { get; set; }
    }
}
