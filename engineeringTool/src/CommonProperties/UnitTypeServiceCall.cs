/*
 * Builds the category and unit choice lists from the BACnet unit types that UserDetail supplies,
 * and stamps a chosen category and unit onto selected tree items. Each list builder clears and
 * refills a list held in a field and returns that same list object, so a later call changes a list
 * that an earlier caller still holds. ApplyUnitOnObject runs AssignUnitAtAll on a background task.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace engineeringTool.CommonProperties
{
    public class UnitTypeServiceCall
    {
        private static UnitTypeServiceCall instance;
        private List<UnitType> categoryTypes = new List<UnitType>();
        private List<UnitType> unitTypes = new List<UnitType>();
        UnitTypeDatabaseCall unitTypeDatabaseCall = UnitTypeDatabaseCall.GetInstance();
        public static UnitTypeServiceCall GetInstance()
        {
            if (instance == null)
            {
                instance = new UnitTypeServiceCall();
            }
            return instance;
        }
        public List<UnitType> BindUnitCategory()
        {
            try
            {
                categoryTypes.Clear();
                List<UnitType> availableCategoryInDevice = UserDetail.GetBacnetUnitType();
                // On the normal path the placeholder entry comes first, so the list has one item
                // even when the device has no unit types.
                categoryTypes.Add(new UnitType { categoryName = FixStrings.SelectCategoryString, categoryId = FixStrings.SelectItemValueString });
                if (availableCategoryInDevice.Count > 0)
                {
                    // Keeps the first entry found for each distinct category id, in order of first
                    // appearance. For example, entries A (category 1), B (category 1) and C
                    // (category 2) give placeholder, A, C. Null category ids are skipped. The
                    // inner loop breaks only after an add, so if an entry is already in the list
                    // the search moves on to the next entry with that category.
                    var eachCategoryType = availableCategoryInDevice.Select(x => x.categoryId).Distinct();
                    foreach (var item in eachCategoryType)
                    {
                        foreach (var eachAvailableCategoryInDevice in availableCategoryInDevice)
                        {
                            if (item != null)
                            {
                                if (item.ToString() == eachAvailableCategoryInDevice.categoryId?.ToString())
                                {
                                    if (!categoryTypes.Contains(eachAvailableCategoryInDevice))
                                    {
                                        categoryTypes.Add(eachAvailableCategoryInDevice);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                return categoryTypes;
            }
            catch (Exception error)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message);
                // Returns null instead of a list on failure, so callers must check before binding.
                return null;
            }
        }
        public List<UnitType> BindUnits(string categoryId)
        {
            try
            {
                unitTypes.Clear();
                List<UnitType> availableUnitsInDevice = UserDetail.GetBacnetUnitType();
                unitTypes.Add(new UnitType { unit = FixStrings.SelectUnitString, id = FixStrings.SelectItemValueString });
                if (availableUnitsInDevice.Count > 0)
                {
                    // Keeps only entries whose categoryId equals the given id exactly; the
                    // Contains check skips an entry that has already been added.
                    availableUnitsInDevice = availableUnitsInDevice.Where(x => x.categoryId == categoryId).ToList();
                    foreach (var unit in availableUnitsInDevice)
                    {
                        if (!unitTypes.Contains(unit))
                        {
                            unitTypes.Add(unit);
                        }
                    }
                }
                return unitTypes;
            }
            catch (Exception error)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + error.Message);
                return null;
            }
        }
        public Task<List<TreeViewData>> ApplyUnitOnObject(UnitType categoryId, UnitType unitId, List<TreeViewData> TargetTreeViewData, Dictionary<TreeViewData, string> selectObjectKeyValues)
        {
            return Task.Run(() =>
            {
                return AssignUnitAtAll(categoryId, unitId, TargetTreeViewData, selectObjectKeyValues);
            });
        }
        public List<TreeViewData> AssignUnitAtAll(UnitType categoryId, UnitType unitId, List<TreeViewData> TargetTreeViewData, Dictionary<TreeViewData, string> selectObjectKeyValues)
        {
            // Only keys with status 1 and property.type 9 are changed. Each gets a new ObjectUnit,
            // with the category taken from the first argument's categoryId and the unit from the
            // second argument's id, plus a new timestamp. The dictionary's string values are never
            // read. Matching items are appended to the caller's list, which is changed in place
            // and returned.
            if (selectObjectKeyValues.Count > 0)
            {
                foreach (var item in selectObjectKeyValues.Keys)
                {
                    if (item.status == 1)
                    {
                        if (item.property.type == 9)
                        {
                            ObjectUnit objectUnit = new ObjectUnit();
                            objectUnit.unitCategoryId = categoryId.categoryId;
                            objectUnit.unitId = unitId.id;
                            item.objectUnit = objectUnit;
                            item.lastUpdatedDateTime = Utilities.GetCurrentDataTimeMilisecond();
                            TargetTreeViewData.Add(item);
                        }
                    }
                }
            }
            return TargetTreeViewData;
        }


    }
}
