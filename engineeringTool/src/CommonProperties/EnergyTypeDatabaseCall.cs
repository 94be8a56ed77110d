/*
 * Applies an energy unit and conversion setting to selected tree view objects, and writes energy
 * type changes through MelvobexDeviceMappingLayer. AssignEnergyUnitAtAll walks the keys of the
 * selection dictionary. It gives each assigned analog object the passed EnergyUnitRateConversion
 * and a fresh timestamp, then appends it to the passed list, which it returns.
 * MelvobexDeviceItemEnergyTypeDelete runs the mapping layer's update on a thread pool task.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;

namespace engineeringTool.CommonProperties
{
    public class EnergyTypeDatabaseCall
    {
        private static EnergyTypeDatabaseCall instance;
        MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        public static EnergyTypeDatabaseCall GetInstance()
        {
            if (instance == null)
            {
                instance = new EnergyTypeDatabaseCall();
            }
            return instance;
        }
        public List<TreeViewData> AssignEnergyUnitAtAll(EnergyUnitRateConversion energyUnitRateConversion, List<TreeViewData> treeViewData, Dictionary<TreeViewData, string> selectObjectKeyValues)
        {
            if (selectObjectKeyValues.Count > 0)
            {
                // Only the keys are used; the dictionary values play no part.
                foreach (TreeViewData treeViewRow in selectObjectKeyValues.Keys)
                {
                    //Check Status and Property Type
                    if (treeViewRow.status == (int)EdeviceAssignStatus.EDEVICE_ASSIGNED && treeViewRow.property.type == ((int)ObjectTypes.ANALOG))
                    {
                        treeViewRow.energyUnitRateConversion = energyUnitRateConversion;
                        treeViewRow.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                        // The passed list is changed in place; an object already in it is appended
                        // again, and unassigned or non-analog objects are left out and unchanged.
                        treeViewData.Add(treeViewRow);
                    }
                }
            }
            return treeViewData;
        }
        /// <summary>
        /// Calls UpdateEnergyUnitTypeAndConversionRate with all given values, including isActive,
        /// inside Task.Run; the task's result is that call's int.
        /// </summary>
        public Task<int> MelvobexDeviceItemEnergyTypeDelete(string objectClientId, string containerClientId, string melvobexDeviceId, string energyType, string conversionRate, int isActive)
        {
            return Task.Run(() => {
                return melvobexDeviceMappingLayer.UpdateEnergyUnitTypeAndConversionRate(objectClientId, containerClientId, melvobexDeviceId, energyType, conversionRate, isActive);
            });
        }

    }
}
