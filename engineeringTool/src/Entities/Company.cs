/*
 * Describes a company response as nested data holders. CompanyRootObject wraps a
 * CompanyResponseHeader, whose optional CompanyError carries a status code and message, together
 * with a user id, a used-licence count and the Company itself. Company in turn nests a
 * CompanyAddress and a CompanyContactPerson. None of these types has logic or a constructor, so
 * every string and nested object starts null until a deserializer or caller fills it.
 */
namespace engineeringTool.Entities
{
    public class CompanyError
    {
        public string statusCode { get; set; }
        public string message { get; set; }
    }
    public class CompanyResponseHeader
    {
        public string requestId { get; set; }
        public string responseId { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public CompanyError error { get; set; }
    }
    public class CompanyAddress
    {
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string city { get; set; }
        public string county { get; set; }
        public string country { get; set; }
        public string postbox { get; set; }
        public string countryCode { get; set; }
        public string phone { get; set; }
        public string mobileCountryCode { get; set; }
        public string mobile { get; set; }
    }
    public class CompanyContactPerson
    {
        public string name { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
    }
    public class Company
    {
        public string id { get; set; }
        public string cId { get; set; }
        public string userId { get; set; }
        public string name { get; set; }
        public CompanyAddress address { get; set; }
        public string email { get; set; }
        public CompanyContactPerson contactPerson { get; set; }
        public string logo { get; set; }
        public string weblink { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        /// <summary>
        /// status is a bool on the company, while the header's status is a string.
        /// </summary>
        public bool status { get; set; }
        public string resellerId { get; set; }
        /// <summary>
        /// numberOfLicenses is a string, not a number, so any arithmetic on it needs parsing first;
        /// the same holds for usedLicensesCount on the root object.
        /// </summary>
        public string numberOfLicenses { get; set; }
        public long createdAt { get; set; }
        public long updatedAt { get; set; }
    }

    public class CompanyRootObject
    {
        public CompanyResponseHeader responseHeader { get; set; }
        public string userId { get; set; }
        public string usedLicensesCount { get; set; }
        public Company company { get; set; }
    }
}
