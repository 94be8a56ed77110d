/*
 * Builds aggregation save and delete statements for tree nodes (devices, containers, and template
 * or plain objects) through AggregationLayer, and assigns aggregation lists to object nodes in
 * memory. Delete statements come from recursive walks over childNodes and are joined into one bulk
 * string. MelvobexDeviceItemAggregationDelete hands that string to
 * ContainerLayer.SaveBulkContainer in a single call. Assignment runs on a thread pool task and
 * changes node.aggregations in place, keeping only the aggregation types that fit each object's
 * BACnet object type. One shared instance is reached through GetInstance.
 */
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using System.Collections.Generic;
using System.IO.BACnet;
using System.Threading.Tasks;

namespace engineeringTool.CommonProperties
{
    public class AggregationDatabaseCall
    {
        /// <summary>
        /// Shared instance, created by GetInstance on its first call and null until then.
        /// </summary>
        private static AggregationDatabaseCall instance;
        /// <summary>
        /// Creates the instance on the first call and returns that same instance on every later
        /// call.
        /// </summary>
        public static AggregationDatabaseCall GetInstance()
        {
            if (instance == null)
            {
                instance = new AggregationDatabaseCall();
            }
            return instance;
        }
        /// <summary>
        /// The saved key depends on node type. For type 5 (device) parentId is the node id and id
        /// and containerId are empty. For type 9 (object) it uses melvobexId, containerId and the
        /// node id. Any other type is a container with an empty id.
        /// </summary>
        public string DesignQueryOfAggregation(TreeViewData treeViewData, string typeId, string matchValue, string plusPercentage, string minusPercentage, string delayTime, string operators, string priority, int isActive, string companyId, string siteId, string userId)
        {
            // The four key parts start empty. Each branch fills only the parts its node type uses,
            // and the AggregationLayer call always receives all four.
            string id = string.Empty;
            string containerId = string.Empty;
            string parentId = string.Empty;
            string type = string.Empty;
            if (treeViewData.property.type == 5)
            {
                parentId = treeViewData.id;
                type = ItemAggregation.DEVICE.ToString();
                id = string.Empty;
                containerId = string.Empty;
            }
            else if (treeViewData.property.type == 9)
            {
                // An object directly under a template node is saved as TEMPLATEOBJECT and any
                // other object as OBJECT. This reads parentNode, so a type 9 node must have a
                // parent set.
                if (treeViewData.parentNode.property.type == (int)EngineeringToolTreeTypeEnum.TEMPLATE)
                {
                    type = ItemAggregation.TEMPLATEOBJECT.ToString();
                }
                else
                {
                    type = ItemAggregation.OBJECT.ToString();
                }
                parentId = treeViewData.property.melvobexId;
                containerId = treeViewData.property.containerId;
                id = treeViewData.id;
            }
            else
            {
                if(treeViewData.property.type == (int)EngineeringToolTreeTypeEnum.TEMPLATE)
                {
                    type = ItemAggregation.CONTAINER.ToString();
                }
                else
                {
                    type = ItemAggregation.CONTAINER.ToString();
                }
                parentId = treeViewData.property.melvobexId;
                containerId = treeViewData.property.containerId;
                id = string.Empty;
            }
            // The literal "Operator Type" is stripped from operators before the call, so "Operator
            // Type=" becomes "=". The method only returns the string AggregationLayer builds and
            // runs nothing itself.
            return AggregationLayer.DesignBulkItemAggregation(id, containerId, parentId, type, typeId, matchValue, plusPercentage, minusPercentage, delayTime, operators.Replace("Operator Type", ""), priority, isActive, 0, companyId, siteId, userId);
        }
        /// <summary>
        /// Appends a delete statement for each object node (type 9) below treeNode and returns the
        /// extended string. It recurses only into non-object children that have children of their
        /// own. Non-object nodes get no statement, and childless non-object children are skipped.
        /// When treeNode has no children, only treeNode itself is checked, and only if it is an
        /// object. The aggregations argument is passed down but never read.
        /// </summary>
        public string DeleteAggregationAtAll(List<Aggregations> aggregations, TreeViewData treeNode, string bulkQuery)
        {
            if (treeNode.childNodes.Count > 0)
            {
                foreach (TreeViewData node in treeNode.childNodes)
                {
                    if (node.property.type == 9)
                    {
                        bulkQuery += DesignDeleteAggregation(node);
                    }
                    else if (node.childNodes.Count > 0)
                    {
                        // The recursive call returns the whole string collected so far, so its
                        // result is assigned rather than appended, which keeps earlier text from
                        // being doubled.
                        bulkQuery = DeleteAggregationAtAll(aggregations, node, bulkQuery);
                    }
                }
            }
            else
            {
                if (treeNode.property.type == 9)
                {
                    bulkQuery += DesignDeleteAggregation(treeNode);
                }
            }
            return bulkQuery;
        }
        /// <summary>
        /// A device's own rules are deleted by node id and objects by melvobexId, containerId and
        /// id. Every other node type falls through to a container delete.
        /// </summary>
        public string DesignDeleteAggregation(TreeViewData targetTreeViewData)
        {
            // Each branch returns a statement fragment, and callers join these fragments into one
            // bulk query.
            if (targetTreeViewData.property.type == (int)EngineeringToolTreeTypeEnum.DEVICE)
            {
                return AggregationLayer.DeteleDeviceAggregations(targetTreeViewData.id, ItemAggregation.DEVICE.ToString());
            }
            else if (targetTreeViewData.property.type == (int)EngineeringToolTreeTypeEnum.OBJECT)
            {
                // This uses the same template-parent test as DesignQueryOfAggregation, so the
                // delete targets the same TEMPLATEOBJECT or OBJECT key that the save wrote.
                return AggregationLayer.DeteleObjectAggregations(targetTreeViewData.property.melvobexId, targetTreeViewData.property.containerId, targetTreeViewData.id, targetTreeViewData.parentNode.property.type == (int)EngineeringToolTreeTypeEnum.TEMPLATE ? ItemAggregation.TEMPLATEOBJECT.ToString() : ItemAggregation.OBJECT.ToString());
            }
            else
            {
                return AggregationLayer.DeteleContainerAggregations(targetTreeViewData.property.melvobexId, targetTreeViewData.property.containerId, ItemAggregation.CONTAINER.ToString());
            }
        }
        /// <summary>
        /// Runs AssignAggregationAtAll on the thread pool and returns that task. The string it
        /// returns is discarded, so the only effect is the in-memory change to node.aggregations.
        /// Callers must await the task before reading those lists.
        /// </summary>
        public Task ApplyAggregationOnObject(List<Aggregations> aggregations, TreeViewData targetTreeNode, string bulkQueryData)
        {
            return Task.Run(() =>
            {
                AssignAggregationAtAll(aggregations, targetTreeNode, bulkQueryData);
            });
        }
        /// <summary>
        /// Walks the active children of treeNode. Each active object child gets a filtered list,
        /// and each active non-object child that has children is searched recursively. Inactive
        /// nodes and their whole subtrees are left untouched.
        /// </summary>
        private string AssignAggregationAtAll(List<Aggregations> aggregations, TreeViewData treeNode, string bulkQuery)
        {
            if (treeNode.childNodes.Count > 0)
            {
                foreach (TreeViewData node in treeNode.childNodes)
                {
                    if (node.status == (int)CommonEnum.STATUSENUM.ACTIVE)
                    {
                        if (node.property.type == (int)EngineeringToolTreeTypeEnum.OBJECT)
                        {
                            // Makes sure a list exists so the Count check below works on a first
                            // assignment.
                            if (node.aggregations == null)
                            {
                                node.aggregations = new List<Aggregations>();
                            }
                            // A binary object that already has aggregations keeps its list only
                            // when no BOOLEAN or STRING item is supplied. The first matching item
                            // replaces the whole list and later ones are added to it.
                            if (node.aggregations.Count > 0 && (node.objectProperty.type == BacnetObjectTypes.OBJECT_BINARY_INPUT.ToString() || node.objectProperty.type == BacnetObjectTypes.OBJECT_BINARY_VALUE.ToString() || node.objectProperty.type == BacnetObjectTypes.OBJECT_BINARY_OUTPUT.ToString()))
                            {
                                // Example: a binary value with two existing rules, given [AVERAGE,
                                // BOOLEAN, STRING], ends with [BOOLEAN, STRING]. Given only
                                // [AVERAGE], it keeps its two old rules.
                                bool replaced = false;
                                foreach (Aggregations aggregation in aggregations)
                                {
                                    if (aggregation.aggregationType == (int)AggregationTypeEnum.BOOLEAN || aggregation.aggregationType == (int)AggregationTypeEnum.STRING)
                                    {
                                        if (!replaced)
                                        {
                                            node.aggregations = new List<Aggregations>();
                                            replaced = true;
                                        }
                                        node.aggregations.Add(aggregation);
                                    }
                                }
                            }
                            else
                            {
                                // All other objects, including binary objects whose list is empty,
                                // get a fresh list built from scratch, so nothing from an earlier
                                // assignment survives.
                                node.aggregations = new List<Aggregations>();
                                foreach (Aggregations aggregation in aggregations)
                                {
                                    // Analog and multistate objects take STRING, COUNTER,
                                    // ACCUMULATE and AVERAGE, while binary objects take BOOLEAN
                                    // and STRING. For example, an analog input given [BOOLEAN,
                                    // AVERAGE, STRING] ends with [AVERAGE, STRING]. An object that
                                    // matches neither Utilities check ends with an empty list.
                                    if (Utilities.CheckAnalogAndMultistateObjectType(node.objectProperty.type))
                                    {
                                        if (aggregation.aggregationType == (int)AggregationTypeEnum.STRING || aggregation.aggregationType == (int)AggregationTypeEnum.COUNTER || aggregation.aggregationType == (int)AggregationTypeEnum.ACCUMULATE || aggregation.aggregationType == (int)AggregationTypeEnum.AVERAGE)
                                        {
                                            node.aggregations.Add(aggregation);

                                        }
                                    }
                                    if (Utilities.CheckBinaryObjectType(node.objectProperty.type))
                                    {
                                        if (aggregation.aggregationType == (int)AggregationTypeEnum.BOOLEAN || aggregation.aggregationType == (int)AggregationTypeEnum.STRING)
                                        {
                                            node.aggregations.Add(aggregation);

                                        }
                                    }
                                }
                            }
                        }
                        else if (node.childNodes.Count > 0)
                        {
                            // The result is assigned, matching DeleteAggregationAtAll, although
                            // this walk adds nothing to the string.
                            bulkQuery = AssignAggregationAtAll(aggregations, node, bulkQuery);
                        }
                    }
                }
            }
            else
            {
                // A childless start node is matched against analog and multistate types. Its list
                // is rebuilt, so a repeated call does not add the same aggregations again.
                if (treeNode.property.type == (int)EngineeringToolTreeTypeEnum.OBJECT)
                {
                    // An inactive childless start node keeps its current list unchanged.
                    if (treeNode.status == (int)CommonEnum.STATUSENUM.ACTIVE)
                    {
                        if (treeNode.aggregations != null || treeNode.aggregations == null)
                        {
                            treeNode.aggregations = new List<Aggregations>();
                            foreach (Aggregations aggregation in aggregations)
                            {
                                if (Utilities.CheckAnalogAndMultistateObjectType(treeNode.objectProperty.type))
                                {
                                    if (aggregation.aggregationType == (int)AggregationTypeEnum.STRING || aggregation.aggregationType == (int)AggregationTypeEnum.COUNTER || aggregation.aggregationType == (int)AggregationTypeEnum.ACCUMULATE || aggregation.aggregationType == (int)AggregationTypeEnum.AVERAGE)
                                    {
                                        treeNode.aggregations.Add(aggregation);
                                    }
                                }
                                if (Utilities.CheckBinaryObjectType(treeNode.objectProperty.type))
                                {
                                    if (aggregation.aggregationType == (int)AggregationTypeEnum.BOOLEAN || aggregation.aggregationType == (int)AggregationTypeEnum.STRING)
                                    {
                                        treeNode.aggregations.Add(aggregation);

                                    }
                                }
                            }
                        }
                    }
                }
            }
            // bulkQuery comes back exactly as it was received, because this walk only changes
            // lists in memory.
            return bulkQuery;
        }
        /// <summary>
        /// To delete the melvobex device aggregation
        /// </summary>
        public Task<int> MelvobexDeviceItemAggregationDelete(TreeViewData root, bool isChildDeleted)
        {
            // Runs on the thread pool. The task's result is the value SaveBulkContainer returns
            // for the combined string.
            return Task.Run(() =>
            {
                // The root's own delete comes first and its in-memory list is cleared. Children
                // are added only when isChildDeleted is true.
                string bulkQuery = DesignDeleteAggregation(root);
                root.aggregations = new List<Aggregations>();
                if (isChildDeleted)
                {
                    bulkQuery = MelvobexDeviceChildItemAggregationDelete(root, bulkQuery);
                }
                // Every collected statement is passed in this one call, so nothing is saved until
                // the whole tree has been walked.
                int saveBulkContainer = Entities.ContainerLayer.SaveBulkContainer(bulkQuery);
                return saveBulkContainer;
            });
        }
        /// <summary>
        /// To get the child item for melvobex device
        /// </summary>
        private string MelvobexDeviceChildItemAggregationDelete(TreeViewData root, string bulkQuery)
        {
            // Visits every descendant regardless of status or node type. A child with a null list
            // gets no delete statement here, but its descendants are still visited.
            foreach (TreeViewData item in root.childNodes)
            {
                if (item.aggregations != null)
                {
                    item.aggregations = new List<Aggregations>();
                    // Unlike DeleteAggregationAtAll, which only emits statements for objects, this
                    // emits one for any node type through DesignDeleteAggregation.
                    bulkQuery += DesignDeleteAggregation(item);
                }
                if (item.childNodes.Count > 0)
                {
                    bulkQuery = MelvobexDeviceChildItemAggregationDelete(item, bulkQuery);
                    // After its subtree is processed, the item's list is replaced with an empty
                    // one. A parent that started with null therefore ends with a non-null empty
                    // list.
                    item.aggregations = new List<Aggregations>();
                }
            }
            return bulkQuery;
        }
    }
}
