/*
 * Orders site, device and container lists alphabetically by their name field through one shared
 * instance. Each public SortProcess method has a List overload and an IEnumerable overload. The
 * IEnumerable overload first copies the sequence with ToList, and both pass the list to a private
 * SortAscending method that runs a LINQ orderby and returns a new list. Failures are logged and
 * the unsorted input is handed back in place of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using engineeringTool.Entities;
using engineeringTool.Models;
using static engineeringTool.Models.ContainerModel;
using Container = engineeringTool.Models.ContainerModel.Container;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Singleton class to Sorting Entities
    /// </summary>
    public class SortingEntity
    {
        /// <summary>
        /// Holds the instance handed out by GetInstance. It is created on the first call and reused
        /// afterwards, and the class keeps no other state.
        /// </summary>
        private static SortingEntity _instance;

        /// <summary>
        /// Return Singelton instance of the SortingEntity class
        /// </summary>
        /// <returns></returns>
        public static SortingEntity GetInstance()
        {
            if (_instance == null)
            {
                _instance = new SortingEntity();
            }
            return _instance;
        }

        /// <summary>
        /// Site List Sorting With Order
        /// </summary>
        /// <param name="siteLists"></param>
        /// <returns></returns>
        public List<SiteList> SiteSortProcess(List<SiteList> siteLists)
        {
            try
            {
                // The result is a new list and the caller's list keeps its original order, so
                // callers must use the return value, not the argument.
                return SiteSortAscending(siteLists);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                return siteLists;
            }
        }

        public List<SiteList> SiteSortProcess(IEnumerable<SiteList> siteLists)
        {
            try
            {
                // The sequence is copied into a list here, so a lazy query runs at this point and
                // the sorted result no longer depends on the source.
                return SiteSortAscending(siteLists.ToList());
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                return siteLists.ToList();
            }
        }

        /// <summary>
        /// Sort site List order wise
        /// </summary>
        /// <param name="siteLists"></param>
        /// <returns></returns>
        private List<SiteList> SiteSortAscending(List<SiteList> siteLists)
        {
            try
            {
                // orderby uses the default string comparer, which is culture-aware, and the LINQ
                // sort is stable. So "Pump", "boiler" and "Chiller" come out as boiler, Chiller,
                // Pump; equal names keep their input order; and a null name sorts first. A null
                // element makes the key selector throw, which is caught below.
                siteLists = (from s in siteLists orderby s.name select s).ToList();
                return siteLists;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                // ToList threw before the reassignment, so siteLists still refers to the caller's
                // list here, and that list is returned unchanged.
                return siteLists;
            }
        }

        /// <summary>
        /// Device List Sorting With Order
        /// </summary>
        /// <param name="melvobexDevices"></param>
        /// <returns></returns>
        public List<MelvobexDevices> DeviceSortProcess(List<MelvobexDevices> melvobexDevices)
        {
            try
            {
                return DeviceSortAscending(melvobexDevices);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                return melvobexDevices;

            }
        }

        public List<MelvobexDevices> DeviceSortProcess(IEnumerable<MelvobexDevices> melvobexDevices)
        {
            try
            {
                return DeviceSortAscending(melvobexDevices.ToList());
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                return melvobexDevices.ToList();

            }
        }
        /// <summary>
        /// Sort Device List order wise
        /// </summary>
        /// <param name="melvobexDevices"></param>
        /// <returns></returns>
        private List<MelvobexDevices> DeviceSortAscending(List<MelvobexDevices> melvobexDevices)
        {
            try
            {
                // Devices are ordered by deviceName with the same culture-aware, stable comparison
                // used for sites.
                melvobexDevices = (from s in melvobexDevices orderby s.deviceName select s).ToList();
                return melvobexDevices;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                return melvobexDevices;
            }
        }

        /// <summary>
        /// Container List Sorting With Order
        /// </summary>
        /// <param name="containers"></param>
        /// <returns></returns>
        public List<Container> ContainerSortProcess(List<Container> containers)
        {
            try
            {
                return ContainerSortAscending(containers);
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                return containers;

            }
        }

        public List<Container> ContainerSortProcess(IEnumerable<Container> containers)
        {
            try
            {
                return ContainerSortAscending(containers.ToList());
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                return containers.ToList();

            }
        }
        /// <summary>
        /// Sort Container List order wise
        /// </summary>
        /// <param name="containers"></param>
        /// <returns></returns>
        private List<Container> ContainerSortAscending(List<Container> containers)
        {
            try
            {
                // Containers are ordered by name in the same way; on failure the original list is
                // returned as is.
                containers = (from s in containers orderby s.name select s).ToList();
                return containers;
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceInformationString + Utilities.GetCurrentMethodName() + ex.Message);
                return containers;

            }
        }
    }
}
