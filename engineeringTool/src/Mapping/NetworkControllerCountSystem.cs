/*
 * Counts, for each network-controller object, how many entries in the mapping tree share its id,
 * and writes that count into the object's header text. It also marks in red any mapped object
 * whose id is absent from the network-controller list. Both public entry points start the work on
 * a background task and return at once. Object lists come from ObjectCollectionSystem, and every
 * change to a TreeViewData is run on the WPF UI dispatcher. A caller cannot tell when the work has
 * finished.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;

namespace engineeringTool.Mapping
{
    //Singleton Class
    public class NetworkControllerCountSystem
    {
        /// <summary>
        /// Created on the first GetInstance call and reused by every later call.
        /// </summary>
        private static NetworkControllerCountSystem instance = null;
        public static NetworkControllerCountSystem GetInstance()
        {
            if (instance == null)
            {
                instance = new NetworkControllerCountSystem();
            }
            return instance;
        }

        #region Methods to load and search mstp object count at mapping tree

        /// <summary>
        /// To collect mstp mapped from mapping tree and source list
        /// ids from mstp book device
        /// </summary>
        public void SetNetworkControllerDevicesObjectsCount()
        {
            // Fire-and-forget: the method returns before any counting is done, and exceptions
            // inside the task are not observed here.
            Task.Run(async () =>
            {
                List<TreeViewData> mstpSelectedObjects = await ObjectCollectionSystem.GetInstance().CollectAllNetworkDeviceObjects();
                if (mstpSelectedObjects != null)
                {
                    // The counting pass below runs even if this list is null, because SearchObject
                    // then returns null and each object is given a count of 0.
                    List<TreeViewData> totalMappingObjects = await ObjectCollectionSystem.GetInstance().GetMivonoOrMelvobexObjects();
                    foreach (TreeViewData objectItem in mstpSelectedObjects)
                    {
                        ProcessSetObjectCount(totalMappingObjects, objectItem);
                    }

                    // Second pass, the reverse direction: each mapped object is checked against
                    // the network-controller list and marked if its id is missing there.
                    if (totalMappingObjects != null)
                    {
                        foreach (TreeViewData objectItem in totalMappingObjects)
                        {
                            SearchObjectToSetExisting(mstpSelectedObjects, objectItem);
                        }

                    }
                }
            });
        }

        public void CheckBSMObjectExitInMapping(ObservableCollection<TreeViewData> observableCollection)
        {
            // Does only the marking pass of SetNetworkControllerDevicesObjectsCount, against the
            // BSM-mapped objects taken from the given collection; no counts are written.
            Task.Run(async () =>
            {
                List<TreeViewData> mstpSelectedObjects = await ObjectCollectionSystem.GetInstance().CollectAllNetworkDeviceObjects();
                if (mstpSelectedObjects != null)
                {
                    List<TreeViewData> totalMappingObjects = await ObjectCollectionSystem.GetInstance().GetBsmDeviceMappedObjects(observableCollection);
                    if (totalMappingObjects != null)
                    {
                        foreach (TreeViewData objectItem in totalMappingObjects)
                        {
                            SearchObjectToSetExisting(mstpSelectedObjects, objectItem);
                        }
                    }
                }
            });
        }

        private void ProcessSetObjectCount(List<TreeViewData> totalObjects, TreeViewData objectItem)
        {
            int objectCountToUpdat = 0;
            // Null means there was nothing to search, and it is treated as zero matches. With
            // three mapped entries sharing this object's id, the count is 3.
            List<TreeViewData> objectCount = SearchObject(totalObjects, objectItem);
            if (objectCount != null)
            {
                objectCountToUpdat = objectCount.Count;
            }

            SetNetworkControllerDeviceObjectCountAtName(objectCountToUpdat, objectItem);
        }

        private void SetNetworkControllerDeviceObjectCountAtName(int count, TreeViewData mstpObject)
        {
            // Invoke is synchronous, so the background thread waits until the UI thread has
            // applied the header change.
            Application.Current.Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
            {
                try
                {
                    List<string> listOfHeaderName = mstpObject.headerName.Split(' ').ToList<string>();
                    if (listOfHeaderName != null && listOfHeaderName.Count > 0)
                    {
                        // The full header is written only when the last space-separated word has
                        // no colon and the header does not yet contain the type. For example, name
                        // AHU, id 5 and count 3 give "AHU - (T:5) (3)", where T is what
                        // Utilities.ModifyObjectTypes returns.
                        if (!listOfHeaderName[(listOfHeaderName.Count) - 1].ToString().Contains(":") && !mstpObject.headerName.Contains(mstpObject.objectProperty.type))
                        {
                            string headerName = mstpObject.objectProperty.objectName + " - (" + Utilities.ModifyObjectTypes(mstpObject.objectProperty.type) + ":" + mstpObject.objectProperty.objectId + ") (" + count.ToString() + ")";
                            mstpObject.headerName = headerName;
                            mstpObject.tooltips = headerName;
                        }
                        else
                        {
                            // Once a header is already in the full form, only a count of 0
                            // rewrites it, to "name (0)"; nonzero counts leave it unchanged.
                            if (count == 0)
                            {
                                mstpObject.headerName = mstpObject.objectProperty.objectName + " (" + count.ToString() + ")";
                                mstpObject.tooltips = mstpObject.objectProperty.objectName + " (" + count.ToString() + ")";
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    // Errors such as a null objectProperty or headerName are logged and swallowed,
                    // and the header stays as it was.
                    EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + ex.Message);
                }
            }));
        }

        private List<TreeViewData> SearchObject(List<TreeViewData> totalMappedObject, TreeViewData objectClient)
        {
            if (totalMappedObject != null && totalMappedObject.Count > 0)
            {
                // Linear scan by id. Duplicate ids are all returned, which is what makes them add
                // to the count.
                List<TreeViewData> readObjects = totalMappedObject.Where(obj => obj.id == objectClient.id).ToList();
                return readObjects;
            }
            return null;
        }

        private void SearchObjectToSetExisting(List<TreeViewData> totalMappedObject, TreeViewData objectClient)
        {
            // Each call starts its own task, so one task runs per mapped object and they finish in
            // no set order.
            Task.Run(() =>
            {
                if (totalMappedObject != null && totalMappedObject.Count > 0)
                {
                    List<TreeViewData> objects = totalMappedObject.Where(obj => obj.id == objectClient.id).ToList();
                    if (objects == null || (objects != null && objects.Count == 0))
                    {
                        // An id missing from the list turns the item red and sets
                        // isAvailableInBacnet to true. A null or empty list skips the check, so
                        // nothing is marked.
                        Application.Current.Dispatcher.Invoke(DispatcherPriority.Background, new ThreadStart(() =>
                        {
                            objectClient.isSelected = FixStrings.RedColorString;
                            objectClient.property.isAvailableInBacnet = true;
                        }));

                    }

                }
            });
        }

        #endregion

    }
}
