using System.Linq;
using System.Threading.Tasks;
using engineeringTool.BusinessL;
using engineeringTool.Entities;
using engineeringTool.Models;
using engineeringTool.Trend;
using Xunit;

namespace engineeringTool.Tests
{
    /// <summary>
    /// The Trend jobs of the BACnet tree's Trend folder, through the program's own Trend classes, against
    /// the stand-in (LAN 4: the controller as node 1, outstation 8 "AHU Controller" with 7 objects). The
    /// program finds the controller by its broadcast, which the fixture's TREND_BROADCAST_OVERRIDE points
    /// at the stand-in. The main window is passed as null: these paths do not use it.
    /// </summary>
    [Collection("Trend controller")]
    public class TrendJobTests
    {
        private const int Lan = 4;
        private const int Outstation = 8;

        private static TrendClient client;
        private static TrendDevice controller;
        private readonly TrendControllerFixture fixture;

        public TrendJobTests(TrendControllerFixture fixture)
        {
            this.fixture = fixture;
            // No site selected: object nodes carry their plain names (TrendOnUI names them by the site).
            UserDetail.InitUserDetail();
        }

        /// <summary>Start of the Trend scan (job 28): UDP client, then the TCP link to the first free CNC port found.</summary>
        private static async Task<TrendDevice> Connected()
        {
            if (controller == null)
            {
                client = new TrendClient(null);
                Assert.NotNull(await client.TrendUDPInit());
                controller = await client.InitTCPConnection();
            }
            return controller;
        }

        private async Task<TrendDevice> AddOutstation(int node)
        {
            var device = await Connected();
            return await new TrendSignleDeviceClient().GetSingleMSTPDevice(client.GetTTransport(), device, Lan, node);
        }

        /// <summary>The outstation's node in the tree as AddTrendDevice builds it under its LAN node.</summary>
        private static TreeViewData OutstationNode(TrendOnUI trendOnUI, TrendDevice outstation)
        {
            var lanNode = new TreeViewData { property = new Property { type = (int)ControllerTypes.TREND_LOG_CHILD_NODE, lanNumber = Lan } };
            trendOnUI.ClearDeviceFromDictionary();
            return trendOnUI.BindTrendTreeViewData(lanNode, outstation, CustomEnumOfMelvobexMapping.TREND_IP_DEVICE);
        }

        [Fact]
        public async Task ScanFindsTheLanAndItsOutstations()
        {
            var device = await Connected();
            Assert.Equal(fixture.Controller.Ip, device.getIp());

            var lans = await client.GetLanNumbers(device);
            Assert.Equal(new[] { Lan }, lans);

            var outstations = await client.TrendDeviceMstpDevice(device, Lan);
            var found = Enumerable.Range(0, outstations.size()).Select(i => (TrendDevice)outstations.get(i)).ToList();
            Assert.Equal(new[] { 1, Outstation }, found.Select(o => o.getNode()));
            Assert.Equal("AHU Controller", found[1].getName());
            Assert.Equal(Lan, found[1].getLan());
        }

        [Fact]
        public async Task OutstationIsAddedByItsLanAndNumber()
        {
            var outstation = await AddOutstation(Outstation);
            Assert.Equal("AHU Controller", outstation.getName());
            Assert.NotNull(outstation.getDeviceSpecifications());

            var node = OutstationNode(new TrendOnUI(null), outstation);

            Assert.Equal("O 8 - AHU Controller", node.headerName);
            Assert.Equal(Lan, node.property.lanNumber);
            Assert.Equal(Outstation, node.otherControllerDetail.nodeNumber);
            Assert.Same(outstation, node.otherControllerDetail.trendDevice);
        }

        [Fact]
        public void OutstationsWhoseLanAndNodeDigitsJoinAlikeAreBothAdded()
        {
            var trendOnUI = new TrendOnUI(null);
            trendOnUI.ClearDeviceFromDictionary();
            System.Func<int, int, TreeViewData> bind = (lan, node) =>
            {
                var outstation = new TrendDevice();
                outstation.setName("AHU Controller");
                outstation.setIp(fixture.Controller.Ip);
                outstation.setLan(lan);
                outstation.setNode(node);
                return trendOnUI.BindTrendTreeViewData(new TreeViewData { property = new Property { type = (int)ControllerTypes.TREND_LOG_CHILD_NODE, lanNumber = lan } }, outstation, CustomEnumOfMelvobexMapping.TREND_IP_DEVICE);
            };

            Assert.NotNull(bind(2, 15));
            Assert.NotNull(bind(21, 5));
        }

        [Fact]
        public void OutstationWithoutItsControllerDetailStillShowsItsProperties()
        {
            var node = new TreeViewData { headerName = "O 8 - AHU Controller", property = new Property { lanNumber = Lan } };

            var properties = BacnetItemPropertiesBinder.GetTrendDeviceProperties(node);

            Assert.Equal("O 8 - AHU Controller", properties.deviceName);
            Assert.Equal(Lan.ToString(), properties.lanNo);
        }

        [Fact]
        public void TrendObjectWithoutANumericIdIsLeftOutOfTheChangedObjects()
        {
            var node = new TreeViewData { id = "o-1", property = new Property() };
            node.objectProperty.objectId = "S";

            Assert.Null(engineeringTool.Mapping.MappingService.DesignModifiedTrendObject(node));
        }

        [Fact]
        public async Task OutstationThatDoesNotAnswerIsNotAdded()
        {
            // Node 9 is a valid outstation number, but nothing answers for it on LAN 4.
            Assert.Null(await AddOutstation(9));
        }

        [Fact]
        public async Task ObjectScanGroupsTheObjectsByType()
        {
            var trendOnUI = new TrendOnUI(null);
            var outstation = await AddOutstation(Outstation);
            var node = OutstationNode(trendOnUI, outstation);
            var port = new ViewVCNCTrendPort { ip = controller.getIp(), lanNo = controller.getLan(), trendDevice = controller };

            var objects = await client.GetObjectFromDevice(outstation, controller);
            var models = trendOnUI.TrendDeviceObject(objects, outstation, port);
            trendOnUI.BindTrendDeviceObjectTypeInTreeViewData(node, models);

            // K, S, W, I, then the two drivers (binary and analog output) and the schedule.
            Assert.Equal(7, node.childNodes.Count);
            var analogInputs = node.childNodes.Single(t => t.headerName == Utilities.UpdateTrendObjectTypeName(TObjectType.analogInput.getType()));
            var roomTemp = Assert.Single(analogInputs.childNodes);
            Assert.Equal("Room Temp : 1", roomTemp.headerName);
            Assert.Equal("1", roomTemp.objectProperty.objectId);
            Assert.Equal(Outstation, roomTemp.otherControllerDetail.nodeNumber);
            Assert.Same(TObjectType.analogInput, roomTemp.otherControllerDetail.tObjectType);
            var fan = node.childNodes.Single(t => t.headerName == Utilities.UpdateTrendObjectTypeName(TObjectType.binaryOutput.getType())).childNodes.Single();
            Assert.Equal("Supply Fan : 1", fan.headerName);
        }

        [Fact]
        public async Task ObjectPropertiesAreReadIntoTheObjectNode()
        {
            var trendOnUI = new TrendOnUI(null);
            var outstation = await AddOutstation(Outstation);
            var node = OutstationNode(trendOnUI, outstation);
            var port = new ViewVCNCTrendPort { ip = controller.getIp(), lanNo = controller.getLan(), trendDevice = controller };
            trendOnUI.BindTrendDeviceObjectTypeInTreeViewData(node, trendOnUI.TrendDeviceObject(await client.GetObjectFromDevice(outstation, controller), outstation, port));
            var roomTemp = node.childNodes.SelectMany(t => t.childNodes).Single(o => o.objectProperty.objectName == "Room Temp");

            // As the refresh handlers do: the type from the node's type name, the instance from its id.
            var type = TObjectType.getObjectType(Utilities.GetBacnetObjectTypeId(roomTemp.objectProperty.type));
            var read = await client.GetTrendObjectProperties(roomTemp.otherControllerDetail.trendDevice, controller, type, int.Parse(roomTemp.objectProperty.objectId));
            trendOnUI.BindTrendDeviceObjectPropertiesInTreeViewData(roomTemp, read);

            Assert.Equal("21.50", roomTemp.objectProperty.value);
            Assert.Equal("degC", roomTemp.objectProperty.unit);
            Assert.Equal("50.00", roomTemp.objectProperty.max);
            Assert.Equal("-10.00", roomTemp.objectProperty.min);

            // A schedule (type 1000, no BACnet type name) is asked for as itself (Z1), not as S1.
            var schedule = node.childNodes.SelectMany(t => t.childNodes).Single(o => o.objectProperty.objectName == "Occupancy");
            type = TObjectType.getObjectType(Utilities.GetBacnetObjectTypeId(schedule.objectProperty.type));
            read = await client.GetTrendObjectProperties(schedule.otherControllerDetail.trendDevice, controller, type, int.Parse(schedule.objectProperty.objectId));
            trendOnUI.BindTrendDeviceObjectPropertiesInTreeViewData(schedule, read);
            Assert.Equal("Occupancy", schedule.objectProperty.objectName);
        }
    }
}
