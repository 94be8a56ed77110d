/*
 * Searches and collects nodes in TreeViewData trees, with a few helpers for mapping containers and
 * item types. Each tree method walks a root collection depth first. It takes a seed or accumulator
 * argument, threads it through its recursive calls and returns it. The finders test the children
 * of each visited node, so a hit yields that node as the parent, the matching children themselves,
 * or a flag. The collectors append nodes whose numeric property.type falls in a fixed set, and
 * CheckObjectPropertyType and CheckObjectParentPropertyType decide membership for the container
 * and object collectors. CollectObject runs the per-device collectors on a thread-pool task.
 */
using engineeringTool.Entities;
using engineeringTool.Models;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace engineeringTool.BusinessL
{
    /// <summary>
    /// Utition Class
    /// </summary>
    public static partial class Utilities
	{
		/// <summary>
		/// Get Parent Object Node Object ByMelvobexIdContainerIdObjectId in Melvobex Device(is Parent)
		/// </summary>
		/// <param name="root"></param>
		/// <param name="node"></param>
		/// <param name="parentItem"></param>
		/// <returns></returns>
		public static TreeViewData GetParentNodeObjectByMelvobexIdContainerIdObjectId(ObservableCollection<TreeViewData> root, TreeViewData node, TreeViewData parentItem)
		{
            // Finds the node whose direct child matches node on melvobexId, containerId and id
            // together. childNodes must be non-null on every visited item, because Count is read
            // without a null check. The parentItem passed in is returned unchanged when nothing
            // matches.
            List<TreeViewData> m = null;

			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
                    m = item.childNodes.Where(person => person.property.melvobexId == node.property.melvobexId).Where(i => i.property.containerId == node.property.containerId).Where(person => person.id == node.id).ToList();

					if (m.Count > 0)
					{
						// The break ends only this level's loop. A match found in a deeper call
						// does not stop the loop, so a later sibling subtree with its own match
						// replaces the result.
						parentItem = item;
						break;
					}
					else
					{
						// The recursive call receives the current parentItem and returns it when
						// its subtree has no match, so an earlier hit survives subtrees that don't
						// match.
						parentItem = GetParentNodeObjectByMelvobexIdContainerIdObjectId(item.childNodes, node, parentItem);
					}

				}
			}

			return parentItem;
		}


		/// <summary>
		/// Get Devices container  Parent By ContainerId in Melvobex Device
		/// </summary>
		/// <param name="root"></param>
		/// <param name="node"></param>
		/// <param name="pI"></param>
		/// <returns></returns>
		public static TreeViewData GeDeviceContainerParentByContainerId(ObservableCollection<TreeViewData> root, TreeViewData node, TreeViewData pI)
		{
            // Uses the same walk as the method above but matches children on melvobexId and id
            // only, ignoring containerId, and returns their parent.
            List<TreeViewData> m = null;

			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{

                    m = item.childNodes.Where(person => person.property.melvobexId == node.property.melvobexId).Where(person => person.id == node.id).ToList();

					if (m.Count > 0)
					{
						pI = item;
						break;
					}
					else
					{
						pI = GeDeviceContainerParentByContainerId(item.childNodes, node, pI);
					}

				}
			}

			return pI;
		}
		/// <summary>
		/// Get Container ParentByObjectId 
		/// </summary>
		/// <param name="root"></param>
		/// <param name="node"></param>
		/// <param name="pI"></param>
		/// <returns></returns>
		public static TreeViewData GetDeviceContainerParentByObjectId(ObservableCollection<TreeViewData> root, TreeViewData node, TreeViewData pI)
		{
            // Applies the same three-key filter (melvobexId, containerId, id) as
            // GetParentNodeObjectByMelvobexIdContainerIdObjectId and yields the same result for
            // the same input.
            List<TreeViewData> m = null;

			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
                    m = item.childNodes.Where(person => person.property.melvobexId == node.property.melvobexId).Where(i => i.property.containerId == node.property.containerId).Where(person => person.id == node.id).ToList();

					if (m.Count > 0)
					{
						pI = item;
						break;
					}
					else
					{
						pI = GetDeviceContainerParentByObjectId(item.childNodes, node, pI);
					}

				}
			}

			return pI;
		}
		/// <summary>
		// Get BacnetObject In Device Tree
		/// </summary>
		/// <param name="root"></param>
		/// <param name="node"></param>
		/// <param name="bacnetDevice"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public static TreeViewData GetTemplateObjectInMelvobexDevice(ObservableCollection<TreeViewData> root, TreeViewData node, TreeViewData bacnetDevice, TreeViewData data)
		{
            // Looks for a node whose child has node's melvobexId, a trimmed modifiedHeaderName
            // equal to node's trimmed headerName, and the same objectProperty.type compared as
            // text. That node is accepted only if it is not type 7 and the child's object info
            // belongs to bacnetDevice.
            List<TreeViewData> m = null;
			BacnetObjectInfo bacnetObjectInfo;
			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{

                    m = item.childNodes.Where(person => person.property.melvobexId == node.property.melvobexId).Where(person => person.modifiedHeaderName.Trim() == node.headerName.Trim()).Where(person => person.objectProperty.type.ToString() == node.objectProperty.type.ToString()).ToList();

					if (m.Count > 0)
					{
						// Only the first matching child, m[0], is checked against the device.
						// Other matches under the same node are not tried.
						if (item.property.type != 7)
						{
							bacnetObjectInfo = GetObjectInfoFromObjectId(m[0].id);
							// The device ids are compared through ToString, so they are matched by
							// their text form.
							if (bacnetObjectInfo.deviceId.ToString() == bacnetDevice.deviceId.ToString())
							{
								data = item;
								break;
							}
						}
					}

					// Runs even when this level had matches that were rejected by type or device.
					// A later hit anywhere in the tree overwrites data, and data is returned
					// unchanged if there is no hit.
					data = GetTemplateObjectInMelvobexDevice(item.childNodes, node, bacnetDevice, data);
				}
			}

			return data;
		}


		/// <summary>
		// Get BacnetObject In Device Tree With Status Active
		/// </summary>
		/// <param name="root"></param>
		/// <param name="node"></param>
		/// <param name="bacnetDevice"></param>
		/// <param name="data"></param>
		/// <returns></returns>
		public static TreeViewData GetTemplateObjectInMelvobexDeviceWithStatusActive(ObservableCollection<TreeViewData> root, TreeViewData node, TreeViewData bacnetDevice, TreeViewData data)
		{
            List<TreeViewData> m = null;
			BacnetObjectInfo bacnetObjectInfo;
			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
                    // Unlike GetTemplateObjectInMelvobexDevice, types are compared directly and
                    // only children with status 1 match.
                    m = item.childNodes.Where(person => person.property.melvobexId == node.property.melvobexId).Where(person => person.modifiedHeaderName.Trim() == node.headerName.Trim()).Where(person => person.objectProperty.type == node.objectProperty.type).Where(person => person.status == 1).ToList();

					if (m.Count > 0)
					{
						if (item.property.type != 7)
						{
							// As in the non-status variant, only m[0] decides whether this node
							// belongs to bacnetDevice.
							bacnetObjectInfo = GetObjectInfoFromObjectId(m[0].id);
							if (bacnetObjectInfo.deviceId.ToString() == bacnetDevice.deviceId.ToString())
							{
								data = item;
								break;
							}
						}

					}
					// Recurses whenever the node has children and no break happened, so deeper
					// nodes are still searched after a rejected match.
					data = GetTemplateObjectInMelvobexDeviceWithStatusActive(item.childNodes, node, bacnetDevice, data);
				}
			}

			return data;
		}




		public static List<TreeViewData> GetBacnetParentDeviceByDeviceId(ObservableCollection<TreeViewData> root, TreeViewData node, List<TreeViewData> pI)
		{
            // Returns the list of matching children themselves, not their parent. They match when
            // their property.deviceId equals node's, so every same-deviceId sibling under the
            // first node that has one is returned.
            List<TreeViewData> m = null;

			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
                    m = item.childNodes.Where(person => person.property.deviceId == node.property.deviceId).ToList();

					if (m.Count > 0)
					{
						pI = m;
						break;
					}
					else
					{
						pI = GetBacnetParentDeviceByDeviceId(item.childNodes, node, pI);
					}

				}
			}

			return pI;
		}


		/// <summary>
		/// Same walk as GetBacnetParentDeviceByDeviceId, matching children on id. Nodes with null
		/// childNodes are skipped instead of throwing. The result is the matching child list, or pI
		/// unchanged.
		/// </summary>
		public static List<TreeViewData> GetBacnetParentDeviceByItemId(ObservableCollection<TreeViewData> root, TreeViewData node, List<TreeViewData> pI)
		{
            List<TreeViewData> m = null;

			foreach (TreeViewData item in root)
			{
				if (item.childNodes != null && item.childNodes.Count > 0)
				{
                    m = item.childNodes.Where(person => person.id == node.id).ToList();

					if (m.Count > 0)
					{
						pI = m;
						break;
					}
					else
					{
						pI = GetBacnetParentDeviceByItemId(item.childNodes, node, pI);
					}

				}
			}

			return pI;
		}

		/// <summary>
		/// Get Device Parent By Id
		/// </summary>
		/// <param name="root"></param>
		/// <param name="node"></param>
		/// <param name="pI"></param>
		/// <returns></returns>
		public static TreeViewData GetDeviceParentById(ObservableCollection<TreeViewData> root, TreeViewData node, TreeViewData pI)
		{
            // Returns the node whose direct child has node's id, which is that child's parent.
            // Unlike the ItemId variant, childNodes is not null-checked here.
            List<TreeViewData> m = null;

			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
                    m = item.childNodes.Where(person => person.id == node.id).ToList();

					if (m.Count > 0)
					{
						pI = item;
						break;
					}
					else
					{
						pI = GetDeviceParentById(item.childNodes, node, pI);
					}

				}
			}

			return pI;
		}


		/// <summary>
		/// Check Aggregation On Child Item In Mapping
		/// </summary>
		/// <param name="root"></param>
		/// <param name="returnMatch"></param>
		/// <returns></returns>
		public static TreeViewData CheckAggregationOnChildItemInMapping(ObservableCollection<TreeViewData> root, TreeViewData returnMatch)
		{
			// Walks the tree for nodes that carry a non-empty aggregations list and have status 1.
			// There is no break, so the last such node in walk order wins. For example, with two
			// top-level status-1 nodes A and B, each with aggregations, B is returned.
			foreach (TreeViewData item in root)
			{
				if (item.aggregations != null)
				{
					// A node with aggregations ends the descent, whatever its status. Its children
					// are never searched, even when the node itself is not status 1.
					if (item.aggregations.Count > 0)
					{
						if (item.status == 1)
						{
							returnMatch = item;
						}
					}
					else
					{
						// An empty (non-null) aggregations list is treated the same as a null
						// list: search continues into the children.
						if (item.childNodes.Count > 0)
						{
							returnMatch = CheckAggregationOnChildItemInMapping(item.childNodes, returnMatch);
						}
					}
				}
				else if (item.childNodes.Count > 0)
				{
					returnMatch = CheckAggregationOnChildItemInMapping(item.childNodes, returnMatch);
				}
			}

			return returnMatch;
		}



		/// <summary>
		/// Get ContainerClientId By ParentContainerId
		/// </summary>
		/// <param name="mappingContainers"></param>
		/// <param name="parentContainerId"></param>
		/// <returns></returns>
		public static string GetContainerClientIdByParentContainerId(List<MappingContainer> mappingContainers, string parentContainerId)
		{
			string containerClientId = string.Empty;
			MappingContainer mappingContainer;
			try
			{

				// Accepts a match on either the internal id or the client id. SingleOrDefault
				// throws when more than one container matches, and the catch below then logs it
				// and leaves the result empty.
				mappingContainer = mappingContainers.Where(x => x.id == parentContainerId || x.containerClientId == parentContainerId).SingleOrDefault();

				if (mappingContainer != null)
				{
					// When nothing matches, string.Empty is returned rather than null.
					containerClientId = mappingContainer.containerClientId;
				}
			}
			catch (Exception ex)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
			}

			return containerClientId;
		}



		public static List<TreeViewData> GetUsedObjectFromParentTree(ObservableCollection<TreeViewData> root, List<TreeViewData> pI)
		{
			// Collects leaves only: nodes with children are descended into but never tested for
			// isUsed. pI must be a non-null list and is appended to in walk order, with no
			// duplicate check.
			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
					pI = GetUsedObjectFromParentTree(item.childNodes, pI);
				}
				else { if (item.isUsed == true) { pI.Add(item); } }
			}
			return pI;
		}

		/// <summary>
		/// Collects type-5 nodes at any depth, parent before its descendants. Contains skips a node
		/// already in pI, so calling again with the same list does not add duplicates.
		/// </summary>
		public static List<TreeViewData> GetMelvobexDeviceFromParentTree(ObservableCollection<TreeViewData> root, List<TreeViewData> pI)
		{
			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
					if (item.property.type == 5) { if (!(pI.Contains(item))) { pI.Add(item); } }
					pI = GetMelvobexDeviceFromParentTree(item.childNodes, pI);
				}
				else
				{
					if (item.property.type == 5) { if (!(pI.Contains(item))) { pI.Add(item); } }
				}
			}

			return pI;
		}
		/// <summary>
		/// Collects nodes of types 6, 13, 7, 99, 8, 11, 12, 10 and 14 at any depth, pre-order,
		/// skipping ones already in pI. This is the same set CheckObjectPropertyType accepts for
		/// views 3 and 5.
		/// </summary>
		public static List<TreeViewData> GetMelvobexDeviceContainerFromParentTree(ObservableCollection<TreeViewData> root, List<TreeViewData> pI)
		{
			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
					if (item.property.type == 6 || item.property.type == 13 || item.property.type == 7 || item.property.type == 99 || item.property.type == 8 || item.property.type == 11 || item.property.type == 12 || item.property.type == 10 || item.property.type == 14) { if (!(pI.Contains(item))) { pI.Add(item); } }
					pI = GetMelvobexDeviceContainerFromParentTree(item.childNodes, pI);
				}
				else
				{
					if (item.property.type == 6 || item.property.type == 13 || item.property.type == 7 || item.property.type == 99 || item.property.type == 8 || item.property.type == 11 || item.property.type == 12 || item.property.type == 10 || item.property.type == 14) { if (!(pI.Contains(item))) { pI.Add(item); } }
				}
			}

			return pI;
		}

		/// <summary>
		/// Collects type-9 nodes at any depth, pre-order, skipping ones already in pI.
		/// </summary>
		public static List<TreeViewData> GetMelvobexDeviceContainerObjectFromParentTree(ObservableCollection<TreeViewData> root, List<TreeViewData> pI)
		{
			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
					if (item.property.type == 9) { if (!(pI.Contains(item))) { pI.Add(item); } }
					pI = GetMelvobexDeviceContainerObjectFromParentTree(item.childNodes, pI);
				}
				else
				{
					if (item.property.type == 9) { if (!(pI.Contains(item))) { pI.Add(item); } }
				}
			}

			return pI;
		}

		/// <summary>
		/// Collects in post-order: a node's qualifying descendants are added before the node
		/// itself. No Contains check is done, so a repeat call with the same list duplicates
		/// entries.
		/// </summary>
		public static List<TreeViewData> GetContainerFromParentTree(ObservableCollection<TreeViewData> root, List<TreeViewData> pI, int DeviceMelvobexPanelView)
		{
			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
					pI = GetContainerFromParentTree(item.childNodes, pI, DeviceMelvobexPanelView);
					if (CheckObjectPropertyType(item, DeviceMelvobexPanelView)) { pI.Add(item); }
				}
				else
				{
					if (CheckObjectPropertyType(item, DeviceMelvobexPanelView)) { pI.Add(item); }
				}
			}
			return pI;
		}

		/// <summary>
		/// Only leaves are tested, each by its parent's type through CheckObjectParentPropertyType.
		/// For views 3 to 6 every leaf needs a non-null parentNode, because that check reads it
		/// without a guard.
		/// </summary>
		public static List<TreeViewData> GetObjectFromParentTree(ObservableCollection<TreeViewData> root, List<TreeViewData> pI, int DeviceMelvobexPanelView)
		{
			foreach (TreeViewData item in root)
			{
				if (item.childNodes.Count > 0)
				{
					pI = GetObjectFromParentTree(item.childNodes, pI, DeviceMelvobexPanelView);
				}
				else { if (CheckObjectParentPropertyType(item, DeviceMelvobexPanelView)) pI.Add(item); }

			}
			return pI;
		}

		public static bool CheckObjectPropertyType(TreeViewData item, int DevicePanelViewType)
		{
			// Membership depends on the view. Views 3 and 5 accept the container set (6, 13, 7,
			// 99, 8, 11, 12, 10, 14); views 4 and 6 accept 15, 7 and 99. Any other view returns
			// false. For example, a type-7 item is true in all four views, and type 15 is true
			// only in views 4 and 6.
			bool returnValue = false;
			try
			{
				if (DevicePanelViewType == 3 || DevicePanelViewType == 5) { if (item.property.type == 6 || item.property.type == 13 || item.property.type == 7 || item.property.type == 99 || item.property.type == 8 || item.property.type == 11 || item.property.type == 12 || item.property.type == 10 || item.property.type == 14) returnValue = true; }
				if (DevicePanelViewType == 4 || DevicePanelViewType == 6) { if (item.property.type == 15 || item.property.type == 7 || item.property.type == 99) returnValue = true; }

				// An exception inside the checks, such as a missing property, yields false rather
				// than propagating.
				return returnValue;
			}
			catch (Exception) { return returnValue; }
		}

		public static bool CheckObjectParentPropertyType(TreeViewData item, int DevicePanelViewType)
		{
			// True only for a type-9 item with status 1 whose parent's type is in the set for the
			// view. Parent types use the same sets as CheckObjectPropertyType. Views other than 3
			// to 6 return false without reading parentNode.
			bool returnValue = false;
			//Device list
			if (DevicePanelViewType == 3 || DevicePanelViewType == 5)
			{
				if (item.parentNode.property.type == 6 || item.parentNode.property.type == 13 || item.parentNode.property.type == 7 || item.parentNode.property.type == 99 || item.parentNode.property.type == 8 || item.parentNode.property.type == 11 || item.parentNode.property.type == 12 || item.parentNode.property.type == 10 || item.parentNode.property.type == 14)
				{
					if (item.property.type == 9) { if (item.status == 1) { returnValue = true; } }

				}
			}

			//Template list
			if (DevicePanelViewType == 4 || DevicePanelViewType == 6)
			{
				if (item.parentNode.property.type == 15 || item.parentNode.property.type == 7 || item.parentNode.property.type == 99)
				{
					if (item.property.type == 9) { if (item.status == 1) { returnValue = true; } }
				}
			}

			return returnValue;
		}

		/// <summary>
		/// Collects type-1 and type-2 nodes at any depth, pre-order, skipping duplicates. Nodes
		/// with null childNodes are handled as leaves.
		/// </summary>
		public static List<TreeViewData> GetBacnetDeviceFromParentTree(ObservableCollection<TreeViewData> root, List<TreeViewData> pI)
		{
			foreach (TreeViewData item in root)
			{
				if (item.childNodes != null && item.childNodes.Count > 0)
				{
					if (((item.property.type == 1) || (item.property.type == 2))) { if (!(pI.Contains(item))) { pI.Add(item); } }
					pI = GetBacnetDeviceFromParentTree(item.childNodes, pI);
				}
				else
				{
					if (((item.property.type == 1) || (item.property.type == 2))) { if (!(pI.Contains(item))) { pI.Add(item); } }
				}
			}

			return pI;
		}
        /// <summary>
        /// Collects type-994 and type-993 nodes at any depth, pre-order, skipping duplicates
        /// already in pI.
        /// </summary>
        public static List<TreeViewData> GetTrendDeviceFromParentTree(ObservableCollection<TreeViewData> root, List<TreeViewData> pI)
        {
            foreach (TreeViewData item in root)
            {
                if (item.childNodes != null && item.childNodes.Count > 0)
                {
                    if (((item.property.type == 994) || (item.property.type == 993))) { if (!(pI.Contains(item))) { pI.Add(item); } }
                    pI = GetTrendDeviceFromParentTree(item.childNodes, pI);
                }
                else
                {
                    if (((item.property.type == 994) || (item.property.type == 993))) { if (!(pI.Contains(item))) { pI.Add(item); } }
                }
            }

            return pI;
        }


        /// <summary>
        /// Collects type-4 leaves only. Inner nodes are never tested, and duplicates are not
        /// filtered.
        /// </summary>
        public static List<TreeViewData> GetBacnetObjectFromParentTree(ObservableCollection<TreeViewData> root, List<TreeViewData> pI)
		{
			foreach (TreeViewData item in root)
			{
				if (item.childNodes != null && item.childNodes.Count > 0)
				{
					pI = GetBacnetObjectFromParentTree(item.childNodes, pI);
				}
				else { if ((item.property.type == 4)) { pI.Add(item); } }
			}

			return pI;
		}
        /// <summary>
        /// Collects type-996 leaves only, with no duplicate check.
        /// </summary>
        public static List<TreeViewData> GetTrendObjectFromParentTree(ObservableCollection<TreeViewData> root, List<TreeViewData> pI)
        {
            foreach (TreeViewData item in root)
            {
                if (item.childNodes != null && item.childNodes.Count > 0)
                {
                    pI = GetTrendObjectFromParentTree(item.childNodes, pI);
                }
                else { if ((item.property.type == 996)) { pI.Add(item); } }
            }

            return pI;
        }


        /// <summary>
        /// Get Devices container By Container Id
        /// </summary>
        /// <param name="root"></param>
        /// <param name="deviceId"></param>
        /// <param name="containerId"></param>
        /// <param name="pI"></param>
        /// <returns></returns>
        public static TreeViewData GeDeviceContainerByContainerId(ObservableCollection<TreeViewData> root, string deviceId, string containerId, TreeViewData pI)
		{
			// Returns the child itself, not its parent, whose melvobexId equals deviceId and whose
			// id equals containerId. pI comes back unchanged when no such child exists.
			TreeViewData m = null;
			foreach (TreeViewData item in root)
			{
				if (item.childNodes != null && item.childNodes.Count > 0)
				{
					try
					{
						// SingleOrDefault throws when two children share this melvobexId and id.
						// The catch swallows that, and the search still descends into these
						// children.
						m = item.childNodes.Where(person => person.property.melvobexId == deviceId).Where(person => person.id == containerId).SingleOrDefault();

						if (m != null)
						{
							pI = m;
							break;
						}
					}
					catch (Exception) { }

					// A found match breaks before this call. Otherwise the search goes on below,
					// and a deeper match found in a later subtree replaces an earlier one.
					pI = GeDeviceContainerByContainerId(item.childNodes, deviceId, containerId, pI);
				}
			}

			return pI;
		}

		public static CopyTreeViewData GetTemplateContainerByContainerId(ObservableCollection<CopyTreeViewData> root, string deviceId, string containerId, CopyTreeViewData pI)
		{
			// Works on CopyTreeViewData trees. Only deviceId is used for matching.
			CopyTreeViewData m = null;
			foreach (CopyTreeViewData item in root)
			{
				if (item.childNodes != null && item.childNodes.Count > 0)
				{
					try
					{
						// If no child or more than one child has this melvobexId, SingleOrDefault
						// either returns null, so the parentNode access throws, or throws itself.
						// Both are swallowed and the search goes on one level down. The result is
						// the parent of the one matching child, not the child.
						m = item.childNodes.Where(person => person.property.melvobexId == deviceId).SingleOrDefault().parentNode;

						if (m != null)
						{
							pI = m;
							break;
						}
					}
					catch (Exception) { }
					// Reached when this level produced no parent, including when SingleOrDefault
					// threw. The recursive result then overwrites pI.
					pI = GetTemplateContainerByContainerId(item.childNodes, deviceId, containerId, pI);
				}
			}

			return pI;
		}

		/// <summary>
		/// Check Container In Mapping
		/// </summary>
		/// <param name="root"></param>
		/// <param name="containerId"></param>
		/// <param name="isAvailable"></param>
		/// <returns></returns>
		public static bool CheckContainerInMapping(ObservableCollection<TreeViewData> root, string containerId, bool isAvailable)
		{
            // Type-9 nodes are skipped entirely, so an id that appears only under a type-9 node is
            // not found. Once isAvailable becomes true, no later step sets it back to false, so
            // any hit makes the whole result true.
            List<TreeViewData> m = null;
			foreach (TreeViewData item in root)
			{
				if (item.property.type != 9)
				{
					if (item.childNodes != null && item.childNodes.Count > 0)
					{
                        m = item.childNodes.Where(person => person.id == containerId).ToList();

						if (m.Count > 0)
						{
							isAvailable = true;
							break;
						}

						isAvailable = CheckContainerInMapping(item.childNodes, containerId, isAvailable);
					}
				}
			}

			return isAvailable;
		}

		public static int DeleteingContainerIsParent(string containerId, string serverContainerId, ObservableCollection<Models.ContainerModel.Container> container)
		{
			// Returns 1 when any container's parentIdName.id equals containerId or
			// serverContainerId after trimming spaces, otherwise 0. For example, a parent id of "
			// 12 " matches containerId "12".
			int charHasInContainer = 0;
			try
			{
				foreach (Models.ContainerModel.Container item in container)
				{
					if (item.parentIdName != null)
					{
						if (item.parentIdName.id != null)
						{
							// Blank parent ids are skipped, so a blank containerId cannot match
							// them.
							if (item.parentIdName.id.Trim(' ').Length > 0)
							{
								// A null containerId or serverContainerId throws here. The catch
								// logs it and 0 is returned.
								if (item.parentIdName.id.Trim(' ') == containerId.Trim(' ') || item.parentIdName.id.Trim(' ') == serverContainerId.Trim(' '))
								{
									charHasInContainer = 1;
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception ex) { EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message); }
			return charHasInContainer;
		}

		/// <summary>
		// Get SelectedItem Type
		/// </summary>
		/// <param name="itemType"></param>
		/// <returns></returns>
		public static string GetSelectedItemType(int itemType)
		{
			// Maps type 9 to the objects label and type 5 to the device label. Every other value,
			// including unknown types, maps to the container label.
			string selectedType = string.Empty;
			try
			{
				if (itemType == 9)
				{
					selectedType = FixStrings.SelectedTypeObjects;
				}
				else if (itemType == 5)
				{
					selectedType = FixStrings.SelectedTypeDevice;
				}
				else
				{
					selectedType = FixStrings.SelectedTypeContainer;
				}
			}
			catch (Exception ex) { EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message); }

			return selectedType;
		}


		/// <summary>
		// CollectObject
		/// </summary>
		/// <param name="selectedScannedBacnetDevice"></param>
		/// <returns></returns>
		public static async Task<List<TreeViewData>> CollectObject(ObservableCollection<TreeViewData> selectedScannedBacnetDevice)
		{
			// The work runs inside Task.Run, so the tree walk happens on a thread-pool thread and
			// the caller only awaits the result.
			return await Task.Run(() =>
			{
				ObservableCollection<TreeViewData> objList = new ObservableCollection<TreeViewData>();
				try
				{
					// Each selected item is sent to a collector by its type pair: 1/994 to
					// DeviceCollectObject, 2/993 to MstpDeviceCollectObject, 3/997 to
					// TypeDeviceCollectObject. Items of type 4/996 are added directly. Items of
					// any other type are ignored.
					foreach (TreeViewData item in selectedScannedBacnetDevice)
					{
                        if (item.property.type == 1 || item.property.type == 994)
                        {
							// The collectors receive the running collection and return it, so
							// objList is reassigned after each call.
							objList = DeviceCollectObject(item, objList, null, false);
						}
						else if (item.property.type == 2 || item.property.type == 993)
						{
							objList = MstpDeviceCollectObject(item, objList, null, false);
						}
						else if (item.property.type == 3 || item.property.type == 997)
						{
							objList = TypeDeviceCollectObject(item, objList, null, false);
						}
						else if (item.property.type == 4 || item.property.type == 996)
						{
							objList.Add(item);
						}
					}
				}
				catch (Exception ex) { EtLogs.WriteLine(FixStrings.TraceErrorString + ex.Message); }

				// An exception ends the loop, so items after the failing one are not processed.
				// The exception is logged, and whatever objList holds at that point is returned as
				// a List.
				return objList.ToList<TreeViewData>();
			});
		}
	}
}
