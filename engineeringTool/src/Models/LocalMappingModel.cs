/*
 * A mapping saved locally: an int id, the mapping text, site, energy-rate flag, description, user
 * and a datetime held as a string.
 */
namespace engineeringTool.Models
{
    public class LocalMappingModel
    {
        public int id { get; set; }
        public string mapping { get; set; }
        public string siteId { get; set; }
        public bool includeEnergyUnitRates { get; set; }
        public string siteName { get; set; }
        public string containerTemplateObjects { get; set; }
        public string description { get; set; }
        public string name { get; set; }
        public string userId { get; set; }
        public string datetime { get; set; }
        public bool isVisible { get; set; }
        /// <summary>
        /// Returns siteName, or an empty string when it is null, so display code that calls
        /// ToString never receives null.
        /// </summary>
        public override string ToString()
        {
            return siteName ?? string.Empty;
        }
    }
}
