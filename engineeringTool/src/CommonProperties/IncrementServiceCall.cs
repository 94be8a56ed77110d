/*
 * Reads and saves the increment setting of a tree view object. SetObjectIncrement returns
 * bIncrement, or an empty string when it is null. SaveAndUpdateIncrement trims spaces from the new
 * value and sends it with the object's id, melvobexId, containerId and the assigned status to
 * MelvobexDeviceMappingLayer. It returns that call's result, or -1 after logging a failure.
 */
using System;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;

namespace engineeringTool.CommonProperties
{
    public class IncrementServiceCall
    {
        private static IncrementServiceCall instance;
        MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        public static IncrementServiceCall GetInstance()
        {
            if (instance == null)
            {
                instance = new IncrementServiceCall();
            }
            return instance;
        }
        public string SetObjectIncrement(TreeViewData treeViewData)
        {
            return treeViewData.objectProperty.bIncrement != null ? treeViewData.objectProperty.bIncrement : string.Empty;
        }
        public int SaveAndUpdateIncrement(TreeViewData targetTreeview, string incrementValue)
        {
            try
            {
                // A null incrementValue throws at Trim, and the catch then logs it and returns -1.
                return melvobexDeviceMappingLayer.UpdateIncrementValue(incrementValue.Trim(new char[] { ' ' }), targetTreeview.id, targetTreeview.property.melvobexId, targetTreeview.property.containerId, (int)EdeviceAssignStatus.EDEVICE_ASSIGNED);
            }
            catch (Exception exceptionError)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exceptionError.Message);
                return -1;
            }
        }
    }
}
