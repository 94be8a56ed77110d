/*
 * Reads and saves the decimal-place setting of a tree view object. SetObjectDecimalValue returns
 * bDecimalplace from the object's property, or an empty string when it is null.
 * SaveAndUpdateDecimalValue passes the new text with the object's id, melvobexId, containerId and
 * the assigned status to MelvobexDeviceMappingLayer. It returns that call's result, or -1 after
 * logging a failure.
 */
using System;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;

namespace engineeringTool.CommonProperties
{
    public class DecimalServiceCall
    {
        private static DecimalServiceCall instance;
        MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        public static DecimalServiceCall GetInstance()
        {
            if (instance == null)
            {
                instance = new DecimalServiceCall();
            }
            return instance;
        }
       
        public string SetObjectDecimalValue(TreeViewData treeViewData)
        {
            return treeViewData.objectProperty.bDecimalplace != null ? treeViewData.objectProperty.bDecimalplace : string.Empty;
        }

        public int SaveAndUpdateDecimalValue(string decimalValue, TreeViewData targetTreeView)
        {
            try
            {
               // The value is passed as given, without the space trimming the increment save
               // applies.
               return melvobexDeviceMappingLayer.UpdateDecimalPlaceValue(decimalValue, targetTreeView.id, targetTreeView.property.melvobexId, targetTreeView.property.containerId, (int)EdeviceAssignStatus.EDEVICE_ASSIGNED);
            }
            catch (Exception exceptionError)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exceptionError.Message);
                return -1;
            }
        }
    }
}
