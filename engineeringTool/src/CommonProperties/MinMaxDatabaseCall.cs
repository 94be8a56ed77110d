/*
 * Saves the minimum and maximum values of a tree view object through MelvobexDeviceMappingLayer,
 * passing both texts unchanged with the object's id, melvobexId, containerId and the assigned
 * status. The mapping layer's int result is returned, and any exception is logged and turned into
 * -1, so callers have to test for -1.
 */
using System;
using engineeringTool.BusinessL;
using engineeringTool.Entities;

namespace engineeringTool.CommonProperties
{
    public class MinMaxDatabaseCall
    {
        private static MinMaxDatabaseCall instance;
        MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        public static MinMaxDatabaseCall GetInstance()
        {
            if (instance == null)
            {
                instance = new MinMaxDatabaseCall();
            }
            return instance;
        }

        public int SaveAndUpdateMinMaxValue(string minValue, string maxValue, TreeViewData targetTreeView)
        {
            try
            {
                return melvobexDeviceMappingLayer.UpdateMinMaxValue(minValue, maxValue, targetTreeView.id, targetTreeView.property.melvobexId, targetTreeView.property.containerId, (int)EdeviceAssignStatus.EDEVICE_ASSIGNED);
            }
            catch (Exception exceptionError)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exceptionError.Message);
                return -1;
            }
        }
    }
}
