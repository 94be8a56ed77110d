/*
 * Runs a console walk-through against the TTransport singleton. It starts UDP discovery,
 * synchronously collects the devices, prints each one and selects one by a fixed address match. It
 * then opens a TCP connection to that device's available port, refreshes its LAN, picks the listed
 * device whose node is 8, and prints the property set fetched for each object that device reports.
 * The listener callback only prints each device it receives.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using java;
using java.io;
using java.lang;
using java.util;

public class ClientManager : java.lang.Object, NewTDeviceListener
{
	[Signature("Ljava/util/HashMap<Ljava/lang/String;LTestTrendTCPClient;>;")]
	internal HashMap devices;

	[LineNumberTable(new byte[] { 159, 147, 136 })]
	[MethodImpl(MethodImplOptions.NoInlining)]
	public ClientManager()
	{
		this.devices = new HashMap();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		159, 157, 102, 198, 232, 71, 141, 98, 130, 127,
		0, 113, 115, 131, 115, 136, 194, 130, 119, 104,
		106, 127, 1, 113, 106, 99, 130, 98, 138, 127,
		1, 117, 108, 108, 249, 78, 2, 98, 231, 107,
		239, 104
	})]
	[Throws(new string[]
	{
		"java.io.IOException",
		"java.lang.InterruptedException"
	})]
	public static void main(string[] args)
	{
		TTransport instance = TTransport.getInstance();
		instance.initUDPClient();
		List devicesSynchronously = instance.getDevicesSynchronously(true);
		// Reading index 0 requires discovery to return at least one device; on an empty list this
		// access throws before the loop runs.
		TrendDevice trendDevice = (TrendDevice)devicesSynchronously.get(0);
		TrendDevice trendDevice2 = null;
		TrendDevice trendDevice3 = null;
		Iterator iterator = devicesSynchronously.iterator();
		TrendDevice trendDevice4;
		while (true)
		{
			if (!iterator.hasNext())
			{
				break;
			}
			trendDevice4 = (TrendDevice)iterator.next();
			PrintStream @out = java.lang.System.@out;
			string str = trendDevice4.toString();
			@out.println(str);
			// Both checks test the same address. A matching device is kept by reference in
			// trendDevice2 and copied into trendDevice3, and when several devices match, the last
			// one wins.
			if (String.instancehelper_equalsIgnoreCase(trendDevice4.getIp(), "192.168.1.99"))
			{
				trendDevice2 = trendDevice4;
			}
			if (String.instancehelper_equalsIgnoreCase(trendDevice4.getIp(), "192.168.1.99"))
			{
				trendDevice3 = new TrendDevice(trendDevice4);
			}
		}
		try
		{
			// If no device matched, trendDevice2 is still null here and the dereference fails
			// inside this try block.
			instance.initTCPConnection(trendDevice2.getIp(), trendDevice2.getAvailablePort().getPort());
			instance.refreshLan(trendDevice2);
			List list = instance.refreshIQEcoList(trendDevice2, 4);
			iterator = list.iterator();
			while (true)
			{
				if (!iterator.hasNext())
				{
					break;
				}
				TrendDevice trendDevice5 = (TrendDevice)iterator.next();
				PrintStream @out2 = java.lang.System.@out;
				string str2 = trendDevice5.toString();
				@out2.println(str2);
				// The first listed device with node 8 replaces the earlier copy as the target. If
				// none has node 8, trendDevice3 keeps the value from the discovery loop.
				if (trendDevice5.getNode() == 8)
				{
					trendDevice3 = trendDevice5;
					break;
				}
			}
			List objectsList = instance.getObjectsList(trendDevice2, trendDevice3);
			iterator = objectsList.iterator();
			while (true)
			{
				if (!iterator.hasNext())
				{
					break;
				}
				TrendObject trendObject = (TrendObject)iterator.next();
				// Each object is looked up again by its type and instance number, so what gets
				// printed is the result of getObjectProperties, not the list entry.
				TObjectIdentifier oId = new TObjectIdentifier(trendObject.gettObjectType(), trendObject.getInstanceNumber());
				TrendObject objectProperties = instance.getObjectProperties(trendDevice2, trendDevice3, oId);
				PrintStream @out3 = java.lang.System.@out;
				object obj = objectProperties;
				@out3.println(obj);
			}
		}
		catch (global::System.Exception ex)
		{
			// When the caught exception has no Java Exception mapping, it is rethrown. Otherwise
			// only its stack trace is printed and execution reaches the end marker.
			Exception exception = ByteCodeHelper.MapException<Exception>(ex, ByteCodeHelper.MapFlags.None);
			if (exception == null)
			{
				throw;
			}
			Throwable.instancehelper_printStackTrace(exception);
		}
		java.lang.System.@out.println((object)"-------End------");
	}

	[LineNumberTable(new byte[] { 112, 112 })]
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void newDevice(TrendDevice trendDevice)
	{
		PrintStream @out = java.lang.System.@out;
		string str = trendDevice.toString();
		@out.println(str);
	}
}
