/*
 * Response listing sites for a user, with a header, the userId, the sites and a separate
 * totalCount. Each site nests its portfolio, address, approved license and BACnet packages, and
 * contacts, plus flags for mapping, access control, energy unit rates and trend support. Nested
 * objects and lists stay null when not set.
 */
using System.Collections.Generic;

namespace engineeringTool.Models
{
    public class SiteResponseRootObject
    {
        public ResponseHeader responseHeader { get; set; }
        public string userId { get; set; }
        public List<Sites> sites { get; set; }
        /// <summary>
        /// totalCount is a plain field and is not computed from sites, so it can differ from the
        /// number of sites in the list.
        /// </summary>
        public int totalCount { get; set; }
    }


    public class Sites
    {
        public string id { get; set; }
        public string sId { get; set; }
        public string userId { get; set; }
        public Portfolio portfolio { get; set; }
        public string name { get; set; }
        public SiteAddress address { get; set; }
        public string clientName { get; set; }
        public ApprovedLicensePackage approvedLicensePackage { get; set; }
        public ApprovedBacnetPackage approvedBacnetPackage { get; set; }
        public bool approvedAccessControl { get; set; }
        public List<SiteContact> siteContacts { get; set; }
        public bool status { get; set; }
        public bool haveEtMapping { get; set; }
        /// <summary>
        /// Declared dynamic, so the value keeps whatever runtime type it is given. Member access on
        /// it is resolved only at run time, and errors show up then rather than at compile time.
        /// </summary>
        public dynamic updatedAt { get; set; }
        public string bsmSiteType { get; set; }
        public bool includeEnergyUnitRates { get; set; }
        public bool isSiteTrendEnabled { get; set; }
    }



    public class SiteAddress
    {
        public string address1 { get; set; }
        public string city { get; set; }
        public string country { get; set; }
        public string postbox { get; set; }
        public string countryCode { get; set; }
        public string phone { get; set; }
        /// <summary>
        /// Latitude and longitude are doubles that read 0 when not set, so an unset position cannot
        /// be told apart from 0, 0.
        /// </summary>
        public double latitude { get; set; }
        public double longitude { get; set; }
        public string address2 { get; set; }
    }
    /// <summary>
    /// Has the same four fields as ApprovedLicensePackage but stays a separate type. count is an
    /// int that reads 0 when not set.
    /// </summary>
    public class ApprovedBacnetPackage
    {
        public string packageId { get; set; }
        public string packageName { get; set; }
        public int count { get; set; }
        public bool status { get; set; }
    }

    public class ApprovedLicensePackage
    {
        public string packageId { get; set; }
        public string packageName { get; set; }
        public int count { get; set; }
        public bool status { get; set; }
    }

    public class Portfolio
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class SiteContact
    {
        public string designation { get; set; }
        public string name { get; set; }
        public string country { get; set; }
        public string countryCode { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
        /// <summary>
        /// The @ prefix lets the C# keyword default serve as a property name, so the member is
        /// called default. It marks a contact and reads false when not set.
        /// </summary>
        public bool @default { get; set; }
        public List<string> emailTypes { get; set; }
    }
}
