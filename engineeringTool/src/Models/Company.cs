/*
 * Describes a company record as received in CompanyResponseObject: identity and role ids, an
 * Address, a list of CompanyContact entries, flags and timestamps. createdAt and updatedAt are
 * longs here, while the container types hold their timestamps as object.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
   public class Company
    {
        public string id { get; set; }
        public string cId { get; set; }
        public string roleId { get; set; }
        public string additionalFeaturesRoleId { get; set; }
        public string userId { get; set; }
        public string name { get; set; }
        public Address address { get; set; }
        public string email { get; set; }
        public List<CompanyContact> companyContacts { get; set; }
        public string logo { get; set; }
        public string weblink { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        public bool status { get; set; }
        public string creatorId { get; set; }
        /// <summary>
        /// numberOfLicenses is a string, as is usedLicensesCount on the response object, so any
        /// arithmetic on them needs parsing first.
        /// </summary>
        public string numberOfLicenses { get; set; }
        public string backgroundMobileImage { get; set; }
        public long createdAt { get; set; }
        public long updatedAt { get; set; }
        public string vendorType { get; set; }
    }

    public class CompanyContact
    {
        public string designation { get; set; }
        public string name { get; set; }
        public string country { get; set; }
        public string countryCode { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        /// <summary>
        /// The @ prefix escapes the C# keyword, so the property is simply named default.
        /// </summary>
        public bool @default { get; set; }


    }

    /// <summary>
    /// Reply to a company request: header, the company, a user id and a license count held as text.
    /// </summary>
    public class CompanyResponseObject
    {
        public ResponseHeader responseHeader { get; set; }
        public string userId { get; set; }
        public string usedLicensesCount { get; set; }
        public Company company { get; set; }
    }
}
