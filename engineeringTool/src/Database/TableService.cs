/*
 * Supplies the SQL CREATE TABLE statements for the local database as strings, one method per
 * table, through a lazily created shared instance. The methods only build and return text; running
 * them, and in what order, is left to the caller. Every statement is a plain CREATE TABLE without
 * an existence check, so running one against a database that already has that table fails. Only
 * tbl_bsmMapping declares a primary key, so the schema itself does not reject duplicate rows in
 * the other tables.
 */
namespace engineeringTool.Database
{
    public class TableService
    {

        private static TableService instance;

        /// <summary>
        /// Creates the shared instance on the first call and returns that same object afterward;
        /// the class keeps no other state, so the instance only gives access to the 19 script
        /// methods.
        /// </summary>
        public static TableService GetInstance()
        {
            if (instance == null)
            {
                instance = new TableService();
            }
            return instance;
        }


        /// <summary>
        /// Builds tbl_bsmDevices, one row per device with its network location (ipAddress, port,
        /// macAddress) and the ids of its company and site; the created and updated times use the
        /// type name long, and every column allows NULL.
        /// </summary>
        public string TableBSMDeviceScript()
        {
            string sql = @"CREATE TABLE tbl_bsmDevices(
            bsmServerId nvarchar(50) NULL,
            bsmClientId nvarchar(50) NULL,
            BAID nvarchar(50) NULL,
            name nvarchar(100) NULL,
            description text NULL,
            ipAddress nvarchar(50) NULL,
            port int NULL,
            macAddress nvarchar(50) NULL,
            status int NULL,
            bsmDeviceType nvarchar(50) NULL,
            companyId nvarchar(50) NULL,
            siteId nvarchar(50) NULL,
            createdDatetime long  NULL,
            createdBy nvarchar(50) NULL,
            updatedDatetime long NULL,
            updatedBy nvarchar(50) NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_sites, the widest table here with 30 columns: the site's address, its
        /// coordinates as NUMERIC, an id, name, count and status for each of the license and BACnet
        /// packages, and several INT columns.
        /// </summary>
        public string TableSitesScript()
        {
            string sql = @"CREATE TABLE tbl_sites(
            siteId nvarchar(50) NULL,
            sId nvarchar(50) NULL,
            portfolioId nvarchar(50) NULL,
            portfolioName nvarchar(150) NULL,
            name nvarchar(50) NULL,
            address1 nvarchar(50) NULL,
            address2 nvarchar(50) NULL,
            city nvarchar(50) NULL,
            country nvarchar(50) NULL,
            postbox nvarchar(50) NULL,
            countryCode nvarchar(50) NULL,
            phone nvarchar(50) NULL,
            latitude NUMERIC NULL,
            longitude NUMERIC NULL,
            clientName nvarchar(50) NULL,
            approvedLicensePackageId nvarchar(50)  NULL,
            approvedLicensePackageName nvarchar(150) NULL,
            approvedLicensePackageCount INT NULL,
            approvedLicensePackageStatus INT NULL,
            approvedBacnetPackageId nvarchar(50) NULL,
            approvedBacnetPackageName nvarchar(150) NULL,
            approvedBacnetPackageCount INT NULL,
            approvedBacnetPackageStatus INT NULL,
            approvedAccessControl INT NULL,
            status INT NULL,
            haveEtMapping INT NULL,
            bsmSiteType INT NULL,
            includeEnergyUnitRates INT NULL,
            isSiteTrendEnabled INT NULL,
            companyId nvarchar(50) NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_siteContacts, tied to a site only through siteId; defaultContact is an int,
        /// and emailTypes holds up to 250 characters in one column.
        /// </summary>
        public string TableSiteContactScript()
        {
            string sql = @"CREATE TABLE tbl_siteContacts(
            siteId  nvarchar(50) NULL,
            designation nvarchar(50) NULL,
            name nvarchar(150) NULL,
            country nvarchar(50) NULL,
            countryCode nvarchar(50) NULL,
            phone nvarchar(50) NULL,
            email nvarchar(150) NULL,
            defaultContact int NULL,
            emailTypes nvarchar(250) NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_users, whose columns parallel TableColumnService.ColumnUsers except
        /// lastLoginDateTime, which that enum has no member for; token and userImage are declared
        /// text.
        /// </summary>
        public string TableUsersScript()
        {
            string sql = @"CREATE TABLE tbl_users(
            userId nvarchar(50) NULL,
            firstName nvarchar(50) NULL,
            lastName nvarchar(50) NULL,
            token text NULL,
            email nvarchar(150) NULL,
            status int NULL,
            lastLoginDateTime long NULL,
            userImage text NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_sitesUserMapping (sites, plural, unlike the method name), a link table of
        /// user and site ids with a status; nothing in the schema stops the same pair from
        /// appearing twice.
        /// </summary>
        public string TableSiteUserMappingScript()
        {
            string sql = @"CREATE TABLE tbl_sitesUserMapping(
            userId nvarchar(50) NULL,
            siteId nvarchar(50) NULL,
            status int NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_aggregations, where aggregationId is the only NOT NULL column; matchValue and
        /// the plus and minus percentages are NUMERIC, delayTime is an int, and operator is stored
        /// as text of up to 50 characters.
        /// </summary>
        public string TableAggregationsScript()
        {
            string sql = @"CREATE TABLE tbl_aggregations(
            aggregationId nvarchar(50) NOT NULL,
            sequenceNumber int NULL,
            typeId int NULL,
            matchValue NUMERIC NULL,
            plusPercentage NUMERIC  NULL,
            minusPercentage NUMERIC NULL,
            delayTime int NULL,
            operator nvarchar(50) NULL,
            status int NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_containerSiteAggregationMapping, which ties a container client id to an
        /// aggregation id within a site and holds isDefaultAggregation as an int.
        /// </summary>
        public string TableContainerSiteAggregationMappingScript()
        {
            string sql = @"CREATE TABLE tbl_containerSiteAggregationMapping(
            containerClientId nvarchar(50) NULL,
            aggregationId nvarchar(50) NULL,
            isDefaultAggregation int NULL,
            siteId nvarchar(50) NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_templateObjectAggregationMapping, a two-column link from a template object's
        /// client id to an aggregation id.
        /// </summary>
        public string TableTemplateObjectAggregationMappingScript()
        {
            string sql = @"CREATE TABLE tbl_templateObjectAggregationMapping(
            objectClientId nvarchar(50) NULL,
            aggregationId nvarchar(50) NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_objectIcons with the two columns named by
        /// TableColumnService.ColumnObjectIcon, in the same order.
        /// </summary>
        public string TableObjectIconsScript()
        {
            string sql = @"CREATE TABLE tbl_objectIcons(
            iconId  nvarchar(50) NULL,
            name  nvarchar(150) NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_bsmMapping, the only table here with a key: id is declared INTEGER PRIMARY
        /// KEY, while mappingData, description and name are text.
        /// </summary>
        public string TableBSMMappingScript()
        {
            string sql = @"CREATE TABLE tbl_bsmMapping(
            id INTEGER PRIMARY KEY,
            siteId nvarchar(50) NULL,
            mappingData text NULL,
            description text  NULL,
            name text NULL,
            createdDatetime long  NULL,
            createdBy nvarchar(50) NULL,
            updatedDatetime long  NULL,
            updatedBy nvarchar(50) NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_templateObjects, which holds separate client ids for bsmObjectClientId and
        /// melvobexObjectClientId, both the original and the modified object name, and a NUMERIC
        /// conversionValue next to unitId.
        /// </summary>
        public string TableTemplateObjectsScript()
        {
            string sql = @"CREATE TABLE tbl_templateObjects(
            objectServerId nvarchar(50) NULL,
            bsmObjectClientId nvarchar(50) NULL,
            melvobexObjectClientId nvarchar(50) NULL,
            instanceNumber nvarchar(50) NULL,
            parentTemplateId nvarchar(50) NULL,
            objectName nvarchar(150) NULL,
            modifiedObjectName nvarchar(150) NULL,
            objectType nvarchar(50) NULL,
            objectControllerType nvarchar(50) NULL,
            unitId nvarchar(50) NULL,
            conversionValue NUMERIC NULL,
            energyType  nvarchar(50) NULL,
            status int NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_units, where each unit row carries the id and name of its category alongside
        /// its own.
        /// </summary>
        public string TableUnitsScript()
        {
            string sql = @"CREATE TABLE tbl_units(
            unitId nvarchar(50) NULL,
            name nvarchar(50) NULL,
            categoryId nvarchar(50) NULL,
            categoryName nvarchar(50) NULL,
            status int NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_containers; the parent container and the parent template are each stored by
        /// id, the template also by client id, and the parent container also by a name of up to 250
        /// characters.
        /// </summary>
        public string TableContainersScript()
        {
            string sql = @"CREATE TABLE tbl_containers(
            containerId nvarchar(50) NULL,
            containerClientId nvarchar(50) NULL,
            containerName nvarchar(150) NULL,
            parentContainerId nvarchar(50) NULL,
            parentContainerName nvarchar(250) NULL,
            parentTemplateClientId nvarchar(50) NULL,
            parentTemplateId nvarchar(50) NULL,
            descriptions text NULL,
            containerType nvarchar(50) NULL,
            systemType  nvarchar(50) NULL,
            status int NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_company, 23 columns holding the company's contact details, role ids, the
        /// license counts numberOfLicenses and usedLicensesCount, and text columns for the logo and
        /// the background image.
        /// </summary>
        public string TableCompanyScript()
        {
            string sql = @"CREATE TABLE tbl_company(
            companyId  nvarchar(50) NULL,
            usedLicensesCount int NULL,
            cid nvarchar(50) NULL,
            roleId nvarchar(50) NULL,
            additionalFeaturesRoleId nvarchar(50) NULL,
            companyUserId nvarchar(50)  NULL,
            name nvarchar(150) NULL,
            address1 nvarchar(50) NULL,
            address2 nvarchar(50) NULL,
            city nvarchar(50) NULL,
            country nvarchar(50) NULL,
            postbox nvarchar(50) NULL,
            countryCode nvarchar(50) NULL,
            phoneNo nvarchar(50)  NULL,
            mobileNo nvarchar(50) NULL,
            email nvarchar(150) NULL,
            logo text NULL,
            weblink nvarchar(150) NULL,
            description text NULL,
            status int NULL,
            numberOfLicenses int NULL,
            backgroundMobileImage text NULL,
            venderType nvarchar(50) NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_companyContacts with the contact columns of tbl_siteContacts, keyed by
        /// companyId instead of siteId, except that country allows 150 characters here and there is
        /// no emailTypes column.
        /// </summary>
        public string TableCompanyContactsScript()
        {
            string sql = @"CREATE TABLE tbl_companyContacts(
            companyId nvarchar(50) NULL,
            designation nvarchar(50) NULL,
            name nvarchar(150) NULL,
            country nvarchar(150) NULL,
            countryCode nvarchar(50) NULL,
            phone nvarchar(50) NULL,
            email nvarchar(150) NULL,
            defaultContact int NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_configurationURL, whose two columns match
        /// TableColumnService.ColumnConfigurationURL and are both NOT NULL, so every insert must
        /// supply url and type.
        /// </summary>
        public string TableConfigurationURLScript()
        {
            string sql = @"CREATE TABLE tbl_configurationURL(
            url text NOT NULL,
            type nvarchar(50) NOT NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_apiCall, which records an API type with the user and site ids and a creation
        /// time stored as long.
        /// </summary>
        public string TableAPICallScript()
        {
            string sql = @"CREATE TABLE tbl_apiCall(
            apiType text  NULL,
            userId nvarchar(50) NULL,
            siteId nvarchar(50) NULL,
            createdDatetime long NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_cronAPI, which keeps the URL and payload of an API call as text, along with
        /// its job id, user, status, and created and updated times.
        /// </summary>
        public string TableCronAPIScript()
        {
            string sql = @"CREATE TABLE tbl_cronAPI(
            cronJobId text  NULL,
            apiType text  NULL,
            apiUrl text NULL,
            payload text NULL,
            userId nvarchar(50) NULL,
            status int  NULL,
            updatedDatetime long NULL,
            createdDatetime long NULL)";
            return sql;
        }
        /// <summary>
        /// Builds tbl_lastLogin, a user id with a status and a free-text loginDetail; userId is
        /// neither required nor unique, so one user can have several rows.
        /// </summary>
        public string TableLastLoginScript()
        {
            string sql = @"CREATE TABLE tbl_lastLogin(
            userId nvarchar(50)  NULL,
            status int  NULL,
            loginDetail text  NULL)";
            return sql;
        }
    }
}
