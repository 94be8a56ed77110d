/*
 * Writes an object's unit category and unit to the device mapping layer, either at once with
 * logging or on a background task. Both methods call UpdateUnitTypeOnObject with the object id,
 * the container id and the device id, in that order.
 */
using System;
using System.Threading.Tasks;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;

namespace engineeringTool.CommonProperties
{
    public class UnitTypeDatabaseCall
    {
        private static UnitTypeDatabaseCall instance;
        MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        /// <summary>
        /// Creates the shared instance on first use; UnitTypeServiceCall gets it through this
        /// method.
        /// </summary>
        public static UnitTypeDatabaseCall GetInstance()
        {
            if (instance == null)
            {
                instance = new UnitTypeDatabaseCall();
            }
            return instance;
        }
        /// <summary>
        /// Writes the object's unit category and unit to the mapping store, passing 1 where
        /// MelvobexDeviceItemUnitTypeDelete passes isActive. Returns -1 after logging any
        /// exception.
        /// </summary>
        public int UpdateUnitTypeInDatabase(TreeViewData item,ObjectUnit objectUnit)
        {
            try
            {
                return melvobexDeviceMappingLayer.UpdateUnitTypeOnObject(item.id,item.property.containerId,item.property.melvobexId, objectUnit.unitCategoryId, objectUnit.unitId, 1);
            }
            catch (Exception error)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message);
                return -1;
            }
        }
        /// <summary>
        /// Runs the same update on the thread pool with an isActive chosen by the caller. There is
        /// no catch here, so an exception from the layer faults the returned task instead of being
        /// logged or turned into -1.
        /// </summary>
        public Task<int> MelvobexDeviceItemUnitTypeDelete(string objectClientId, string containerClientId, string melvobexDeviceId, string unitCategoryId,string unitId, int isActive)
        {
            return Task.Run(() =>
            {
                return melvobexDeviceMappingLayer.UpdateUnitTypeOnObject(objectClientId,containerClientId,melvobexDeviceId, unitCategoryId,unitId, isActive);
            });
        }
    }
}
