/*
 * Supplies the energy unit list and applies a chosen unit to selected objects away from the
 * calling thread. BindEnergyUnit returns Utilities.EnergyUnitTypes(), or null after logging a
 * failure. ApplyEnergyUnitOnObject hands its arguments to the shared EnergyTypeDatabaseCall
 * instance inside Task.Run, so the tree view objects and the passed list are changed on a thread
 * pool thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;

namespace engineeringTool.CommonProperties
{
    public class EnergyTypeServiceCall
    {
        private static EnergyTypeServiceCall instance;
        public static EnergyTypeServiceCall GetInstance()
        {
            if (instance == null)
            {
                instance = new EnergyTypeServiceCall();
            }
            return instance;
        }
        public List<EnergyUnitRateConversion> BindEnergyUnit()
        {
            try
            {
                List<EnergyUnitRateConversion> energyUnitMasters = Utilities.EnergyUnitTypes();
                return energyUnitMasters;
            }
            catch (Exception exceptionError)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exceptionError.Message);
                return null;
            }
        }

        //To call the Assinging Method of energy type
        private EnergyTypeDatabaseCall objEnergyTypeDatabaseCall = EnergyTypeDatabaseCall.GetInstance();
        /// <summary>
        /// Nothing is caught here; an exception surfaces when the returned task is awaited, and the
        /// list the task returns is the same one passed in.
        /// </summary>
        public Task<List<TreeViewData>> ApplyEnergyUnitOnObject(EnergyUnitRateConversion energyUnitRateConversion, List<TreeViewData> treeViewDatas, Dictionary<TreeViewData, string> selectObjectKeyValues)
        {
            return Task.Run(() => {
                return objEnergyTypeDatabaseCall.AssignEnergyUnitAtAll(energyUnitRateConversion, treeViewDatas, selectObjectKeyValues);
            });
        }

    }
}
