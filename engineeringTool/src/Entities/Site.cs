/*
 * Describes the site list response. SiteRootObject wraps a SiteResponseHeader, a company id, an
 * integer totalCount and a list of SiteList entries. Each SiteList nests a Company from the
 * company types, a SitePortfolio, a SiteAddress, a SiteArea and a list of SiteContact, along with
 * group ids and flags. SiteCompany is declared here, but SiteList uses Company instead. No type
 * has logic or a constructor, so nested objects and lists are null until filled.
 */
using System.Collections.Generic;

namespace engineeringTool.Entities
{
    public class SiteError
    {
        public string statusCode { get; set; }
        public string message { get; set; }
    }
    public class SiteResponseHeader
    {
        public string requestId { get; set; }
        public string responseId { get; set; }
        public string status { get; set; }
        public string message { get; set; }
        public SiteError error { get; set; }
    }
    public class SiteCompany
    {
        public string id { get; set; }
        public string name { get; set; }
    }
    public class SitePortfolio
    {
        public string id { get; set; }
        public string name { get; set; }
    }
    public class SiteAddress
    {
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string postbox { get; set; }
        public string phoneCountryCode { get; set; }
        public string phone { get; set; }
        public string mobileCountryCode { get; set; }
        public string mobile { get; set; }
    }
    public class SiteArea
    {
        public string buildingClassification { get; set; }
        /// <summary>
        /// noOfLevels and area are strings, so numeric use needs parsing first.
        /// </summary>
        public string noOfLevels { get; set; }
        public string area { get; set; }
        public string areaUnit { get; set; }
    }
    public class SiteContact
    {
        public string designation { get; set; }
        public string contactPersonName { get; set; }
        public string phoneCountryCode { get; set; }
        public string contactPersonPhone { get; set; }
        public string mobileNumber { get; set; }
        public string contactPersonEmail { get; set; }
        /// <summary>
        /// defaultType is a plain bool on each contact; nothing here limits how many contacts have
        /// it set.
        /// </summary>
        public bool defaultType { get; set; }
    }
    public class SiteList
    {
        public string id { get; set; }
        public string sId { get; set; }
        public string userId { get; set; }
        public Company company { get; set; }
        public SitePortfolio portfolio { get; set; }
        public string name { get; set; }
        public SiteAddress address { get; set; }
        public string clientName { get; set; }
        public string image { get; set; }
        public SiteArea area { get; set; }
        public List<string> siteGroupIds { get; set; }
        public List<SiteContact> siteContacts { get; set; }
        public bool status { get; set; }
        public string description { get; set; }
        public string comment { get; set; }
        /// <summary>
        /// createdAt and updatedAt are typed object and hold whatever value the filling code
        /// assigns.
        /// </summary>
        public object createdAt { get; set; }
        public object updatedAt { get; set; }
        public bool includeEnergyUnitRates { get; set; }
    }
    public class SiteRootObject
    {
        public SiteResponseHeader responseHeader { get; set; }
        public string companyId { get; set; }
        public List<SiteList> sites { get; set; }
        /// <summary>
        /// totalCount is an int here, whereas the container root carries its count as a string.
        /// </summary>
        public int totalCount { get; set; }
    }
}
