using System;
using Devices;
using Xunit;

namespace engineeringTool.Tests
{
    /// <summary>
    /// One Trend controller stand-in on 127.0.0.2 for the driver tests; the driver's broadcast is
    /// pointed at it. The driver (TTransport) is a single instance, so it is shared too.
    /// </summary>
    public sealed class TrendControllerFixture : IDisposable
    {
        public readonly TrendController Controller;
        public readonly TTransport Transport;
        private TrendDevice connected;

        public TrendControllerFixture()
        {
            Environment.SetEnvironmentVariable("TREND_BROADCAST_OVERRIDE", "127.0.0.2");
            Controller = TrendController.Start("127.0.0.2", 0);
            Transport = TTransport.getInstance();
            Transport.initUDPClient();
        }

        /// <summary>The discovered controller, with the TCP connection to it open.</summary>
        public TrendDevice Connected()
        {
            lock (this)
            {
                if (connected == null)
                {
                    var device = (TrendDevice)Transport.getDevicesSynchronously(true).get(0);
                    Transport.initTCPConnection(device.getIp(), device.getAvailablePort().getPort());
                    connected = device;
                }
                return connected;
            }
        }

        public void Dispose()
        {
            Transport.terminate();
            Controller.Dispose();
        }
    }

    /// <summary>
    /// The stand-in and the driver's single transport are shared by every Trend test class, so those
    /// classes run one after another in this collection.
    /// </summary>
    [CollectionDefinition("Trend controller")]
    public class TrendControllerCollection : ICollectionFixture<TrendControllerFixture>
    {
    }

    [Collection("Trend controller")]
    public class TrendDriverTests
    {
        private readonly TrendControllerFixture fixture;

        public TrendDriverTests(TrendControllerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void DiscoveryFindsTheControllerAndItsFreePort()
        {
            var devices = fixture.Transport.getDevicesSynchronously(true);

            Assert.Equal(1, devices.size());
            var device = (TrendDevice)devices.get(0);
            Assert.Equal("127.0.0.2", device.getIp());
            Assert.Equal(4, device.getLan());
            Assert.Equal(1, device.getNode());
            Assert.Equal("Trend stand-in", device.getName());
            Assert.Equal(fixture.Controller.TcpPort, device.getAvailablePort().getPort());
            Assert.Equal(11, device.getAvailablePort().getCncAddress());
        }

        [Fact]
        public void ObjectListOfAnOutstationMapsDriversBySubType()
        {
            var controller = fixture.Connected();
            var outstation = fixture.Transport.getOutstationName(controller, 4, 8);
            Assert.Equal("AHU Controller", outstation.getName());
            Assert.Equal(2.05, outstation.getDeviceSpecifications().getSoftwareIssueNumber(), 6);

            var objects = fixture.Transport.getObjectsList(controller, outstation);

            Assert.Equal(7, objects.size());
            var first = (TrendObject)objects.get(0);
            Assert.Same(TObjectType.analogValue, first.gettObjectType());
            Assert.Equal("Setpoint", first.getName());
            // Drivers: Y=1 is a binary output, Y=2 an analog output; schedule Y=0 a binary schedule.
            Assert.Same(TObjectType.binaryOutput, ((TrendObject)objects.get(4)).gettObjectType());
            Assert.Same(TObjectType.analogOutput, ((TrendObject)objects.get(5)).gettObjectType());
            Assert.Equal(2, ((TrendObject)objects.get(5)).getInstanceNumber());
            Assert.Same(TObjectType.binaryTimeSchedule, ((TrendObject)objects.get(6)).gettObjectType());
        }

        [Fact]
        public void ObjectPropertiesGiveValueUnitsRangeAndBinaryStates()
        {
            var controller = fixture.Connected();
            var outstation = fixture.Transport.getOutstationName(controller, 4, 8);

            var sensor = fixture.Transport.getObjectProperties(controller, outstation, new TObjectIdentifier(TObjectType.analogInput, 1));
            Assert.Equal("Room Temp", sensor.getName());
            Assert.Equal("21.50", sensor.getPresentValue());
            Assert.Equal("degC", sensor.getUnits());
            Assert.Equal("50.00", sensor.getTopRange());
            Assert.Equal("-10.00", sensor.getBottomRange());

            // A digital input reports its state as I (on) or O (off): the driver gives "1" or "0".
            var input = fixture.Transport.getObjectProperties(controller, outstation, new TObjectIdentifier(TObjectType.binaryInput, 1));
            Assert.Equal("1", input.getPresentValue());
        }

        [Fact]
        public void AfterTheControllerDropsTheConnectionTheNextRequestConnectsAgain()
        {
            var controller = fixture.Connected();
            fixture.Controller.DropConnections();
            // Time for the driver's reader to see the end of the stream.
            System.Threading.Thread.Sleep(1000);

            var outstation = fixture.Transport.getOutstationName(controller, 4, 8);

            Assert.NotNull(outstation);
            Assert.Equal("AHU Controller", outstation.getName());
        }

        [Fact]
        public void RefusedConnectionMeansTheCncPortIsBlocked()
        {
            // Nothing listens on 127.0.0.3.
            var e = Assert.Throws<CNCBlocked>(() => fixture.Transport.initTCPConnection("127.0.0.3", fixture.Controller.TcpPort));
            Assert.Contains("refused", e.getMessage());
        }
    }
}
