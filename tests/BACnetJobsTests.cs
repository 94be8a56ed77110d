/*
 * Exercises the BACnet jobs of BACnetClientProcess and BACnetScanning against the simulated
 * network, using a process subclass whose tree is a plain collection changed on whatever thread
 * calls InvokeOnTree. Device replies arrive asynchronously, so tests poll the tree with WaitFor
 * instead of asserting right after a job starts. The static helpers build a low-timeout client,
 * controller nodes and object nodes shaped like the ones discovery and the scan job produce. Each
 * process test clears the shared device store first and stops the process in a finally block, so
 * one test's devices never leak into the next.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.BACnet;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using engineeringTool.BACnet;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Services;
using Xunit;

namespace engineeringTool.Tests
{
    /// <summary>
    /// BACnetClientProcess with a BACnet tree of its own in place of the main window's, changed on the
    /// calling thread (there is no UI thread under Mono). Everything else is the program's code.
    /// </summary>
    public class TreeBACnetClientProcess : BACnetClientProcess
    {
        /// <summary>
        /// The single top node; IP devices and routers are expected directly under it, MS/TP
        /// devices under their router's node.
        /// </summary>
        public readonly TreeViewData Root = new TreeViewData { headerName = "BACnet", property = new Property { type = -1 } };
        /// <summary>
        /// Returned by the BACnetTree override below and holding only Root, so node counts in the
        /// tests come from the jobs alone.
        /// </summary>
        private readonly ObservableCollection<TreeViewData> tree = new ObservableCollection<TreeViewData>();

        public TreeBACnetClientProcess() : base(null, null)
        {
            tree.Add(Root);
        }

        protected override ObservableCollection<TreeViewData> BACnetTree
        {
            get { return tree; }
        }

        /// <summary>
        /// Runs the change at once on the calling thread, which may be the thread that received the
        /// I-Am, so WaitFor reads childNodes under a lock on the parent node.
        /// </summary>
        protected override void InvokeOnTree(ThreadStart change)
        {
            change();
        }

        /// <summary>The child of parent with that "ip:port-id" header, once the I-Ams have put it there.</summary>
        public TreeViewData WaitFor(TreeViewData parent, string header)
        {
            // Polls up to 100 times with 50 ms pauses, roughly five seconds, before failing the
            // test with the missing header.
            for (int i = 0; i < 100; i++)
            {
                TreeViewData node;
                lock (parent)
                {
                    // FirstOrDefault enumerates childNodes, hence the lock while another thread
                    // may be adding nodes.
                    node = parent.childNodes.FirstOrDefault(n => n.headerName == header);
                }
                if (node != null) return node;
                Thread.Sleep(50);
            }
            throw new Xunit.Sdk.XunitException("not in the tree: " + header);
        }
    }

    /// <summary>
    /// The BACnet jobs (discovery, object list, properties, single device, removal) against the
    /// simulated network of stubs/BACnet (BACnetNetwork.txt: A 127.0.1.10 full, B .11 without RPM and
    /// whole object list, C .12 without RPM and property list, router R .20 with MS/TP M1 and M2, D
    /// .30:47809; .99 silent). The tests share the device store and the data-file setting, so they run
    /// one after another in this collection.
    /// </summary>
    [CollectionDefinition("BACnet network", DisableParallelization = true)]
    public class BACnetNetworkCollection
    {
    }

    [Collection("BACnet network")]
    public class BACnetJobsTests
    {
        /// <summary>
        /// Controllers A, B and C and the silent address all use port 47808, the port broadcasts
        /// from Client and discovery go out on.
        /// </summary>
        private static readonly BacnetAddress A = new BacnetAddress(BacnetAddressTypes.IP, "127.0.1.10:47808");
        private static readonly BacnetAddress B = new BacnetAddress(BacnetAddressTypes.IP, "127.0.1.11:47808");
        private static readonly BacnetAddress C = new BacnetAddress(BacnetAddressTypes.IP, "127.0.1.12:47808");
        private static readonly BacnetAddress Silent = new BacnetAddress(BacnetAddressTypes.IP, "127.0.1.99:47808");

        /// <summary>Discovery (job 21) on a tree process; the caller stops it.</summary>
        private static TreeBACnetClientProcess StartDiscovery()
        {
            var process = new TreeBACnetClientProcess();
            // The device store is shared across tests, so it is emptied before discovery starts;
            // StartBACnet must return a non-null result for the test to go on.
            process.ClearDevice();
            Assert.NotNull(process.StartBACnet());
            return process;
        }

        private static BacnetClient Client()
        {
            var client = new BacnetClient(new BacnetIpUdpProtocolTransport(47808, false, false, 1472, "127.0.0.1"), 20, 1);
            client.Start();
            return client;
        }

        /// <summary>A controller node as discovery makes it, for the reads that start from one.</summary>
        private static TreeViewData ControllerNode(BacnetAddress adr, uint deviceId, int type)
        {
            return new TreeViewData
            {
                deviceId = deviceId,
                types = "OBJECT_DEVICE",
                bacnetAddress = adr,
                headerName = adr + "-" + deviceId,
                property = Utilities.SetCommanProperty(string.Empty, string.Empty, string.Empty, string.Empty, adr.ToString(), deviceId.ToString(), "47808", false, false, false, false, type, "", "", true, "", "", "", "", "")
            };
        }

        /// <summary>The object nodes of a controller from its object list, as the scan job groups them.</summary>
        private static List<TreeViewData> ObjectNodes(TreeViewData controller, IList<BacnetValue> objectList)
        {
            // The group node carries the controller's device id, address and property, from which
            // GetBacnetValueByType builds each object node's id and property.
            var group = new TreeViewData { deviceId = controller.deviceId, bacnetAddress = controller.bacnetAddress, property = controller.property };
            return BACnetScanning.GetBacnetValueByType(objectList.ToList(), group).ToList();
        }

        [Fact]
        public void DiscoveryPutsIpDevicesAtTheRootAndMstpDevicesUnderTheirRouter()
        {
            var process = StartDiscovery();
            try
            {
                // The router must appear first; its two MS/TP devices are then looked up among its
                // children, not at the root.
                var router = process.WaitFor(process.Root, "127.0.1.20:47808-2000");
                var m1 = process.WaitFor(router, "127.0.1.20:47808-5001");
                process.WaitFor(router, "127.0.1.20:47808-5002");
                foreach (string header in new[] { "127.0.1.10:47808-1001", "127.0.1.11:47808-1002", "127.0.1.12:47808-1003" })
                    Assert.Equal((int)MappingBacnetObjectTypes.NODE_UDPIP, process.WaitFor(process.Root, header).property.type);

                // D listens on 47809: a broadcast from the client's port 47808 does not reach it.
                Assert.Equal(4, process.Root.childNodes.Count);
                Assert.Equal(2, router.childNodes.Count);
                Assert.Equal((int)MappingBacnetObjectTypes.NODE_MSTP, m1.property.type);
                Assert.Equal("127.0.1.20_5001", m1.id);
                Assert.NotNull(DataDetail.GetBACnetDevice("127.0.1.20:47808-5001"));
            }
            finally
            {
                process.StopBACnet();
            }
        }

        [Fact]
        public void MstpDeviceHeardBeforeItsRouterEndsUnderTheRouter()
        {
            // A unique temp file name keeps this test's data separate from any other run.
            string file = Path.Combine(Path.GetTempPath(), "bacnet-mstp-first-" + Guid.NewGuid().ToString("N") + ".txt");
            // M1 appears in the data before its router, so its I-Am can arrive while the router is
            // not yet in the tree.
            File.WriteAllText(file, string.Join("\n",
                "device 5001 127.0.1.20:47808 mac=1 name=\"M1\"",
                "object ANALOG_INPUT:1 name=\"Room Temp\"",
                "device 2000 127.0.1.20:47808 name=\"Router R\""));
            // Points the simulation at this file; it is cleared in finally so later tests see the
            // default network again.
            Environment.SetEnvironmentVariable("BACNET_SIM_DATA", file);
            var process = StartDiscovery();
            try
            {
                var router = process.WaitFor(process.Root, "127.0.1.20:47808-2000");
                var m1 = process.WaitFor(router, "127.0.1.20:47808-5001");

                // Only the router sits at the root, so M1 was not left as a root node once its
                // router showed up.
                Assert.Single(process.Root.childNodes);
                Assert.Same(router, m1.parentNode);
                Assert.Equal((int)MappingBacnetObjectTypes.NODE_MSTP, m1.property.type);
            }
            finally
            {
                process.StopBACnet();
                Environment.SetEnvironmentVariable("BACNET_SIM_DATA", null);
                File.Delete(file);
            }
        }

        [Fact]
        public void ObjectListIsReadWholeFromAFullController()
        {
            var client = Client();
            var list = BACnetScanning.GetBacnetValue(new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, 1001), A, client);

            // A full controller returns its whole object list, 15 identifiers, in one read.
            Assert.Equal(15, list.Count);
            // RemoveIntegers turns "OBJECT_ANALOG_INPUT:3" into "OBJECT_ANALOG_INPUT:", so the
            // filter keeps only the analog inputs.
            var nodes = ObjectNodes(ControllerNode(A, 1001, 1), list.Where(v => v.Value.ToString().RemoveIntegers() == "OBJECT_ANALOG_INPUT:").ToList());
            Assert.Equal(new[] { "OBJECT_ANALOG_INPUT:1", "OBJECT_ANALOG_INPUT:2", "OBJECT_ANALOG_INPUT:3" }, nodes.Select(n => n.headerName));
            Assert.Equal("127.0.1.10_1001_3_0", nodes[2].id);
            Assert.Equal(3u, nodes[2].deviceId);
            Assert.Equal((int)MappingBacnetObjectTypes.NODE_BACNETOBJECT, nodes[2].property.type);
        }

        [Fact]
        public void ObjectListOfAControllerThatRefusesTheWholeListIsReadByCountThenOneByOne()
        {
            var client = Client();
            var list = BACnetScanning.GetBacnetValue(new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, 1002), B, client);

            // The count: the device and its six objects.
            var count = Assert.Single(list);
            // When B refuses the whole list, GetBacnetValue returns just the list length, 7, which
            // is then passed on for the indexed reads.
            Assert.Equal(7u, count.Value);
            var objects = BACnetScanning.AddBACnetValueOneByOne(client, B, 1002, (uint)count.Value);
            // The indexed reads return the device's own identifier first, then its six objects in
            // list order.
            Assert.Equal(new[] { "OBJECT_DEVICE:1002", "OBJECT_ANALOG_INPUT:1", "OBJECT_ANALOG_INPUT:2", "OBJECT_ANALOG_VALUE:1", "OBJECT_BINARY_INPUT:1", "OBJECT_BINARY_OUTPUT:1", "OBJECT_MULTI_STATE_VALUE:1" },
                objects.Select(v => v.Value.ToString()));
        }

        [Fact]
        public void ObjectListOfAnAddressThatDoesNotAnswerIsNull()
        {
            var client = Client();
            // No answer gives null, not an empty list.
            Assert.Null(BACnetScanning.GetBacnetValue(new BacnetObjectId(BacnetObjectTypes.OBJECT_DEVICE, 1), Silent, client));
        }

        [Fact]
        public void DevicePropertiesAreReadInOneRequest()
        {
            var controller = ControllerNode(A, 1001, 1);
            // A has read-property-multiple, so all properties come back together and also fill the
            // node's objectProperty.allObjectProperties.
            var properties = BACnetScanning.GetBacnetDeviceOrObjectProperties(controller, Client(), null, true);

            Assert.Equal("Plant Controller A", properties.Single(p => p.name == "Object Name").value);
            Assert.Equal("Simulated Controls", properties.Single(p => p.name == "Vendor Name").value);
            Assert.Contains("Plant Controller A", controller.objectProperty.allObjectProperties);
        }

        [Fact]
        public void ObjectPropertiesOfAControllerWithoutReadMultipleAreReadOneByOne()
        {
            var client = Client();
            var analogInput = ObjectNodes(ControllerNode(B, 1002, 1), new List<BacnetValue> { new BacnetValue(new BacnetObjectId(BacnetObjectTypes.OBJECT_ANALOG_INPUT, 1)) }).Single();

            // Set above the client's default of 1 so the assertion at the end shows that the
            // single reads restore it.
            client.Retries = 3;

            var properties = BACnetScanning.GetBacnetDeviceOrObjectProperties(analogInput, client, null, true);

            Assert.Equal("Zone Temp", properties.Single(p => p.name == "Object Name").value);
            // Present value and unit end up on the node's objectProperty as strings; the unit is
            // kept as its numeric code.
            Assert.Equal("21", analogInput.objectProperty.value);
            Assert.Equal("62", analogInput.objectProperty.unit);
            // The single reads lower Retries to 1 for their duration only.
            Assert.Equal(3, client.Retries);
        }

        [Fact]
        public void ObjectPropertiesOfAControllerWithoutPropertyListAreReadByTheDescriptions()
        {
            var analogInput = ObjectNodes(ControllerNode(C, 1003, 1), new List<BacnetValue> { new BacnetValue(new BacnetObjectId(BacnetObjectTypes.OBJECT_ANALOG_INPUT, 1)) }).Single();

            // C lacks a property list, yet the reads still return Object Identifier and Object
            // Name and fill the present value.
            var properties = BACnetScanning.GetBacnetDeviceOrObjectProperties(analogInput, Client(), null, true);

            Assert.Equal("Outside Temp", properties.Single(p => p.name == "Object Name").value);
            Assert.Contains(properties, p => p.name == "Object Identifier");
            Assert.Equal("4.5", analogInput.objectProperty.value);
        }

        [Fact]
        public async Task SingleDeviceIsAddedByItsAddressAndAnAddressWithoutDeviceIsRefused()
        {
            var process = new TreeBACnetClientProcess();
            process.ClearDevice();
            var d = new BacnetAddress(BacnetAddressTypes.IP, "127.0.1.30:47809");
            // The client is opened on D's port 47809, because D is not reachable from 47808.
            var client = process.StartBACnetSingleIP(d, 47809);
            try
            {
                // Short timeout so the two refused checks below fail fast.
                client.Timeout = 20;
                Assert.True(await process.CheckDeviceExistOnTheNetwork(client, d, 3001));
                process.AddBACnetSingleDevice(client, d, "127.0.1.30", "47809", "3001");
                var node = process.WaitFor(process.Root, "127.0.1.30:47809-3001");
                // The added node gets the same id format as discovered ones: IP and device id.
                Assert.Equal("127.0.1.30_3001", node.id);

                // An address with no device behind it is refused.
                Assert.False(await process.CheckDeviceExistOnTheNetwork(client, Silent, 1));
                // A device that answers, asked for under another id, is refused as well.
                Assert.False(await process.CheckDeviceExistOnTheNetwork(client, d, 3002));
            }
            finally
            {
                process.StopBACnet();
            }
        }

        [Fact]
        public void MstpDeviceIsAddedByItsIdUnderTheRouterItIsAskedOn()
        {
            var process = new TreeBACnetClientProcess();
            process.ClearDevice();
            var r = new BacnetAddress(BacnetAddressTypes.IP, "127.0.1.20:47808");
            try
            {
                // The router is added by its address first, so it exists as the parent for the
                // MS/TP device.
                process.AddBACnetSingleDevice(process.StartBACnetSingleIP(r, 47808), r, "127.0.1.20", "47808", "2000");
                var router = process.WaitFor(process.Root, "127.0.1.20:47808-2000");

                // What the MS/TP dialog sets before its broadcast on the router's port.
                process.mstpDeviceIP = "127.0.1.20";
                process.mstpPort = "47808";
                process.mstpDeviceId = "5002";
                // The MS/TP fields must be set before this call, which broadcasts on the router's
                // port and looks for device 5002.
                process.StartBACnetSingleMSTP(47808);

                var m2 = process.WaitFor(router, "127.0.1.20:47808-5002");
                // mstpDeviceFound reports that the wanted device answered.
                Assert.True(process.mstpDeviceFound);
                Assert.Equal((int)MappingBacnetObjectTypes.NODE_MSTP, m2.property.type);
                // Only the device asked for is added.
                Assert.Single(router.childNodes);
                // The root still holds only the router; M2 was not placed at the root as well.
                Assert.Single(process.Root.childNodes);
            }
            finally
            {
                process.StopBACnet();
            }
        }

        [Fact]
        public void RemovedDeviceLeavesTheDeviceStoreAndIsFoundAgainByTheNextDiscovery()
        {
            var process = StartDiscovery();
            try
            {
                var b = process.WaitFor(process.Root, "127.0.1.11:47808-1002");
                // RemoveDevice returns the header of the removed device and takes it out of the
                // store, while the other devices stay.
                Assert.Equal("127.0.1.11:47808-1002", process.RemoveDevice(b));
                Assert.Null(DataDetail.GetBACnetDevice("127.0.1.11:47808-1002"));
                Assert.NotNull(DataDetail.GetBACnetDevice("127.0.1.10:47808-1001"));

                // The remove handler then takes the node out of the tree; the next I-Am of the
                // device puts it back.
                process.Root.childNodes.Remove(b);
                // Discovery is started again on the same process to make B send a new I-Am.
                process.StartBACnet();
                // B comes back as a new node, not the one that was removed.
                Assert.NotSame(b, process.WaitFor(process.Root, "127.0.1.11:47808-1002"));
            }
            finally
            {
                process.StopBACnet();
            }
        }
    }
}
