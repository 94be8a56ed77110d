/*
 * Builds the payload that reports mapping changes since a given timestamp. BindModifiedMappingRoot
 * takes removed items from one snapshot of the deleted-item list and modified items from the
 * view's BACnet, mivono and melvobex trees. The tree binders walk TreeViewData nodes, pick them by
 * numeric property.type codes, and keep a node only when its lastUpdatedDateTime, parsed as a
 * long, is not less than lastDateTime parsed the same way. The DataTable binders read rows by
 * column name and assemble devices, containers, objects and aggregation lists through shared
 * helpers such as BindAggregation, GetParentContainerDevices and BindContainerDetail. Many helpers
 * catch exceptions, log them through EtLogs and return null or a partly filled result instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;

using System.Security.Authentication;

using engineeringTool.Models;
using engineeringTool.Views;
using engineeringTool.Entities;
using engineeringTool.BusinessL;
using engineeringTool.Trend;
using engineeringTool.Services;

namespace engineeringTool.Mapping
{
	/// <summary>
	/// Only static methods and no fields, so no state is kept between calls. The recursive binders
	/// fill an accumulator list that the caller passes in and then get that same list back.
	/// </summary>
	public class ModifiedMapping
	{

		#region BindModifiedMapping
		/// <summary>
		/// Builds one change root per call. The header id comes from CreateGuidForRequestHeader,
		/// site and company come from UserDetail, and title and description come from the view.
		/// After that come the removed lists and then the modified lists. lastDateTime goes through
		/// long.Parse wherever a tree node has a non-empty timestamp. It must therefore be a
		/// numeric string in the same unit as the node timestamps. A FormatException raised in the
		/// tree binders is not caught by them and leaves this method.
		/// </summary>
		public static ModifiedMappingRoot BindModifiedMapping(EngineeringToolView engineeringToolView, string lastDateTime)
		{
			ModifiedMappingRoot modifiedMappingRoot = new ModifiedMappingRoot();

			// Read once and shared by all eight removed-item binders, so every removed list is
			// filtered from the same snapshot. BindRemoveTrendDevices and BindRemoveTrendObjects
			// iterate it without a null check, so this list must not be null.
			List<DeleteItem> deletedItem = DeletedItemFromMapping.GetDeletedItem();

			modifiedMappingRoot.requestHeader = new RequestHeader { requestId = DesignJsonClass.CreateGuidForRequestHeader() };
			modifiedMappingRoot.siteId = UserDetail.GetSiteId();
			modifiedMappingRoot.description = engineeringToolView.description;
			modifiedMappingRoot.title = engineeringToolView.title;
			modifiedMappingRoot.companyId = UserDetail.GetCompanyId();

			#region deleted items

			// Each removed list keeps only the deleted items whose itemType equals its own
			// DeleteMappingItem value. The same item can therefore appear in at most the lists
			// whose type it matches.
			modifiedMappingRoot.removedBacnetDevices = BindRemovedBACnetDevice(deletedItem);

			modifiedMappingRoot.removedBacnetObjects = BindRemovedBACnetDeviceObject(deletedItem);

			modifiedMappingRoot.removedDevices = BindRemovedDevice(deletedItem);

			modifiedMappingRoot.removedContainers = BindRemovedContainer(deletedItem);

			modifiedMappingRoot.removedMelvobexObjects = BindRemovedMelvobexObject(deletedItem);

			modifiedMappingRoot.removedMivonoObjects = BindRemovedMivonoObject(deletedItem);

			modifiedMappingRoot.removedTrendDevices = BindRemoveTrendDevices(deletedItem);

			modifiedMappingRoot.removedTrendObjects = BindRemoveTrendObjects(deletedItem);

			#endregion

			#region modified item

			#region modifieTrend

			// Bind modified trend devices
			modifiedMappingRoot.modifiedTrendDevices = BindModifiedTrendDevices(engineeringToolView.observableCollectionBACnetTree, new List<ModifiedTrendDevice>(), lastDateTime);

			// Bind modified trend objects
			modifiedMappingRoot.modifiedTrendObjects = BindModifiedTrendObjects(engineeringToolView.observableCollectionBACnetTree, new List<ModifiedTrendObject>(), lastDateTime);

			#endregion

			// Bind modified bacnet device
			modifiedMappingRoot.modifiedBacnetDevices = BindModifiedBACnetDevice(engineeringToolView.observableCollectionBACnetTree, lastDateTime);

			// Bind modified bacnet object
			modifiedMappingRoot.modifiedBacnetObjects = BindModifiedBACnetDeviceObject(engineeringToolView.observableCollectionBACnetTree, new List<ModifiedBacnetObject>(), lastDateTime);

			//Bind modified mivono and melvobex devices
			modifiedMappingRoot.modifiedDevices = BindModifiedDevice(engineeringToolView.observableCollectionMivonoDeviceTree, engineeringToolView.observableCollectionMelvobexDeviceTree, lastDateTime);

			//Bind modified mivono and melvobex containers
			modifiedMappingRoot.modifiedContainers = BindModifiedContainer(engineeringToolView.observableCollectionMivonoDeviceTree, engineeringToolView.observableCollectionMelvobexDeviceTree, lastDateTime);

			#endregion

			// Lists that found nothing are returned empty rather than null, because each binder
			// above starts from a new list.
			return modifiedMappingRoot;
		}
		#endregion

		#region Bind modified bacnet devices

		#region BindModifiedBACnetDevice
		/// <summary>
		/// Looks only at top-level nodes of type -1. Each direct child is a device candidate, and
		/// each of that child's direct children with type 2 is a VNet device candidate. Nothing
		/// deeper is visited. A candidate is kept when BindBACnetDevice returns non-null and its
		/// timestamp is non-empty and not older than lastDateTime. Example with lastDateTime "100":
		/// a node stamped "100" is kept because equal passes, "99" is dropped, and a null or empty
		/// stamp is dropped.
		/// </summary>
		public static List<ModifiedBacnetDevice> BindModifiedBACnetDevice(ObservableCollection<TreeViewData> bacnetDevices, string lastDateTime)
		{
			List<ModifiedBacnetDevice> modifiedBacnetDevices = new List<ModifiedBacnetDevice>();

			if (bacnetDevices != null)
			{
				foreach (TreeViewData node in bacnetDevices)
				{
					// Type -1 marks the BACnet root group. Other top-level nodes, such as the type
					// -2 trend root read by BindModifiedTrendDevices, are passed over here.
					if (node.property.type == -1)
					{
						foreach (TreeViewData deviceItem in node.childNodes)
						{
							// The device is bound before the timestamp test. A node that fails to
							// bind is skipped whatever its timestamp, while its VNet children are
							// still examined in the block below.
							ModifiedBacnetDevice modifiedBacnetDevice = BindBACnetDevice(deviceItem);

							if (modifiedBacnetDevice != null)
							{
								// Written as "not less than", so a timestamp equal to lastDateTime
								// counts as modified. The comparison is numeric, not textual, so
								// "0100" and "100" are equal.
								if (deviceItem.lastUpdatedDateTime != null &&
										  deviceItem.lastUpdatedDateTime.Length > 0 &&
										  !(long.Parse(deviceItem.lastUpdatedDateTime) < long.Parse(lastDateTime)))
								{
									modifiedBacnetDevices.Add(modifiedBacnetDevice);
								}
							}
							// The try covers only the VNet pass. Its catch handles the
							// ArgumentNullException that Enumerable.Where raises when
							// deviceItem.childNodes is null, so such a device simply contributes
							// no VNet entries. A FormatException from long.Parse is not caught
							// here.
							try
							{

								// bind the VNet Device
								List<TreeViewData> vnetDevices = deviceItem.childNodes.Where(device => device.property.type == 2).ToList();

								// ToList returns a list, possibly empty. The Count test skips
								// devices with no type 2 children.
								if (vnetDevices != null && vnetDevices.Count > 0)
								{
									foreach (TreeViewData item in vnetDevices)
									{
										// VNet devices go through the same binder, so their
										// controllerType becomes "2", the node's numeric type as
										// text.
										ModifiedBacnetDevice modifiedBacnetVnetDevice = BindBACnetDevice(item);
										if (modifiedBacnetVnetDevice != null)
										{
											if (item.lastUpdatedDateTime != null &&
												item.lastUpdatedDateTime.Length > 0 &&
												!(long.Parse(item.lastUpdatedDateTime) < long.Parse(lastDateTime)))
											{
												modifiedBacnetDevices.Add(modifiedBacnetVnetDevice);
											}
										}
									}
								}
							}
							catch (ArgumentNullException breakException)
							{
								// Only the message is logged, and the loop continues with the next
								// device under the same root.
								EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + breakException.Message);
							}
						}
					}
				}
			}

			return modifiedBacnetDevices;
		}
		#endregion

		#region Private BindBACnetDevice
		/// <summary>
		/// Copies address, ids, name, properties and port of one tree node into a
		/// ModifiedBacnetDevice that is always marked active. controllerType and deviceId are the
		/// node's values converted to text. Any exception, for example a null property or
		/// objectProperty, is logged and null is returned, which makes the caller skip the node.
		/// </summary>
		private static ModifiedBacnetDevice BindBACnetDevice(TreeViewData deviceItem)
		{
			try
			{
				ModifiedBacnetDevice modifiedBacnetDevice = new ModifiedBacnetDevice();
				modifiedBacnetDevice.ip = deviceItem.property.ipAddress;
				modifiedBacnetDevice.bacnetAddress = (deviceItem.strBacnetAddress);
				modifiedBacnetDevice.bacnetDeviceClientId = deviceItem.id;
				modifiedBacnetDevice.controllerType = deviceItem.property.type.ToString();
				modifiedBacnetDevice.deviceId = deviceItem.deviceId.ToString();
				modifiedBacnetDevice.deviceName = deviceItem.headerName;
				modifiedBacnetDevice.deviceProperties = deviceItem.objectProperty.itemProperties;
				modifiedBacnetDevice.isActive = true;
				modifiedBacnetDevice.portNumber = deviceItem.portNo;

				return modifiedBacnetDevice;
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}

			return null;
		}
		#endregion

		#endregion

		#region Bind modified bacnet device objects

		#region BindModifiedBACnetDeviceObject

		/// <summary>
		/// Depth-first over the whole tree. It collects nodes whose type equals BACnetDeviceObject
		/// and whose timestamp is not older than lastDateTime. The accumulator is passed in and
		/// returned, and every level appends to the same instance, so callers start it with a new
		/// list. Children are visited whether or not their parent passed the timestamp test, which
		/// differs from BindModifiedTrendObjects.
		/// </summary>
		public static List<ModifiedBacnetObject> BindModifiedBACnetDeviceObject(ObservableCollection<TreeViewData> bacnetDevices, List<ModifiedBacnetObject> modifiedBacnetObjects, string lastDateTime)
		{
			if (bacnetDevices != null)
			{

				foreach (TreeViewData deviceobject in bacnetDevices)
				{
					// Object nodes are also checked for children below, so objects nested under
					// objects are still found.
					if (deviceobject.property.type == (int)DevicePropertyType.BACnetDeviceObject)
					{
						if (deviceobject.lastUpdatedDateTime != null && 
							deviceobject.lastUpdatedDateTime.Length > 0 && 
							!(long.Parse(deviceobject.lastUpdatedDateTime) < long.Parse(lastDateTime)))
						{
							// Binding runs only after the timestamp passes. A null result from a
							// failed bind is dropped, not added.
							ModifiedBacnetObject modifiedBacnetDeviceObject = BindBACnetDeviceObject(deviceobject);
							if (modifiedBacnetDeviceObject != null)
							{
								modifiedBacnetObjects.Add(modifiedBacnetDeviceObject);
							}
						}
					}
					// childNodes may be null or empty at leaves. Both cases end the descent for
					// that branch.
					if (deviceobject.childNodes != null && deviceobject.childNodes.Count > 0)
					{
						modifiedBacnetObjects = BindModifiedBACnetDeviceObject(deviceobject.childNodes, modifiedBacnetObjects, lastDateTime);
					}
				}
			}
			return modifiedBacnetObjects;
		}
		#endregion

		#region Private BindBACnetDeviceObject
		/// <summary>
		/// Builds one BACnet object entry from a tree node. Any parse or null failure is logged and
		/// yields null, and the caller then skips the object.
		/// </summary>
		private static ModifiedBacnetObject BindBACnetDeviceObject(TreeViewData deviceObjectItem)
		{
			try
			{
				ModifiedBacnetObject modifiedBacnetDeviceObject = new ModifiedBacnetObject();
				// The parent device id is formed as the text Utilities.GetIpFromIpPort returns for
				// the stored address, an underscore, and the node's deviceId. If that text is "H"
				// and deviceId is 7, the result is "H_7".
				modifiedBacnetDeviceObject.bacnetDeviceClientId = (Utilities.GetIpFromIpPort(deviceObjectItem.property.ipAddress)+"_"+ deviceObjectItem.property.deviceId);
				modifiedBacnetDeviceObject.bacnetObjectClientId = deviceObjectItem.id;
				// int.Parse rejects an empty or non-numeric objectId. The catch below then returns
				// null, unlike the table binders, which turn an empty instanceId into 0.
				modifiedBacnetDeviceObject.instanceNumber = int.Parse(deviceObjectItem.objectProperty.objectId);
				modifiedBacnetDeviceObject.objectType = Utilities.GetBacnetObjectTypeId(deviceObjectItem.objectProperty.type).ToString();
				modifiedBacnetDeviceObject.objectName = deviceObjectItem.objectProperty.objectName;
				modifiedBacnetDeviceObject.lowLimit = deviceObjectItem.objectProperty.min;
				modifiedBacnetDeviceObject.highLimit = deviceObjectItem.objectProperty.max;
				modifiedBacnetDeviceObject.presentValue = deviceObjectItem.objectProperty.value;
				modifiedBacnetDeviceObject.units = deviceObjectItem.objectProperty.unit;
				return modifiedBacnetDeviceObject;
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}

			return null;
		}
		#endregion

		#endregion

		#region Bind modified mivono and melvobex devices

		#region BindModifiedDevice
		/// <summary>
		/// Only the top level of each tree is checked, first mivono, then melvobex. Node ids with no
		/// device in DataDetail are skipped.
		/// </summary>
		public static List<ModifiedMappingDevice> BindModifiedDevice(ObservableCollection<TreeViewData> mivonoDevice, ObservableCollection<TreeViewData> melvobexDevice, string lastDateTime)
		{
			List<ModifiedMappingDevice> modifiedMappingDevices = new List<ModifiedMappingDevice>();

			if (mivonoDevice != null && mivonoDevice.Count > 0)
			{
				foreach (TreeViewData deviceGroup in mivonoDevice)
				{
					// Same "not older than lastDateTime" rule as the BACnet binders. The node id
					// is only a lookup key: every payload field is copied from the DataDetail
					// record, not from the tree node.
					if (deviceGroup.lastUpdatedDateTime != null &&
						deviceGroup.lastUpdatedDateTime.Length > 0 &&
						!(long.Parse(deviceGroup.lastUpdatedDateTime) < long.Parse(lastDateTime)))
					{
						BsmDevice bsmDevice = DataDetail.GetDevice(deviceGroup.id);

						if (bsmDevice != null)
						{
							ModifiedMappingDevice modifiedMivonoDevice = BindBsmDevice(bsmDevice);

							modifiedMappingDevices.Add(modifiedMivonoDevice);
						}

					}
				}
			}
			// Melvobex entries are appended after the mivono ones into the same list, with no
			// de-duplication across the two trees.
			if (melvobexDevice != null && melvobexDevice.Count > 0)
			{
				foreach (TreeViewData deviceGroup in melvobexDevice)
				{
					if (deviceGroup.lastUpdatedDateTime != null &&
						deviceGroup.lastUpdatedDateTime.Length > 0 &&
						!(long.Parse(deviceGroup.lastUpdatedDateTime) < long.Parse(lastDateTime)))
					{
						BsmDevice bsmDevice = DataDetail.GetDevice(deviceGroup.id);

						if (bsmDevice != null)
						{
							ModifiedMappingDevice modifiedMappingDevice = BindBsmDevice(bsmDevice);

							modifiedMappingDevices.Add(modifiedMappingDevice);
						}
					}
				}
			}

			return modifiedMappingDevices;
		}
		#endregion

		#region BindBsmDevice
		/// <summary>
		/// Maps stored device fields one to one, with bsmId going to baId. status is always 1 and
		/// isActive always true, whatever the stored record holds.
		/// </summary>
		private static ModifiedMappingDevice BindBsmDevice(BsmDevice bsmDevice)
		{
			ModifiedMappingDevice modifiedMappingDevice = new ModifiedMappingDevice();
			modifiedMappingDevice.id = bsmDevice.id;
			modifiedMappingDevice.deviceClientId = bsmDevice.deviceClientId;
			modifiedMappingDevice.deviceName = bsmDevice.name;
			modifiedMappingDevice.macId = bsmDevice.macId;
			modifiedMappingDevice.baId = bsmDevice.bsmId;
			modifiedMappingDevice.location = bsmDevice.location;
			modifiedMappingDevice.devicePort = bsmDevice.devicePort;
			modifiedMappingDevice.deviceIp = bsmDevice.deviceIp;
			modifiedMappingDevice.description = bsmDevice.description;
			modifiedMappingDevice.comment = bsmDevice.comment;
			modifiedMappingDevice.status = 1;
			modifiedMappingDevice.deviceType = bsmDevice.deviceType;
			modifiedMappingDevice.isActive = true;
			return modifiedMappingDevice;
		}
		#endregion

		#region Settings Revert
		/// <summary>
		/// Revert overload: one entry per row, with no timestamp filter. Every listed column must
		/// exist, or the DataRow indexer throws and nothing here catches it. isActive decides
		/// status and the flag. Empty or DBNull gives status 1 and true, "1" gives 1 and true, "0"
		/// gives 0 and false, "2" gives status 2 but false, and non-numeric text throws
		/// FormatException.
		/// </summary>
		public static List<ModifiedMappingDevice> BindModifiedDevice(DataTable dtDevice)
		{
			List<ModifiedMappingDevice> modifiedMappingDevices = new List<ModifiedMappingDevice>();

			if (dtDevice != null)
			{
				foreach (DataRow dtDeviceRow in dtDevice.Rows)
				{
					modifiedMappingDevices.Add(new ModifiedMappingDevice
					{
						id = dtDeviceRow["mappedId"].ToString(),
						deviceClientId = dtDeviceRow["sentinellClientId"].ToString(),
						deviceName = dtDeviceRow["deviceName"].ToString(),
						macId = dtDeviceRow["macAddress"].ToString(),
						baId = dtDeviceRow["sId"].ToString(),
						location = dtDeviceRow["locations"].ToString(),
						devicePort = dtDeviceRow["port"].ToString(),
						deviceIp = dtDeviceRow["ipAddress"].ToString(),
						description = dtDeviceRow["description"].ToString(),
						comment = dtDeviceRow["comments"].ToString(),
						status = (dtDeviceRow["isActive"].ToString().Length > 0) ? int.Parse(dtDeviceRow["isActive"].ToString()) : 1,
						deviceType = dtDeviceRow["deviceType"].ToString(),
						isActive = ((dtDeviceRow["isActive"].ToString().Length > 0) ? int.Parse(dtDeviceRow["isActive"].ToString()) == 1 ? 1 : 0 : 1) == 1 ? true : false,
						serverUrl = dtDeviceRow["serverUrl"].ToString()
					});
				}
			}

			return modifiedMappingDevices;
		}
		#endregion
		#endregion

		#region Bind modified mivono and melvobex containers

		#region BindModifiedContainer
		public static List<ModifiedMappingContainer> BindModifiedContainer(ObservableCollection<TreeViewData> mivonoDevice, ObservableCollection<TreeViewData> melvobexDevice, string lastDateTime)
		{
			List<ModifiedMappingContainer> modifiedMappingContainers = new List<ModifiedMappingContainer>();
			try
			{
			}
			catch (Exception exc)
			{
				LoggingService.Error(exc);
			}
			return modifiedMappingContainers;
		}
		#endregion

		#region BindModifiedContainer
		/// <summary>
		/// Keeps mapping rows whose createdDatetime, read as a long, is at or after lastDateTime.
		/// It reduces them to distinct container rows, skips template containers and builds one
		/// entry per row found in dtContainer. CopyToDataTable throws when no row matches, and
		/// Field&lt;long&gt; throws if the column is not a long. Both cases are caught here, so the
		/// result is an empty list.
		/// </summary>
		public static List<ModifiedMappingContainer> BindModifiedContainer(DataTable dtAggreation, DataTable dtContainer, DataTable dtMappingContainer, string lastDateTime)
		{
			List<ModifiedMappingContainer> modifiedMappingContainers = new List<ModifiedMappingContainer>();
			try
			{
				// Last updated container which also having last connected devices
				DataTable dtLastUpdatedContainer = dtMappingContainer.AsEnumerable().Where(r => r.Field<long>("createdDatetime") >= long.Parse(lastDateTime)).CopyToDataTable();
				// Distinct over all five columns, so one containerId stored under two parents, or
				// with differing isActive values, yields two grouped rows and two entries.
				DataTable groupByContainerId = dtLastUpdatedContainer.DefaultView.ToTable(true, "containerId", "parentContainerId", "containerType", 
					"isDefaultAggregation", "isActive");

				if (groupByContainerId != null)
				{
					foreach (DataRow groupItem in groupByContainerId.Rows)
					{
						// The type is compared as text against the integer value of
						// TEMPLATE_CONTAINER. Template containers are handled by
						// BindModifiedTemplateContainer instead.
						if (groupItem["containerType"].ToString() != ((int)ContainerType.TEMPLATE_CONTAINER).ToString())
						{
							// Bind Mapping device ids
							List<ModifiedAggregationOrContainerDevice> ModifiedAggregationOrContainerDevice = GetParentContainerDevices(dtMappingContainer, groupItem["containerId"].ToString());

							// Bind the container
							DataRow containerItem = BindContainerDetail(dtContainer, groupItem["containerId"].ToString());
							// Devices were gathered from the full mapping table, not just the
							// recent rows. A container with no row in dtContainer is skipped
							// without logging.
							if (containerItem != null)
							{
								// Bind the Container
								ModifiedMappingContainer ModifiedMappingContainer = BindContainer(containerItem, groupItem,
									dtAggreation,
									ModifiedAggregationOrContainerDevice);

								if (ModifiedMappingContainer != null)
								{
									modifiedMappingContainers.Add(ModifiedMappingContainer);
								}
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}
			return modifiedMappingContainers;
		}
		#endregion

		#region Private BindContainer
		/// <summary>
		/// Takes name, company and template ids from the container row, and id, type and parent
		/// from the grouped row. status is fixed at 1, and the grouped isActive is not read, unlike
		/// BindTemplateContainer. Any exception is logged and null is returned, so the caller drops
		/// the container.
		/// </summary>
		private static ModifiedMappingContainer BindContainer(DataRow containerItem, DataRow groupItem, DataTable dtAggregation, 
			List<ModifiedAggregationOrContainerDevice> ModifiedAggregationOrContainerDevice)
		{
			try
			{
				// The same flag sets isMakeAggregationDefault and is handed to every aggregation
				// built for this container.
				bool isCheckDefaultAggregation = Utilities.IsCheckDefaultAggregation(groupItem["isDefaultAggregation"].ToString());
				ModifiedMappingContainer modifiedMappingContainer = new ModifiedMappingContainer();

				modifiedMappingContainer.devices = ModifiedAggregationOrContainerDevice;
				modifiedMappingContainer.companyId = containerItem["companyId"].ToString();
				modifiedMappingContainer.containerClientId = groupItem["containerId"].ToString();
				modifiedMappingContainer.containerType = groupItem["containerType"].ToString();
				modifiedMappingContainer.name = containerItem["containerName"].ToString();
				modifiedMappingContainer.parentContainerId = groupItem["parentContainerId"].ToString();
				modifiedMappingContainer.templateClientId = containerItem["templateClientId"].ToString();
				modifiedMappingContainer.templateId = containerItem["templateId"].ToString();
				modifiedMappingContainer.status = 1;
				modifiedMappingContainer.isMakeAggregationDefault = isCheckDefaultAggregation;
				// Container aggregations are collected per device without merging by type, so two
				// devices with the same aggregation type both appear.
				modifiedMappingContainer.aggregations = GetContainerAggregationDataDeviceId(ModifiedAggregationOrContainerDevice, dtAggregation, 
					groupItem["containerId"].ToString(), isCheckDefaultAggregation, ItemAggregation.CONTAINER.ToString());

				return modifiedMappingContainer;
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}
			return null;
		}
		#endregion

		#endregion

		#region Bind modified melvobex and mivono object

		#region Bind modified melvobex object
		/// <summary>
		/// One entry per row whose deviceType matches melvobex, with no timestamp filter. An
		/// unknown column or a non-numeric isActive throws out of this method, because nothing here
		/// catches it, and the whole list is lost.
		/// </summary>
		public static List<ModifiedMelvobexObject> BindModifiedMelvobexObject(DataTable dtObjectDetail, DataTable dtAggregation)
		{
			List<ModifiedMelvobexObject> modifiedMelvobexObject = new List<ModifiedMelvobexObject>();
			if (dtObjectDetail != null)
			{
				foreach (DataRow row in dtObjectDetail.Rows)
				{
					// Only rows whose deviceType equals the MELVOBEX value, compared as text, are
					// taken.
					if (row["deviceType"].ToString() == ((int)BSMDeviceProperty.ControllerType.MELVOBEX).ToString())
					{
						// containers scans the same table for other rows of this object and
						// device. aggregations may be null when CheckObjectType rejects the object
						// type or when binding fails. An empty instanceId becomes instance 0.
						modifiedMelvobexObject.Add(new ModifiedMelvobexObject
						{
							containers = BindObjectContainers(dtObjectDetail, row["objectClientId"].ToString(), row["melvobexId"].ToString()),
							id = row["serverMappedId"].ToString(),
							deviceClientId = row["melvobexId"].ToString(),
							deviceId = row["serverDeviceId"].ToString(),
							objectClientId = row["melvobexObjectMappedClientId"].ToString(),
							bacnetObjectClientId = row["objectClientId"].ToString(),
							instanceNumber = int.Parse((row["instanceId"].ToString().Length > 0) ? row["instanceId"].ToString() : "0"),
							objectName = row["objectName"].ToString(),
							objectModifiedName = row["modifiedObjectName"].ToString(),
							objectType = Utilities.GetBacnetObjectTypeId(row["objectType"].ToString()).ToString(),
							status = int.Parse(row["isActive"].ToString()),
							objectUnit = SetObjectUnit(row["unitCategoryId"].ToString(), 
							row["unitId"].ToString()), energyUnitRateConversion = SetObjectEnergyTypeAndConversion(row["energyType"].ToString(), 
							row["conversionValue"].ToString()), 
							isUsed = Utilities.ConvertIntToBoolen(row["isUsed"].ToString()),
							objectControllerType = Utilities.GetObejctControllerType(row["objectControllerType"].ToString()),
							aggregations = BindAggregationObjectDataByObjectClientId(dtAggregation, 
							row["melvobexId"].ToString(), 
							row["containerId"].ToString(),
							row["objectClientId"].ToString(), 
							row["objectType"].ToString(), ItemAggregation.OBJECT.ToString())
						});
					}
				}
			}
			return modifiedMelvobexObject;
		}
		#endregion

		#region Bind modified mivono object
		/// <summary>
		/// Same row mapping as the melvobex binder, plus decimal place, increment, icon, read flag
		/// and limits. deviceClientId, containers and aggregations are still keyed by the
		/// melvobexId column.
		/// </summary>
		public static List<ModifiedMivonoObject> BindModifiedMivonoObject(DataTable dtObjectDetail, DataTable dtAggregation)
		{
			List<ModifiedMivonoObject> modifiedMivonoObject = new List<ModifiedMivonoObject>();
			if (dtObjectDetail != null)
			{
				foreach (DataRow row in dtObjectDetail.Rows)
				{
					// Only rows whose deviceType equals the MIVONO value, compared as text, are
					// taken. Object fields are read as in BindModifiedMelvobexObject.
					if (row["deviceType"].ToString() == ((int)BSMDeviceProperty.ControllerType.MIVONO).ToString())
					{
						// isReadable is true only when the trimmed, upper-cased oIsReadOnly equals
						// the text of IsReadOnly.YES. Blank gives false. A min or max that is
						// blank after trimming becomes 0, and any other text goes to double.Parse,
						// which throws if it is not a number.
						modifiedMivonoObject.Add(new ModifiedMivonoObject
						{
							containers = BindObjectContainers(dtObjectDetail, row["objectClientId"].ToString(), row["melvobexId"].ToString()),
							id = row["serverMappedId"].ToString(),
							deviceClientId = row["melvobexId"].ToString(),
							deviceId = row["serverDeviceId"].ToString(),
							objectClientId = row["melvobexObjectMappedClientId"].ToString(),
							bacnetObjectClientId = row["objectClientId"].ToString(),
							instanceNumber = int.Parse((row["instanceId"].ToString().Length > 0) ? row["instanceId"].ToString() : "0"),
							objectName = row["objectName"].ToString(),
							objectModifiedName = row["modifiedObjectName"].ToString(),
							objectType = Utilities.GetBacnetObjectTypeId(row["objectType"].ToString()).ToString(),
							status = int.Parse(row["isActive"].ToString()),
							objectUnit = SetObjectUnit(row["unitCategoryId"].ToString(), row["unitId"].ToString()), 
							energyUnitRateConversion = SetObjectEnergyTypeAndConversion(row["energyType"].ToString(), row["conversionValue"].ToString()), 
							isUsed = Utilities.ConvertIntToBoolen(row["isUsed"].ToString()),
							objectControllerType = Utilities.GetObejctControllerType(row["objectControllerType"].ToString()),
							aggregations = BindAggregationObjectDataByObjectClientId(dtAggregation, row["melvobexId"].ToString(), row["containerId"].ToString(),
							row["objectClientId"].ToString(), row["objectType"].ToString(), ItemAggregation.OBJECT.ToString()),
							decimalplace = row["oDecimalPlace"].ToString(),
							increment = row["oIncrementValue"].ToString(),
							objectIconName = row["objectIconName"].ToString(),
							isReadable = ((row["oIsReadOnly"].ToString().Trim(' ').Length > 0) ? (row["oIsReadOnly"].ToString().Trim(' ').ToUpper() == IsReadOnly.YES.ToString() ? 1 : 0) : 0) == 1 ? true : false,
							maxValue = (row["oMaxValue"].ToString().Trim(' ').Length > 0) ? double.Parse(row["oMaxValue"].ToString()) : 0,
							minValue = (row["oMinValue"].ToString().Trim(' ').Length > 0) ? double.Parse(row["oMinValue"].ToString()) : 0
						});
					}
				}
			}
			return modifiedMivonoObject;
		}
		#endregion
		#endregion

		#region Bind modified container within tempalte

		#region BindModifiedTemplateContainer
		/// <summary>
		/// Mirror of the table overload of BindModifiedContainer that keeps only template
		/// containers. It applies the same createdDatetime filter, distinct step and empty-result
		/// handling. Each kept container also receives its template objects, loaded per container
		/// through TemplateObjectLayer.
		/// </summary>
		public static List<ModifiedTemplateContainer> BindModifiedTemplateContainer(DataTable dtAggreation, DataTable dtContainer, DataTable dtMappingContainer, string lastDateTime)
		{
			List<ModifiedTemplateContainer> ModifiedTemplateContainers = new List<ModifiedTemplateContainer>();
			try
			{
				// Last updated template which also having last connected containers
				DataTable dtLastUpdatedContainer = dtMappingContainer.AsEnumerable().Where(filtere => filtere.Field<long>("createdDatetime") >= long.Parse(lastDateTime)).CopyToDataTable();
				DataTable groupByContainerId = dtLastUpdatedContainer.DefaultView.ToTable(true, "containerId", "parentContainerId", "containerType", 
					"isDefaultAggregation", "isActive");

				if (groupByContainerId != null)
				{
					foreach (DataRow groupItem in groupByContainerId.Rows)
					{
						// Only containers whose type text equals the TEMPLATE_CONTAINER value are
						// handled here, which is the opposite test from BindModifiedContainer.
						if (groupItem["containerType"].ToString() == ((int)ContainerType.TEMPLATE_CONTAINER).ToString())
						{
							// Bind Mapping device ids
							List<ModifiedAggregationOrContainerDevice> ModifiedAggregationOrContainerDevice = GetParentContainerDevices(dtMappingContainer, groupItem["containerId"].ToString(), groupItem["parentContainerId"].ToString());

							// Bind the template container
							DataRow containerItem = BindContainerDetail(dtContainer, groupItem["containerId"].ToString());

							// Bind the template container
							ModifiedTemplateContainer existTemplate = ModifiedTemplateContainers.Where(template => template.containerClientId == groupItem["containerId"].ToString()).FirstOrDefault();

							// New container
							if (containerItem != null && existTemplate == null)
							{

								// The existTemplate check lets only the first grouped row for a
								// containerId create an entry. Later rows for the same container,
								// for example under another parent, are ignored.
								ModifiedTemplateContainer modifiedTemplateContainer = BindTemplateContainer(containerItem, groupItem,
										dtAggreation, ModifiedAggregationOrContainerDevice);

								// A null from BindTemplateContainer means binding failed. Such a
								// container is left out, and its template objects are not loaded.
								if (modifiedTemplateContainer != null)
								{
									// Bind the template container object
									modifiedTemplateContainer.templateObjects = BindTemplateContainerObject(dtAggreation, modifiedTemplateContainer.containerClientId, ModifiedAggregationOrContainerDevice);

									ModifiedTemplateContainers.Add(modifiedTemplateContainer);
								}
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}
			return ModifiedTemplateContainers;
		}
		#endregion

		#region Private BindTemplateContainer

		/// <summary>
		/// Unlike BindContainer, status is parsed from the grouped isActive, so a non-numeric value
		/// makes this return null. Parent and template ids are not set. Aggregations come from the
		/// template variant, which keeps one entry per aggregation type.
		/// </summary>
		private static ModifiedTemplateContainer BindTemplateContainer(DataRow containerItem, DataRow groupItem, DataTable dtAggregation, List<ModifiedAggregationOrContainerDevice> ModifiedAggregationOrContainerDevice)
		{
			try
			{
				bool isCheckDefaultAggregation = Utilities.IsCheckDefaultAggregation(groupItem["isDefaultAggregation"].ToString());
				ModifiedTemplateContainer bindModifiedTemplateContainer = new ModifiedTemplateContainer();
				bindModifiedTemplateContainer.devices = ModifiedAggregationOrContainerDevice;
				bindModifiedTemplateContainer.companyId = containerItem["companyId"].ToString();
				bindModifiedTemplateContainer.containerClientId = groupItem["containerId"].ToString();
				bindModifiedTemplateContainer.containerType = groupItem["containerType"].ToString();
				bindModifiedTemplateContainer.name = containerItem["containerName"].ToString();
				bindModifiedTemplateContainer.status = int.Parse(groupItem["isActive"].ToString());
				bindModifiedTemplateContainer.isMakeAggregationDefault = isCheckDefaultAggregation;
				bindModifiedTemplateContainer.aggregations = GetTemplateContainerAggregationDataDeviceId(ModifiedAggregationOrContainerDevice, dtAggregation, 
					groupItem["containerId"].ToString(), isCheckDefaultAggregation, ItemAggregation.CONTAINER.ToString());

				return bindModifiedTemplateContainer;
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}
			return null;
		}
		#endregion

		#region Private BindTemplateContainerObject
		/// <summary>
		/// Loads the template objects for one container, with two empty filter arguments, and
		/// builds an entry for each. Each row has its own try, so a bad row is logged and skipped
		/// while the others are kept. An empty instanceId counts as a bad row here, because
		/// int.Parse rejects it. objectType is passed on as raw text, not converted by
		/// GetBacnetObjectTypeId.
		/// </summary>
		private static List<ModifiedTemplateObject> BindTemplateContainerObject(DataTable dtAggregation, string containerId, List<ModifiedAggregationOrContainerDevice> ModifiedAggregationOrContainerDevice)
		{
			List<ModifiedTemplateObject> modifiedTemplateObjects = new List<ModifiedTemplateObject>();
			DataTable dtTemplateObjectDetails = TemplateObjectLayer.GetTemplateObjects(containerId, string.Empty, string.Empty);

			if (dtTemplateObjectDetails != null)
			{
				foreach (DataRow templateObjectRow in dtTemplateObjectDetails.Rows)
				{
					try
					{
						ModifiedTemplateObject ModifiedTemplateObject = new ModifiedTemplateObject();
						ModifiedTemplateObject.bacnetObjectClientId = templateObjectRow["objectClientId"].ToString();
						ModifiedTemplateObject.instanceNumber = int.Parse(templateObjectRow["instanceId"].ToString());
						ModifiedTemplateObject.objectClientId = templateObjectRow["melvobexObjectClientId"].ToString();
						ModifiedTemplateObject.objectModifiedName = templateObjectRow["modifiedObjectName"].ToString();
						ModifiedTemplateObject.objectName = templateObjectRow["objectName"].ToString();
						ModifiedTemplateObject.objectType = templateObjectRow["objectType"].ToString();
						ModifiedTemplateObject.objectUnit = SetObjectUnit(templateObjectRow["unitCategoryId"].ToString(), templateObjectRow["unitId"].ToString());
						ModifiedTemplateObject.energyUnitRateConversion = SetObjectEnergyTypeAndConversion(templateObjectRow["energyType"].ToString(), templateObjectRow["conversionValue"].ToString());
						ModifiedTemplateObject.status = int.Parse(templateObjectRow["isActive"].ToString());
						// Matched against every device of the container under the row's
						// containerClientId and the TEMPLATEOBJECT item type, keeping one
						// aggregation per type.
						ModifiedTemplateObject.aggregations = BindTemplateAggregationObjectData(dtAggregation, ModifiedAggregationOrContainerDevice,
							templateObjectRow["containerClientId"].ToString(),
							templateObjectRow["objectClientId"].ToString(),
							templateObjectRow["objectType"].ToString(), ItemAggregation.TEMPLATEOBJECT.ToString());

						modifiedTemplateObjects.Add(ModifiedTemplateObject);
					}
					catch (Exception exc)
					{
						EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
					}
				}
			}
			return modifiedTemplateObjects;
		}
		#endregion

		#endregion

		#region Bind revert related modified 

		#region BindRemovedBACnetDevice
		/// <summary>
		/// Keeps BACNET_DEVICE items and skips those with a null or empty client id. The object,
		/// device and container binders below do not filter empty ids.
		/// </summary>
		public static List<RemovedBacnetDevice> BindRemovedBACnetDevice(List<DeleteItem> deleteItems)
		{
			List<RemovedBacnetDevice> revertedBacnetDevices = new List<RemovedBacnetDevice>();

			if (deleteItems != null)
			{
				foreach (DeleteItem item in deleteItems)
				{
					if (item.itemType == DeleteMappingItem.BACNET_DEVICE)
					{
						if (item.itemClientId != null && item.itemClientId.Length > 0)
						{
							revertedBacnetDevices.Add(new RemovedBacnetDevice { deviceClientId = item.itemClientId });
						}
					}
				}
			}

			return revertedBacnetDevices;
		}
		#endregion

		#region BindRemovedBACnetDeviceObject
		/// <summary>
		/// One removed object per BACNET_DEVICE_OBJECT item, carrying only its client id.
		/// </summary>
		public static List<RemovedBacnetObject> BindRemovedBACnetDeviceObject(List<DeleteItem> deleteItems)
		{
			List<RemovedBacnetObject> revertedBacnetObjects = new List<RemovedBacnetObject>();

			if (deleteItems != null)
			{
				foreach (DeleteItem item in deleteItems)
				{
					if (item.itemType == DeleteMappingItem.BACNET_DEVICE_OBJECT)
					{
						revertedBacnetObjects.Add(new RemovedBacnetObject { bacnetObjectClientId = item.itemClientId });
					}
				}
			}

			return revertedBacnetObjects;
		}
		#endregion

		#region BindRemovedDevice
		/// <summary>
		/// One removed device per MIVONO_MELVOBEX_DEVICE item, covering both device kinds with the
		/// same type value.
		/// </summary>
		public static List<RemovedDevice> BindRemovedDevice(List<DeleteItem> deleteItems)
		{
			List<RemovedDevice> revertedDevices = new List<RemovedDevice>();

			if (deleteItems != null)
			{
				foreach (DeleteItem item in deleteItems)
				{
					if (item.itemType == DeleteMappingItem.MIVONO_MELVOBEX_DEVICE)
					{
						revertedDevices.Add(new RemovedDevice { clientId = item.itemClientId });
					}
				}
			}

			return revertedDevices;
		}
		#endregion

		#region BindRemovedContainer
		/// <summary>
		/// Containers carry both their own client id and the owning device's client id from the
		/// deleted item.
		/// </summary>
		public static List<RemovedContainer> BindRemovedContainer(List<DeleteItem> deleteItems)
		{
			List<RemovedContainer> revertedContainers = new List<RemovedContainer>();

			if (deleteItems != null)
			{
				foreach (DeleteItem item in deleteItems)
				{
					if (item.itemType == DeleteMappingItem.MIVONO_MELVOBEX_CONTAINER)
					{
						revertedContainers.Add(new RemovedContainer { containerClientId = item.itemClientId, deviceClientId = item.itemDeviceClientId });
					}
				}
			}

			return revertedContainers;
		}
		#endregion
		#region BindRemovedMelvobexObject
		/// <summary>
		/// Melvobex objects are identified by object client id together with container client id.
		/// </summary>
		public static List<RemovedMelvobexObject> BindRemovedMelvobexObject(List<DeleteItem> deleteItems)
		{
			List<RemovedMelvobexObject> revertedMelvobexObject = new List<RemovedMelvobexObject>();

			if (deleteItems != null)
			{
				foreach (DeleteItem item in deleteItems)
				{
					if (item.itemType == DeleteMappingItem.MELVOBEX_OBJECT)
					{
						revertedMelvobexObject.Add(new RemovedMelvobexObject { clientId = item.itemClientId, containerClientId = item.itemContainerClientId });
					}
				}
			}

			return revertedMelvobexObject;
		}
		#endregion

		#region BindRemovedMivonoObject
		/// <summary>
		/// Same shape as the melvobex version, filtered on MIVONO_OBJECT.
		/// </summary>
		public static List<RemovedMivonoObject> BindRemovedMivonoObject(List<DeleteItem> deleteItems)
		{
			List<RemovedMivonoObject> revertedMivonoObject = new List<RemovedMivonoObject>();

			if (deleteItems != null)
			{
				foreach (DeleteItem item in deleteItems)
				{
					if (item.itemType == DeleteMappingItem.MIVONO_OBJECT)
					{
						revertedMivonoObject.Add(new RemovedMivonoObject { clientId = item.itemClientId, containerClientId = item.itemContainerClientId });
					}
				}
			}

			return revertedMivonoObject;
		}
		#endregion

		#endregion

		#region Bind aggregation and container helpers

		#region GetParentContainerDevices
		/// <summary>
		/// Returns one entry for every mapping row whose containerId matches, without
		/// de-duplication, so a device listed twice appears twice. The server id is read from the
		/// melvobexSeverId column. A null table throws inside the try, is logged, and an empty list
		/// is returned.
		/// </summary>
		public static List<ModifiedAggregationOrContainerDevice> GetParentContainerDevices(DataTable dataTable, string containerId, string parentContainerId = "")
		{
			List<ModifiedAggregationOrContainerDevice> containerDevices = new List<ModifiedAggregationOrContainerDevice>();
			try
			{
				foreach (DataRow deviceRow in dataTable.Rows)
				{
					if (deviceRow["containerId"].ToString() == containerId)
					{
						containerDevices.Add(new ModifiedAggregationOrContainerDevice
						{
							deviceClientId = deviceRow["melvobexId"].ToString(),
							id = deviceRow["melvobexSeverId"].ToString(),
							parentContainerId = deviceRow["parentContainerId"].ToString()
						});
					}
				}
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}
			return containerDevices;
		}
		#endregion

		#region GetContainerAggregationDataDeviceId
		/// <summary>
		/// Nested loop over devices and aggregation rows, so the cost is devices times rows. A row
		/// matches on deviceId, containerId and itemType, and each match is bound with that
		/// device's ids and the default flag. Any exception, including a null device list, turns
		/// the result into null rather than an empty list.
		/// </summary>
		public static List<ModifiedContainerOrObjectAggregation> GetContainerAggregationDataDeviceId(List<ModifiedAggregationOrContainerDevice> mappingDeviceIds, DataTable dataTable, string containerId, bool makeAggregationDefault, string type)
		{
			List<ModifiedContainerOrObjectAggregation> aggregations = new List<ModifiedContainerOrObjectAggregation>();
			try
			{
				if (dataTable != null)
				{
					foreach (ModifiedAggregationOrContainerDevice mappingDevice in mappingDeviceIds)
					{
						foreach (DataRow aggregationRow in dataTable.Rows)
						{
							if (aggregationRow["deviceId"].ToString() == mappingDevice.deviceClientId &&
								aggregationRow["containerId"].ToString() == containerId &&
								aggregationRow["itemType"].ToString() == type)
							{
								aggregations.Add(BindAggregation(aggregationRow, mappingDevice.deviceClientId, mappingDevice.id, makeAggregationDefault));
							}
						}
					}
				}
			}
			catch (Exception)
			{
				aggregations = null;
			}
			return aggregations;
		}
		#endregion

		#region GetTemplateContainerAggregationDataDeviceId
		/// <summary>
		/// Same matching as GetContainerAggregationDataDeviceId, but only the first row per typeId
		/// is kept across all devices. If devices A and B both have typeId 3, one entry bound with
		/// A's ids results. An empty typeId counts as 0, and a non-numeric one makes the lookup
		/// throw once the list is non-empty, so null is returned.
		/// </summary>
		public static List<ModifiedContainerOrObjectAggregation> GetTemplateContainerAggregationDataDeviceId(List<ModifiedAggregationOrContainerDevice> mappingDeviceIds, DataTable dataTable, string containerId, bool makeAggregationDefault, string type)
		{
			List<ModifiedContainerOrObjectAggregation> aggregations = new List<ModifiedContainerOrObjectAggregation>();
			try
			{
				if (dataTable != null)
				{
					foreach (ModifiedAggregationOrContainerDevice mappingDevice in mappingDeviceIds)
					{
						foreach (DataRow aggregationRow in dataTable.Rows)
						{
							if (aggregationRow["deviceId"].ToString() == mappingDevice.deviceClientId &&
								aggregationRow["containerId"].ToString() == containerId &&
								aggregationRow["itemType"].ToString() == type)
							{
								// Add each aggregation type only once
								ModifiedContainerOrObjectAggregation existAggregation = aggregations.Where(agg => agg.aggregationType == int.Parse((aggregationRow["typeId"].ToString().Length > 0) ? aggregationRow["typeId"].ToString() : "0")).FirstOrDefault();
								if (existAggregation == null)
								{
									aggregations.Add(BindAggregation(aggregationRow, mappingDevice.deviceClientId, mappingDevice.id, makeAggregationDefault));
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				aggregations = null;
			}
			return aggregations;
		}
		#endregion

		#region BindDeviceAggregationDataDeviceId
		/// <summary>
		/// Device-level aggregations: rows are matched on device and item type only, with no
		/// container filter, and the default flag is always false.
		/// </summary>
		public static List<ModifiedContainerOrObjectAggregation> BindDeviceAggregationDataDeviceId(DataTable dataTable, string deviceClientId, string deviceId, string type)
		{
			List<ModifiedContainerOrObjectAggregation> aggregations = new List<ModifiedContainerOrObjectAggregation>();
			try
			{
				if (dataTable != null)
				{
					foreach (DataRow aggregationRow in dataTable.Rows)
					{
						if (aggregationRow["deviceId"].ToString() == deviceClientId.ToString() && aggregationRow["itemType"].ToString() == type.ToString())
						{
							aggregations.Add(BindAggregation(aggregationRow, deviceClientId, deviceId, false));
						}
					}
				}
			}
			catch (Exception)
			{
				aggregations = null;
			}
			return aggregations;
		}
		#endregion

		#region BindAggregationContainerDevices
		/// <summary>
		/// Plain field setter with empty-string defaults. The aggregation binders call it with
		/// empty clientId and parent.
		/// </summary>
		public static ModifiedAggregationOrContainerDevice BindAggregationContainerDevices(string deviceClientId = "", string deviceId = "", string clientId = "", string parentContainerId = "")
		{
			ModifiedAggregationOrContainerDevice aggregationDevice = new ModifiedAggregationOrContainerDevice();
			try
			{
				aggregationDevice.clientId = clientId;
				aggregationDevice.parentContainerId = parentContainerId;
				aggregationDevice.deviceClientId = deviceClientId;
				aggregationDevice.id = deviceId;
			}
			catch (Exception)
			{
				aggregationDevice = null;
			}
			return aggregationDevice;
		}
		#endregion

		#region BindAggregation
		/// <summary>
		/// Each numeric column that is blank becomes 0, and a blank operator becomes an empty
		/// string. Fields are parsed in order. If one fails, for example matchValue "abc", the
		/// fields before it keep their parsed values, the later ones keep the new object's initial
		/// values, and the partly filled object is still returned, never null.
		/// </summary>
		public static ModifiedContainerOrObjectAggregation BindAggregation(DataRow item, string deviceClientId, string deviceId, bool isDefault = false)
		{
			ModifiedContainerOrObjectAggregation aggregation = new ModifiedContainerOrObjectAggregation();
			try
			{
				aggregation.devices = BindAggregationContainerDevices(deviceClientId, deviceId, "", "");
				aggregation.aggregationType = int.Parse((item["typeId"].ToString().Length > 0) ? item["typeId"].ToString() : "0");
				aggregation.matchValueWith = double.Parse((item["matchValue"].ToString().Length > 0) ? item["matchValue"].ToString() : "0");
				aggregation.minusPercentage = double.Parse((item["minusPercentage"].ToString().Length > 0) ? item["minusPercentage"].ToString() : "0");
				aggregation.plusPercentage = double.Parse((item["plusPercentage"].ToString().Length > 0) ? item["plusPercentage"].ToString() : "0");
				aggregation.delayTimeSeconds = int.Parse((item["delayTime"].ToString().Length > 0) ? item["delayTime"].ToString() : "0");
				aggregation.aggregationOperator = (item["operators"].ToString().Length > 0) ? item["operators"].ToString() : string.Empty;
				aggregation.sequenceNumber = int.Parse((item["priority"].ToString().Length > 0) ? item["priority"].ToString() : "0");
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}
			return aggregation;
		}
		#endregion

		#region SetObjectUnit
		/// <summary>
		/// Both ids are set, trimmed of spaces, only when both are non-blank. Otherwise an empty
		/// unit object is returned, never null. Null input throws inside the try and also yields
		/// the empty object.
		/// </summary>
		public static ModifiedObjectUnit SetObjectUnit(string objectUnitCategoryId, string objectUnitId)
		{
			ModifiedObjectUnit objectUnit = new ModifiedObjectUnit();
			try
			{
				if (objectUnitCategoryId.Trim(' ').Length > 0 && objectUnitId.Trim(' ').Length > 0)
				{
					objectUnit.unitId = objectUnitId.Trim(' ');
					objectUnit.unitCategoryId = objectUnitCategoryId.Trim(' ');
				}
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}
			return objectUnit;
		}
		#endregion

		#region SetObjectEnergyTypeAndConversion
		/// <summary>
		/// Both values must be non-blank. energyType is assigned before the conversion is parsed,
		/// so an unparsable conversionValue leaves energyType set and conversionValue at its
		/// initial value.
		/// </summary>
		public static ModifiedEnergyUnitRateConversion SetObjectEnergyTypeAndConversion(string energyType, string conversionValue)
		{
			ModifiedEnergyUnitRateConversion energyUnitRateConversion = new ModifiedEnergyUnitRateConversion();
			try
			{
				if (energyType.Trim(' ').Length > 0 && conversionValue.Trim(' ').Length > 0)
				{
					energyUnitRateConversion.energyType = energyType.Trim(' ');
					energyUnitRateConversion.conversionValue = double.Parse(conversionValue.ToString());
				}
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}
			return energyUnitRateConversion;
		}
		#endregion

		#region BindObjectContainers
		/// <summary>
		/// Collects the containers of one object on one device from the object table. It then keeps
		/// one entry per distinct pair of client id and server id, in first-seen order. An
		/// ArgumentNullException is swallowed without logging. Other failures are logged, and the
		/// list gathered so far is returned.
		/// </summary>
		public static List<ModifiedObjectContainer> BindObjectContainers(DataTable dataTable, string objectId, string deviceClientId)
		{
			List<ModifiedObjectContainer> objectContainers = new List<ModifiedObjectContainer>();
			try
			{
				foreach (DataRow containerRow in dataTable.Rows)
				{
					if (containerRow["objectClientId"].ToString() == objectId && containerRow["melvobexId"].ToString() == deviceClientId)
					{
						objectContainers.Add(new ModifiedObjectContainer { clientId = containerRow["containerId"].ToString(), id = containerRow["containerServerId"].ToString() });
					}
				}

				// Keep each container only once
				objectContainers = objectContainers.GroupBy(container => new { container.clientId, container.id }).Select(group => group.FirstOrDefault()).ToList();
			}
			catch (ArgumentNullException)
			{
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}
			return objectContainers;
		}
		#endregion

		#region BindAggregationObjectDataByObjectClientId
		/// <summary>
		/// Returns null, not an empty list, when the table is null, when CheckObjectType rejects
		/// the type, or when binding throws. A row matches on device, container, object and item
		/// type. Matches are bound with empty device ids and no de-duplication.
		/// </summary>
		public static List<ModifiedContainerOrObjectAggregation> BindAggregationObjectDataByObjectClientId(DataTable dtAggregation, string deviceClientId, string containerId, string objectClientId, string objectType, string type)
		{
			List<ModifiedContainerOrObjectAggregation> aggregations = null;
			try
			{
				if (dtAggregation != null)
				{
					if (Utilities.CheckObjectType(objectType))
					{
						aggregations = new List<ModifiedContainerOrObjectAggregation>();
						foreach (DataRow aggregationRow in dtAggregation.Rows)
						{
							if (aggregationRow["deviceId"].ToString() == deviceClientId.ToString() &&
								aggregationRow["containerId"].ToString() == containerId.ToString() &&
								aggregationRow["objectId"].ToString() == objectClientId.ToString() &&
								aggregationRow["itemType"].ToString() == type.ToString())
							{
								aggregations.Add(BindAggregation(aggregationRow, string.Empty, string.Empty, false));
							}
						}
					}
				}
			}
			catch (Exception)
			{
				aggregations = null;
			}
			return aggregations;
		}
		#endregion

		#region BindTemplateAggregationObjectData
		/// <summary>
		/// Template counterpart of BindAggregationObjectDataByObjectClientId. It checks the type
		/// with CheckObjectTypeId, since the type is raw text here, matches per container device,
		/// and keeps only the first aggregation of each typeId across devices. It has the same
		/// null-on-failure behaviour.
		/// </summary>
		public static List<ModifiedContainerOrObjectAggregation> BindTemplateAggregationObjectData(DataTable dtAggregation, List<ModifiedAggregationOrContainerDevice> modifiedAggregationOrContainerDevices, string containerId, string objectClientId, string objectType, string type)
		{
			List<ModifiedContainerOrObjectAggregation> aggregations = null;
			try
			{
				if (dtAggregation != null)
				{
					if (Utilities.CheckObjectTypeId(objectType))
					{
						aggregations = new List<ModifiedContainerOrObjectAggregation>();
						foreach (ModifiedAggregationOrContainerDevice containerDevice in modifiedAggregationOrContainerDevices)
						{
							foreach (DataRow aggregationRow in dtAggregation.Rows)
							{
								if (aggregationRow["deviceId"].ToString() == containerDevice.deviceClientId.ToString() &&
									aggregationRow["containerId"].ToString() == containerId.ToString() &&
									aggregationRow["objectId"].ToString() == objectClientId.ToString() &&
									aggregationRow["itemType"].ToString() == type.ToString())
								{
									// Add each aggregation type only once
									ModifiedContainerOrObjectAggregation existAggregation = aggregations.Where(agg => agg.aggregationType == int.Parse((aggregationRow["typeId"].ToString().Length > 0) ? aggregationRow["typeId"].ToString() : "0")).FirstOrDefault();
									if (existAggregation == null)
									{
										aggregations.Add(BindAggregation(aggregationRow, string.Empty, string.Empty, false));
									}
								}
							}
						}
					}
				}
			}
			catch (Exception)
			{
				aggregations = null;
			}
			return aggregations;
		}
		#endregion

		#region BindContainerDetail
		/// <summary>
		/// Linear scan that returns the first row whose containerClientId matches, or null. A null
		/// table is caught and logged, and it also yields null.
		/// </summary>
		public static DataRow BindContainerDetail(DataTable dataTable, string containerId)
		{
			try
			{
				foreach (DataRow containerRow in dataTable.Rows)
				{
					if (containerRow["containerClientId"].ToString() == containerId)
					{
						return containerRow;
					}
				}
			}
			catch (Exception exc)
			{
				EtLogs.WriteLine(FixStrings.TraceErrorString + Utilities.GetCurrentMethodName() + exc.Message);
			}
			return null;
		}
		#endregion

		#endregion

		#region Bind modified trend devices and objects

		#region BindModifiedTrendDevices
		/// <summary>
		/// Reads exactly three fixed levels. It takes the first top-level node of type -2, its
		/// children of type 995, and their children of type 994 or 993. It keeps the devices whose
		/// timestamp is not older than lastDateTime. The tree and the root's childNodes must not be
		/// null, because Where throws on a null source and nothing here catches it.
		/// </summary>
		private static List<ModifiedTrendDevice> BindModifiedTrendDevices(ObservableCollection<TreeViewData> observableCollectionBACnetTree, List<ModifiedTrendDevice> modifiedTrendDevice, string lastDateTime)
		{
			TreeViewData trendRoot = observableCollectionBACnetTree.Where(device => device.property.type == -2).FirstOrDefault();

			if (trendRoot != null)
			{
				List<TreeViewData> trendNetworks = trendRoot.childNodes.Where(device => device.property.type == 995).ToList();

				if (trendNetworks != null && trendNetworks.Count > 0)
				{
					foreach (TreeViewData trendNetwork in trendNetworks)
					{
						if (trendNetwork.childNodes != null)
						{
							List<TreeViewData> trendDevices = trendNetwork.childNodes.Where(device => device.property.type == 994 || device.property.type == 993).ToList();

							if (trendDevices != null && trendDevices.Count > 0)
							{
								foreach (TreeViewData trendDevice in trendDevices)
								{
									if (trendDevice.lastUpdatedDateTime != null &&
										trendDevice.lastUpdatedDateTime.Length > 0 &&
										!(long.Parse(trendDevice.lastUpdatedDateTime) < long.Parse(lastDateTime)))
									{
										// Conversion is delegated to TrendTreeProcess with an
										// empty second argument, and its result is added without a
										// null check.
										modifiedTrendDevice.Add(TrendTreeProcess.DesignModifiedTrendDevice(trendDevice, string.Empty));
									}
								}
							}
						}
					}
				}
			}

			return modifiedTrendDevice;
		}
		#endregion

		#region BindModifiedTrendObjects
		/// <summary>
		/// Recursive walk. Type 996 nodes are trend objects and are never descended into. Other
		/// nodes are descended into only when they are themselves recent. With lastDateTime 100, an
		/// object stamped 150 under a parent stamped 90 is never reached. The accumulator is shared
		/// across the recursion, as in BindModifiedBACnetDeviceObject.
		/// </summary>
		private static List<ModifiedTrendObject> BindModifiedTrendObjects(ObservableCollection<TreeViewData> observableCollectionBACnetTree, List<ModifiedTrendObject> modifiedTrendObjects, string lastDateTime)
		{
			foreach (TreeViewData node in observableCollectionBACnetTree)
			{
				if (node.property.type == 996)
				{
					if (node.lastUpdatedDateTime != null &&
						node.lastUpdatedDateTime.Length > 0 &&
						!(long.Parse(node.lastUpdatedDateTime) < long.Parse(lastDateTime)))
					{
						modifiedTrendObjects.Add(TrendTreeProcess.DesignModifiedTrendObject(node));
					}
				}
				else
				{
					if (node.lastUpdatedDateTime != null &&
						node.lastUpdatedDateTime.Length > 0 &&
						!(long.Parse(node.lastUpdatedDateTime) < long.Parse(lastDateTime)) &&
						node.childNodes != null)
					{
						modifiedTrendObjects = BindModifiedTrendObjects(node.childNodes, modifiedTrendObjects, lastDateTime);
					}
				}
			}

			return modifiedTrendObjects;
		}
		#endregion

		#endregion

		#region Bind removed trend devices and objects

		#region BindRemoveTrendDevices
		/// <summary>
		/// Keeps TREND_DEVICE items with a non-empty client id. deletedItem must be non-null,
		/// because it is iterated directly.
		/// </summary>
		private static List<RemovedTrendDevice> BindRemoveTrendDevices(List<DeleteItem> deletedItem)
		{
			List<RemovedTrendDevice> removedTrendDevices = new List<RemovedTrendDevice>();

			foreach (DeleteItem item in deletedItem)
			{
				if (item.itemType == DeleteMappingItem.TREND_DEVICE)
				{
					if (item.itemClientId != null && item.itemClientId.Length > 0)
					{
						removedTrendDevices.Add(new RemovedTrendDevice { deviceClientId = item.itemClientId });
					}
				}
			}

			return removedTrendDevices;
		}
		#endregion

		#region BindRemoveTrendObjects
		/// <summary>
		/// Each removed trend object is paired with its trend device's client id. Empty ids are not
		/// filtered here, unlike the device list above.
		/// </summary>
		private static List<RemovedTrendObject> BindRemoveTrendObjects(List<DeleteItem> deletedItem)
		{
			List<RemovedTrendObject> removedTrendObjects = new List<RemovedTrendObject>();

			foreach (DeleteItem item in deletedItem)
			{
				if (item.itemType == DeleteMappingItem.TREND_OBJECT)
				{
					removedTrendObjects.Add(new RemovedTrendObject { objectClientId = item.itemClientId, trendDeviceClientId = item.itemDeviceClientId });
				}
			}

			return removedTrendObjects;
		}
		#endregion

		#endregion
	}
}
