/*
 * Keeps one shared object that turns a tree item's readable flag into 1 or 0 and writes a new
 * read-only value through the device mapping layer. A failed write is logged and returns -1
 * instead of throwing.
 */
using System;
using engineeringTool.BusinessL;
using engineeringTool.Entities;

namespace engineeringTool.CommonProperties
{
    public class ReadonlyServiceCall
    {
        private static ReadonlyServiceCall instance;
        private MelvobexDeviceMappingLayer melvobexDeviceMappingLayer = new MelvobexDeviceMappingLayer();
        /// <summary>
        /// Creates the instance on the first call and returns that same one on every later call.
        /// </summary>
        public static ReadonlyServiceCall GetInstance()
        {
            if (instance == null)
            {
                instance = new ReadonlyServiceCall();
            }
            return instance;
        }

        public int SetIsReadOnly(TreeViewData treeViewData)
        {
            return treeViewData.objectProperty.bIsReadable ? 1 : 0;
        }

        public int SaveAndUpdateReadonlyValue(string readonlyValue, TreeViewData targetTreeView)
        {
            try
            {
                return melvobexDeviceMappingLayer.UpdateIsReadOnlyValue(readonlyValue, targetTreeView.id, targetTreeView.property.melvobexId, targetTreeView.property.containerId, 1);
            }
            catch (Exception error)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message);
                return -1;
            }
        }
    }
}
