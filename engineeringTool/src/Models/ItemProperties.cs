/*
 * Plain display classes, one for each kind of node: BACnet object and device, Mivono object,
 * container and device, and Melvobex object, container and device, plus one row type for an
 * aggregation. Every scalar is a string, so numbers and flags reach the grid as already formatted
 * text. The list fields use ExpandableObservableCollection, so the grid shows each list as a count
 * and expands it into one entry per element.
 */
namespace engineeringTool.Models
{
    // Objects shown in the items property grid for the selected tree node. Each is filled by a
    // *PropertiesBinder and every value is display text.

    public class BacnetObjectProperties
    {
        /// <summary>
        /// These first six fields, from name down to the max value, come in the same order in the
        /// BACnet, Mivono and Melvobex object classes.
        /// </summary>
        public string objectName { get; set; }
        public string objectType { get; set; }
        public string instanceId { get; set; }
        public string objectPresent { get; set; }
        public string objectMinValue { get; set; }
        public string objectMaxValue { get; set; }
    }

    public class BacnetDeviceProperties
    {
        public string deviceName { get; set; }
        public string version { get; set; }
        public string lanNo { get; set; }
        public string nodeNo { get; set; }
        /// <summary>
        /// Shown as "(n)" and expands into one read-only "[i]" entry per port, each of which opens
        /// to cnc, port, isDefault and isUsed.
        /// </summary>
        public ExpandableObservableCollection<TrendCncPort> trendPort { get; set; }
    }

    public class MivonoObjectProperties
    {
        public string objectName { get; set; }
        public string objectType { get; set; }
        public string instanceId { get; set; }
        public string objectPresent { get; set; }
        public string objectMinValue { get; set; }
        public string objectMaxValue { get; set; }
        /// <summary>
        /// A second min and max pair, kept apart from objectMinValue and objectMaxValue above.
        /// </summary>
        public string objectMinRanage { get; set; }
        public string objectMaxRanage { get; set; }
        public string objectDecimalValue { get; set; }
        public string objectIncrementValue { get; set; }
        public string objectReadOnlyValue { get; set; }
        public string objectIcon { get; set; }
        public string unitType { get; set; }
        public string objectControllerType { get; set; }
        /// <summary>
        /// bacnetDeviceId appears on the Mivono and Melvobex object classes, but not on
        /// BacnetObjectProperties.
        /// </summary>
        public string bacnetDeviceId { get; set; }
    }

    public class MivonoContainerProperties
    {
        public string containerClientId { get; set; }
        public string containerName { get; set; }
        public string containerType { get; set; }
        /// <summary>
        /// Both totals are counts carried as text, like every other value here.
        /// </summary>
        public string totalContainer { get; set; }
        public string totalObject { get; set; }
    }

    public class MivonoDeviceProperties
    {
        public string deviceClientId { get; set; }
        public string deviceName { get; set; }
        public string deviceSDID { get; set; }
        public string ipAddress { get; set; }
        public string totalContainer { get; set; }
        public string totalObject { get; set; }
    }

    public class MelvobexObjectProperties
    {
        public string objectName { get; set; }
        public string objectType { get; set; }
        public string instanceId { get; set; }
        public string objectPresent { get; set; }
        public string objectMinValue { get; set; }
        public string objectMaxValue { get; set; }
        public string unitType { get; set; }
        /// <summary>
        /// energyType and conversionRate exist only on the Melvobex object; in their place the
        /// Mivono object has the range, decimal, increment, read-only and icon fields.
        /// </summary>
        public string energyType { get; set; }
        public string conversionRate { get; set; }
        public string objectControllerType { get; set; }
        public string bacnetDeviceId { get; set; }
        /// <summary>
        /// The Melvobex object, container and device classes all use the same collection type, so
        /// their aggregations expand in the grid the same way.
        /// </summary>
        public ExpandableObservableCollection<MelvobexItemsAggregationProperties> melvobexItemsAggregationProperties { get; set; }
    }

    public class MelvobexContainerProperties
    {
        public string containerClientId { get; set; }
        public string containerName { get; set; }
        public string containerType { get; set; }
        public string totalContainer { get; set; }
        public string totalObject { get; set; }
        public ExpandableObservableCollection<MelvobexItemsAggregationProperties> melvobexItemsAggregationProperties { get; set; }
    }

    public class MelvobexDeviceProperties
    {
        public string deviceClientId { get; set; }
        public string deviceName { get; set; }
        public string deviceSDID { get; set; }
        public string ipAddress { get; set; }
        public string totalContainer { get; set; }
        public string totalObject { get; set; }
        public ExpandableObservableCollection<MelvobexItemsAggregationProperties> melvobexItemsAggregationProperties { get; set; }
    }

    /// <summary>
    /// One aggregation of an item; only the fields of its aggregationType are filled.
    /// </summary>
    public class MelvobexItemsAggregationProperties
    {
        public string aggregationType { get; set; }
        public string aggregationOperator { get; set; }
        public string matchValueWith { get; set; }
        public string plusPercentage { get; set; }
        public string minusPercentage { get; set; }
        public string delayTime { get; set; }
        public string analogChangeValue { get; set; }
        public string sequenceNumber { get; set; }
    }
}
