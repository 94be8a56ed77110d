/*
 * Postal and phone details of a company, held in Company.address; every field is a string and
 * starts null.
 */
namespace engineeringTool.Models
{
    public class Address
    {
        public string address1 { get; set; }
        public string city { get; set; }
        public string county { get; set; }
        public string country { get; set; }
        public string postbox { get; set; }
        public string countryCode { get; set; }
        public string phone { get; set; }
    }
}
