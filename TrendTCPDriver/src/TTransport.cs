/*
 * Turns device requests into hex request strings, sends them over a per-IP TestTrendTCPClient and
 * parses the text replies into TrendObject, TrendDevice, DeviceSpecifications, WeeklySchedule or
 * plain strings and lists. One shared instance comes from getInstance and holds a UDP discovery
 * client and the devices map. Either initTCPConnection overload fills the map, and the
 * device-level requests read it through getDevice, so a connection must be made before those
 * calls. Most builders share one header: '82', the target node hex or '7e' when the target is on
 * another LAN, the CNC address of the local device's available port, a request type from the
 * target's specifications, an operation code, and a NODE-LAN slot. That slot is set to '3030' on
 * the same LAN or to node and LAN hex otherwise. Parse failures mostly surface as
 * NotParseableException carrying the raw reply, while list builders log and skip bad entries.
 */
using System;
using System.Runtime.CompilerServices;
using java.lang;
using java.util;
using utils;

public class TTransport : LogsHandler
{
	/// <summary>
	/// Maps a device IP string to the TestTrendTCPClient used for it. Both initTCPConnection
	/// overloads fill it, getDevice reads it, terminateDevice removes single entries and terminate
	/// empties it.
	/// </summary>
	internal HashMap devices;

	/// <summary>
	/// The single shared instance, created on the first call to either getInstance overload inside
	/// a lock on the class and never reset here, so terminate leaves it in place for reuse.
	/// </summary>
	private static TTransport tTransport;

	/// <summary>
	/// Discovery client taken from TestTrendUDPClient.getInstance in the constructor; the public
	/// UDP wrappers check it for null and then do nothing, return an empty list or report
	/// terminated.
	/// </summary>
	private TestTrendUDPClient testTrendUDPClient;

	/// <summary>
	/// Private so instances come only from getInstance. The log file name is fixed here; the path
	/// given to getInstance(string) is only printed to standard output.
	/// </summary>
	private TTransport()
		: base("TTransport.log")
	{
		this.devices = new HashMap();
		log("Constructor 32");
		this.testTrendUDPClient = TestTrendUDPClient.getInstance();
	}

	/// <summary>
	/// Connects to the first discovered device that accepts a TCP session and returns it. Discovery
	/// is refreshed on each call, devices are tried in list order and, within a device, its unused
	/// ports in order. On success the client is stored under that device's IP.
	/// </summary>
	public virtual TrendDevice initTCPConnection()
	{
		List list = this.testTrendUDPClient.getDevicesSynchronously(true);
		log(new StringBuilder().append("initTCPConnection 79--- Device--").append(list).toString());
		// One client object serves every attempt; setIp and setPort overwrite its target before
		// each init, so the stored client is this same object whichever device wins.
		TestTrendTCPClient testTrendTCPClient = new TestTrendTCPClient();
		int num = 0;
		java.lang.Exception ex = null;
		foreach (TrendDevice trendDevice in list)
		{
			testTrendTCPClient.setIp(trendDevice.getIp());
			foreach (Port port in trendDevice.getPorts())
			{
				// Ports reported as used are skipped, so a device whose ports are all used makes
				// no attempt and leaves num at 0.
				if (port.isUsed())
				{
					continue;
				}
				testTrendTCPClient.setPort(port.getPort());
				try
				{
					// Cleared before each attempt so that an exception from an earlier port does
					// not outlive a later attempt that returns without throwing.
					ex = null;
					num = (testTrendTCPClient.init() ? 1 : 0);
					// The first init that does not throw ends the port loop whether it returned
					// true or false; a false result moves on to the next device rather than to
					// this device's remaining ports.
					break;
				}
				catch (java.lang.Exception ex2)
				{
					ex = ex2;
					log(ex2);
					ex2.printStackTrace();
				}
			}
			// num is non-zero only after init returned true for this device, and that returns at
			// once, so the value left over from an earlier device is always 0 here.
			if (num != 0)
			{
				this.devices.put(trendDevice.getIp(), testTrendTCPClient);
				log(new StringBuilder().append("initTCPConnection 102--Connected Connection--").append(trendDevice.getIp()).append("--").append(testTrendTCPClient.getPort()).toString());
				return trendDevice;
			}
		}
		// When nothing connected and no exception was kept, a generic "connection refused" is
		// used. The message checks below then see only that text.
		if (num == 0 && ex == null)
		{
			ex = new java.lang.Exception("connection refused");
		}
		// Reached only with num 0 and ex set. The message is matched by substring: 'timed' maps to
		// TimedoutException, 'refused' to CNCBlocked with a note about CNC ports, and anything
		// else is logged and rethrown. Both matches need an index above 0, so a message that
		// starts with the word falls through to the rethrow.
		if (num == 0 || ex != null)
		{
			if (ex.getMessage().IndexOf("timed", StringComparison.Ordinal) > 0)
			{
				log(new StringBuilder().append("initTCPConnection 101--- ").append(ex.getMessage()).toString());
				string message = ex.getMessage();
				throw new TimedoutException(message);
			}
			// With the generic message 'connection refused', 'refused' is found at index 11, so an
			// empty discovery list or a list with no free port ends in CNCBlocked.
			if (ex.getMessage().IndexOf("refused", StringComparison.Ordinal) > 0)
			{
				log(new StringBuilder().append("initTCPConnection 104--- ").append(ex.getMessage()).append(": It seems, all cnc ports are already in use by other clients").toString());
				string message2 = new StringBuilder().append(ex.getMessage()).append(":  It seems, all cnc ports are already in use by other clients").toString();
				throw new CNCBlocked(message2);
			}
			log(ex);
			throw ex;
		}
		return null;
	}

	/// <summary>
	/// Returns the request-type segment placed after the CNC address in target-specific requests. A
	/// device without specifications makes it throw NoDeviceSpecificationsAvailable, so those
	/// requests fail before anything is sent when the specifications were never set or came back
	/// null.
	/// </summary>
	private string getWCommRequestType(TrendDevice device)
	{
		if (device.getDeviceSpecifications() != null)
		{
			return device.getDeviceSpecifications().getwCommRequestType();
		}
		string message = new StringBuilder().append("No specifications available--").append(device).toString();
		throw new NoDeviceSpecificationsAvailable(message);
	}

	/// <summary>
	/// Synchronized on the instance, like initTCPConnection(string, int), so lookups and reconnects
	/// do not interleave with a direct connect. Returns null for an IP that was never connected or
	/// was removed by terminateDevice; callers here call request methods on the result directly.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	private TestTrendTCPClient getDevice(string ip)
	{
		TestTrendTCPClient testTrendTCPClient = (TestTrendTCPClient)this.devices.get(ip);
		// A terminated client runs the discovery-based connect again. The client returned is the
		// one stored for the IP afterwards.
		if (testTrendTCPClient != null && testTrendTCPClient.isTerminated())
		{
			log(new StringBuilder().append("getDevice-- 73").append(ip).append("---------Device found but not initialized, initializing").toString());
			initTCPConnection();
			testTrendTCPClient = (TestTrendTCPClient)this.devices.get(ip);
		}
		if (testTrendTCPClient != null)
		{
			log(new StringBuilder().append("getDevice-- 76 -- Socket Status -- ").append(testTrendTCPClient.socketStatus()).toString());
		}
		else
		{
			log("getDevice-- 76 -- testTrendTCPClient not found ");
		}
		return testTrendTCPClient;
	}

	/// <summary>
	/// Normalises two-state readings for aw, ax, ay and any type whose sub type equals
	/// SubObjectType.al's: 'O' becomes '0', 'I' becomes '1' (either case), and anything else, even
	/// an empty string, becomes 'inv'. Other types pass through unchanged; writePresentValue maps
	/// the other way before sending.
	/// </summary>
	private string parsePresentValue(TObjectType tType, string presentValue)
	{
		if (tType == TObjectType.aw || tType == TObjectType.ax || tType == TObjectType.ay || tType.getSubType() == SubObjectType.al.getSubObjectType())
		{
			if (presentValue.Equals("O", StringComparison.OrdinalIgnoreCase))
			{
				presentValue = "0";
			}
			else if (presentValue.Equals("I", StringComparison.OrdinalIgnoreCase))
			{
				presentValue = "1";
			}
			else
			{
				presentValue = "inv";
			}
		}
		return presentValue;
	}

	/// <summary>
	/// Fills the '##' placeholder of the getObjectsList template with av's type code and tags the
	/// parsed entries av. Replace returns a new string, so the caller's template keeps its
	/// placeholder for the next category.
	/// </summary>
	public virtual List getKnobs(string data, TestTrendTCPClient testTrendTCPClient)
	{
		log("getKnobs---197--getting knobs");
		data = data.Replace("##", TObjectType.av.gettType());
		string objectsList = testTrendTCPClient.getObjectsList(data);
		return this.parseObjectsListResponse(objectsList, TObjectType.av);
	}

	/// <summary>
	/// Same flow as getKnobs with at's type code; entries come back tagged at.
	/// </summary>
	public virtual List getSensors(string data, TestTrendTCPClient testTrendTCPClient)
	{
		log("getSensors---204--getting sensors");
		data = data.Replace("##", TObjectType.at.gettType());
		string objectsList = testTrendTCPClient.getObjectsList(data);
		return this.parseObjectsListResponse(objectsList, TObjectType.at);
	}

	/// <summary>
	/// Same flow as getKnobs with ay's type code; entries come back tagged ay.
	/// </summary>
	public virtual List getSwitches(string data, TestTrendTCPClient testTrendTCPClient)
	{
		log("getSwitches---211--getting switches");
		data = data.Replace("##", TObjectType.ay.gettType());
		string objectsList = testTrendTCPClient.getObjectsList(data);
		return this.parseObjectsListResponse(objectsList, TObjectType.ay);
	}

	/// <summary>
	/// Same flow as getKnobs with aw's type code; entries come back tagged aw.
	/// </summary>
	public virtual List getDigitalInputs(string data, TestTrendTCPClient testTrendTCPClient)
	{
		log("getDigitalInputs---218--getting digital inputs");
		data = data.Replace("##", TObjectType.aw.gettType());
		string objectsList = testTrendTCPClient.getObjectsList(data);
		return this.parseObjectsListResponse(objectsList, TObjectType.aw);
	}

	/// <summary>
	/// Unlike the four calls above, the placeholder gets a fixed code and the '2429' segment of the
	/// template is rewritten. The reply is parsed here rather than by parseObjectsListResponse,
	/// since each entry has a second field holding a type number that picks the object type.
	/// </summary>
	public virtual List getDrivers(string data, TestTrendTCPClient testTrendTCPClient)
	{
		log("getDrivers---225--getting drivers");
		data = data.Replace("##", "44");
		data = data.Replace("2429", "242c5929");
		string objectsList = testTrendTCPClient.getObjectsList(data);
		log("getDrivers---225--getting drivers");
		ArrayList arrayList = new ArrayList();
		try
		{
			// Null or replies of 5 characters or fewer give an empty list. Entries are split on
			// '),' (the argument is a regular expression), so each entry but the last loses its
			// closing parenthesis; the last keeps it, and the type parse below removes it.
			if (objectsList != null && objectsList.Length > 5)
			{
				string[] entries = java.lang.String.instancehelper_split(objectsList, "\\),");
				foreach (string entry in entries)
				{
					try
					{
						string[] parts = java.lang.String.instancehelper_split(entry, "\\(");
						int instanceNumber = 0;
						try
						{
							// The instance number is parts[0] minus its first character; a
							// parts[0] of one marker character followed by '17' gives 17. A parse
							// failure is logged and leaves 0.
							instanceNumber = Integer.valueOf(parts[0].Substring(1)).intValue();
						}
						catch (System.Exception parseError)
						{
							log(parseError);
						}
						// Entries with instance 0, parsed or defaulted, are skipped, so an entry
						// whose number cannot be parsed produces no object.
						if (instanceNumber == 0)
						{
							continue;
						}
						string[] fields = new string[0];
						try
						{
							fields = java.lang.String.instancehelper_split(parts[1], ",");
						}
						catch (System.Exception splitError)
						{
							log(splitError);
						}
						string name = null;
						try
						{
							// The name drops the first three and the last character of the first
							// field; a 10-character field gives characters 3 to 8. On failure the
							// name stays null but the entry is still added.
							name = fields[0].Substring(3, fields[0].Length - 4);
						}
						catch (System.Exception nameError)
						{
							log(nameError);
						}
						int objectType = 0;
						try
						{
							// The type number is the second field minus two leading characters,
							// trimmed, with any ')' removed; a missing or bad field is logged and
							// leaves 0.
							string text7 = fields[1].Substring(2).Trim().Replace(")", "");
							objectType = Integer.valueOf(text7).intValue();
						}
						catch (System.Exception typeError)
						{
							log(typeError);
						}
						TrendObject trendObject = new TrendObject();
						// Type 1 gives ax, 2 to 4 give au, and every other value, including the 0
						// left by a failed parse, also gives ax.
						if (objectType == 1)
						{
							trendObject.settObjectType(TObjectType.ax);
						}
						else if (objectType == 2 || objectType == 3 || objectType == 4)
						{
							trendObject.settObjectType(TObjectType.au);
						}
						else
						{
							trendObject.settObjectType(TObjectType.ax);
						}
						trendObject.setInstanceNumber(instanceNumber);
						trendObject.setName(name);
						((List)arrayList).add(trendObject);
					}
					catch (System.Exception entryError)
					{
						log(entryError);
					}
				}
			}
			java.lang.System.@out.println(arrayList);
		}
		catch (System.Exception ex)
		{
			// An exception outside the per-entry handlers becomes NotParseableException with the
			// raw reply appended to its message.
			log(ex);
			string message = new StringBuilder().append(java.lang.Throwable.instancehelper_getMessage(ex)).append(":: Not able to parse ").append(objectsList).toString();
			throw new NotParseableException(message);
		}
		return arrayList;
	}

	/// <summary>
	/// Same template rewrite and entry parsing as getDrivers, with its own placeholder code; the
	/// type number selects az, ba or bb instead.
	/// </summary>
	public virtual List getSchedules(string data, TestTrendTCPClient testTrendTCPClient)
	{
		data = data.Replace("##", "5a");
		data = data.Replace("2429", "242c5929");
		string objectsList = testTrendTCPClient.getObjectsList(data);
		log("getSchedules---225--getting schedules");
		ArrayList arrayList = new ArrayList();
		try
		{
			if (objectsList != null && objectsList.Length > 5)
			{
				string[] entries = java.lang.String.instancehelper_split(objectsList, "\\),");
				foreach (string entry in entries)
				{
					try
					{
						string[] parts = java.lang.String.instancehelper_split(entry, "\\(");
						int instanceNumber = 0;
						try
						{
							instanceNumber = Integer.valueOf(parts[0].Substring(1)).intValue();
						}
						catch (System.Exception parseError)
						{
							log(parseError);
						}
						if (instanceNumber == 0)
						{
							continue;
						}
						string[] fields = new string[0];
						try
						{
							fields = java.lang.String.instancehelper_split(parts[1], ",");
						}
						catch (System.Exception splitError)
						{
							log(splitError);
						}
						string name = null;
						try
						{
							name = fields[0].Substring(3, fields[0].Length - 4);
						}
						catch (System.Exception nameError)
						{
							log(nameError);
						}
						int num3 = 0;
						try
						{
							string text7 = fields[1].Substring(2).Trim().Replace(")", "");
							num3 = Integer.valueOf(text7).intValue();
						}
						catch (System.Exception typeError)
						{
							log(typeError);
						}
						TrendObject trendObject = new TrendObject();
						TObjectType tType = TObjectType.bb;
						// 0 gives az, 1 gives ba, and 2 or any other value gives bb; a failed type
						// parse leaves 0 and so gives az, unlike getDrivers where it falls to ax.
						if (num3 == 0)
						{
							tType = TObjectType.az;
						}
						else if (num3 == 1)
						{
							tType = TObjectType.ba;
						}
						else if (num3 == 2)
						{
							tType = TObjectType.bb;
						}
						trendObject.settObjectType(tType);
						trendObject.setInstanceNumber(instanceNumber);
						trendObject.setName(name);
						((List)arrayList).add(trendObject);
					}
					catch (System.Exception entryError)
					{
						log(entryError);
					}
				}
			}
			java.lang.System.@out.println(arrayList);
		}
		catch (System.Exception ex)
		{
			log(ex);
			string message = new StringBuilder().append(java.lang.Throwable.instancehelper_getMessage(ex)).append(":: Not able to parse ").append(objectsList).toString();
			throw new NotParseableException(message);
		}
		return arrayList;
	}

	/// <summary>
	/// Parses the reply shared by the four simple object-list calls. Unlike getDrivers it splits
	/// entries on a bare ',' and each entry on '(' into a numbered prefix and a name part, tagging
	/// all with the given type.
	/// </summary>
	private List parseObjectsListResponse(string objectListResponse, TObjectType tObjectType)
	{
		log(new StringBuilder().append("---parseObjectsListResponse---261--").append(objectListResponse).toString());
		ArrayList arrayList = new ArrayList();
		try
		{
			// Null or replies of 4 characters or fewer give an empty list.
			if (objectListResponse != null && objectListResponse.Length > 4)
			{
				string[] array = java.lang.String.instancehelper_split(objectListResponse, ",");
				foreach (string text in array)
				{
					try
					{
						string[] array3 = java.lang.String.instancehelper_split(text, "\\(");
						java.lang.System.@out.println(new StringBuilder().append("---").append(array3[1]).append("---").append(array3[1]).toString());
						// The instance number is the prefix minus its first character; if it does
						// not parse, the NumberFormatException is logged and only this entry is
						// dropped.
						int instanceNumber = Integer.valueOf(array3[0].Substring(1)).intValue();
						// The name drops three leading and two trailing characters of the part
						// after '('; a 10-character part gives characters 3 to 7. An entry without
						// '(' or with a part shorter than 5 characters throws something other than
						// NumberFormatException, which reaches the outer handler and fails the
						// whole reply with NotParseableException.
						string name = array3[1].Substring(3, array3[1].Length - 5);
						TrendObject trendObject = new TrendObject();
						trendObject.settObjectType(tObjectType);
						trendObject.setInstanceNumber(instanceNumber);
						trendObject.setName(name);
						((List)arrayList).add(trendObject);
					}
					catch (NumberFormatException exception)
					{
						log(exception);
					}
				}
			}
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
			string message = new StringBuilder().append(java.lang.Throwable.instancehelper_getMessage(ex)).append(":: Not able to parse ").append(objectListResponse).toString();
			throw new NotParseableException(message);
		}
		return arrayList;
	}

	/// <summary>
	/// Asks the outstation at mstpOutstationNumber on lanNumber for its specifications and matches
	/// the reply to a DeviceSpecifications value. Utility.validateOutstation runs first, so an
	/// invalid number throws InvalidOutstationNumber before any request.
	/// </summary>
	public virtual DeviceSpecifications getOutstationSpecifications(TrendDevice trendDevice, int lanNumber, int mstpOutstationNumber)
	{
		log(new StringBuilder().append("Outstation--485--").append(trendDevice).toString());
		if (!Utility.validateOutstation(mstpOutstationNumber))
		{
			string message = new StringBuilder().append(mstpOutstationNumber).append(" Invalid Outstation Number").toString();
			throw new InvalidOutstationNumber(message);
		}
		DeviceSpecifications result = null;
		// Fetched before the request is built, so an IP with a terminated client is reconnected
		// first.
		TestTrendTCPClient device = this.getDevice(trendDevice.getIp());
		string text = Utility.integerToHexWithLeadingZero(mstpOutstationNumber);
		string str = Utility.integerToHexWithLeadingZero(trendDevice.getAvailablePort().getCncAddress());
		string str2 = Utility.integerToHexWithLeadingZero(lanNumber);
		// On another LAN the node byte becomes '7e' and the node and LAN move into the NODE-LAN
		// slot; on the same LAN the slot gets '3030'. This request carries no request-type
		// segment, so it works for a device without specifications.
		if (trendDevice.getLan() != lanNumber)
		{
			text = "7e";
		}
		string text2 = new StringBuilder().append("82").append(text).append(str).append("776f7305NODE-LAN83").toString();
		if (trendDevice.getLan() == lanNumber)
		{
			text2 = text2.Replace("NODE-LAN", "3030");
		}
		else
		{
			text2 = text2.Replace("NODE-LAN", new StringBuilder().append(Utility.integerToHexWithLeadingZero(mstpOutstationNumber)).append(str2).toString());
		}
		string outstationSpecifications = device.getOutstationSpecifications(text2);
		log(new StringBuilder().append("getOutstationSpecifications--335--Outstation specifications response--").append(outstationSpecifications).toString());
		try
		{
			// Null or replies of 10 characters or fewer leave the result null. Otherwise the first
			// 9 characters and the last one are cut before matching; a 30-character reply keeps
			// characters 9 to 28.
			if (outstationSpecifications != null && outstationSpecifications.Length > 10)
			{
				outstationSpecifications = outstationSpecifications.Substring(9, outstationSpecifications.Length - 10);
				result = DeviceSpecifications.getMatchedDeviceSpecification(outstationSpecifications);
			}
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
			string message2 = new StringBuilder().append(java.lang.Throwable.instancehelper_getMessage(ex)).append(":: Not able to parse ").append(outstationSpecifications).toString();
			throw new NotParseableException(message2);
		}
		log(new StringBuilder().append("---522--").append(result).toString());
		return result;
	}

	/// <summary>
	/// Tests bit addr of a hex-encoded bitmap, eight addresses per two-character byte, lowest bit
	/// first. For addr 13 the byte is characters 2 and 3 (13 / 8 * 2) and the mask is 1 &lt;&lt; 5,
	/// so the byte '20' gives true and '1f' false. A map too short for the byte throws, which the
	/// callers turn into NotParseableException.
	/// </summary>
	private bool isAddressInMap(int addr, string mstpMap)
	{
		int num = addr / 8 * 2;
		int num2 = Integer.parseInt(mstpMap.Substring(num, 2), 16) & 1 << addr % 8;
		return num2 != 0;
	}

	/// <summary>
	/// Builds a copy of trendDevice placed at lanNumber and mstpOutstationNumber, loads its
	/// specifications and then asks for its name. It costs two requests, specifications first,
	/// because the name request needs their request type; a null name reply returns null.
	/// </summary>
	public virtual TrendDevice getOutstationName(TrendDevice trendDevice, int lanNumber, int mstpOutstationNumber)
	{
		log(new StringBuilder().append("getOutstationName--323--").append(trendDevice).toString());
		if (!Utility.validateOutstation(mstpOutstationNumber))
		{
			string message = new StringBuilder().append(mstpOutstationNumber).append(" Invalid Outstation Number").toString();
			throw new InvalidOutstationNumber(message);
		}
		TrendDevice trendDevice2 = new TrendDevice(trendDevice);
		trendDevice2.setLan(lanNumber);
		trendDevice2.setNode(mstpOutstationNumber);
		// The specifications must be set before getWCommRequestType runs below; a null result here
		// makes that call throw NoDeviceSpecificationsAvailable.
		DeviceSpecifications outstationSpecifications = this.getOutstationSpecifications(trendDevice, lanNumber, mstpOutstationNumber);
		trendDevice2.setDeviceSpecifications(outstationSpecifications);
		TestTrendTCPClient device = this.getDevice(trendDevice2.getIp());
		string text = Utility.integerToHexWithLeadingZero(trendDevice2.getNode());
		string str = Utility.integerToHexWithLeadingZero(trendDevice2.getAvailablePort().getCncAddress());
		string str2 = Utility.integerToHexWithLeadingZero(lanNumber);
		// The LAN comparison uses the caller's trendDevice, not the copy, whose LAN was just set
		// to lanNumber.
		if (trendDevice.getLan() != lanNumber)
		{
			text = "7e";
		}
		string text2 = new StringBuilder().append("82").append(text).append(str).append(this.getWCommRequestType(trendDevice2)).append("6f6d05NODE-LAN5228442983").toString();
		if (trendDevice.getLan() == lanNumber)
		{
			text2 = text2.Replace("NODE-LAN", "3030");
		}
		else
		{
			text2 = text2.Replace("NODE-LAN", new StringBuilder().append(Utility.integerToHexWithLeadingZero(trendDevice2.getNode())).append(str2).toString());
		}
		string mSTPName = device.getMSTPName(text2);
		log(new StringBuilder().append("getOutstationName--335--MSTP Name response--").append(mSTPName).toString());
		try
		{
			// The name starts three characters past the start of 'D=' and ends one character
			// before the last ')'. If 'D=' is at 20 and the last ')' at 30, the name is characters
			// 23 to 28. Index errors become NotParseableException.
			if (mSTPName != null)
			{
				int nameStart = mSTPName.IndexOf("D=", StringComparison.Ordinal) + 3;
				mSTPName = mSTPName.Substring(nameStart, mSTPName.LastIndexOf(')') - 1 - nameStart);
				trendDevice2.setName(mSTPName);
			}
			else
			{
				trendDevice2 = null;
			}
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
			string message2 = new StringBuilder().append(java.lang.Throwable.instancehelper_getMessage(ex)).append(":: Not able to parse ").append(mSTPName).toString();
			throw new NotParseableException(message2);
		}
		return trendDevice2;
	}

	/// <summary>
	/// Both overloads lock on the same class object, so only one instance is created; this one also
	/// prints the given path.
	/// </summary>
	public static TTransport getInstance(string logFilePath)
	{
		lock (ikvm.@internal.ClassLiteral<TTransport>.Value)
		{
			java.lang.System.@out.println(new StringBuilder().append("logFilePath------").append(logFilePath).toString());
			if (TTransport.tTransport == null)
			{
				TTransport.tTransport = new TTransport();
			}
			return TTransport.tTransport;
		}
	}

	/// <summary>
	/// Same lazy creation as the overload above, without printing.
	/// </summary>
	public static TTransport getInstance()
	{
		lock (ikvm.@internal.ClassLiteral<TTransport>.Value)
		{
			if (TTransport.tTransport == null)
			{
				TTransport.tTransport = new TTransport();
			}
			return TTransport.tTransport;
		}
	}

	/// <summary>
	/// Starts the shared UDP client; does nothing when it is null.
	/// </summary>
	public virtual void initUDPClient()
	{
		if (this.testTrendUDPClient != null)
		{
			this.testTrendUDPClient.init();
		}
	}

	/// <summary>
	/// Forwards to the UDP client's synchronous discovery with refresh passed through; with no UDP
	/// client an empty list is returned.
	/// </summary>
	public virtual List getDevicesSynchronously(bool refresh)
	{
		int num = refresh ? 1 : 0;
		if (this.testTrendUDPClient != null)
		{
			return this.testTrendUDPClient.getDevicesSynchronously(num != 0);
		}
		return new ArrayList();
	}

	/// <summary>
	/// Passes the listener to the UDP client; with no client this code never calls it.
	/// </summary>
	public virtual void getDevicesAsynchronously(NewTDeviceListener newTDeviceListener)
	{
		if (this.testTrendUDPClient != null)
		{
			this.testTrendUDPClient.getDevicesAsynchronously(newTDeviceListener);
		}
	}

	/// <summary>
	/// Also reports true when no UDP client exists.
	/// </summary>
	public virtual bool isUDPClientTerminated()
	{
		return this.testTrendUDPClient == null || this.testTrendUDPClient.isTerminated();
	}

	/// <summary>
	/// Connects a given IP and port directly, without discovery. An unknown IP gets a new client
	/// stored before connecting, so the map keeps an entry even when the connect fails. A client
	/// that is not terminated is left untouched and the port argument is not applied.
	/// </summary>
	[MethodImpl(MethodImplOptions.Synchronized)]
	public virtual void initTCPConnection(string ip, int port)
	{
		int num = 0;
		java.lang.Exception ex = null;
		if (!this.devices.containsKey(ip))
		{
			log(new StringBuilder().append("getDevice-- 66").append(ip).append("---------Device not found, initializing").toString());
			TestTrendTCPClient value = new TestTrendTCPClient();
			this.devices.put(ip, value);
		}
		TestTrendTCPClient testTrendTCPClient = (TestTrendTCPClient)this.devices.get(ip);
		if (testTrendTCPClient.isTerminated())
		{
			log(new StringBuilder().append("getDevice-- 73").append(ip).append("---------Device found but not initialized, initializing").toString());
			try
			{
				testTrendTCPClient.setIp(ip);
				testTrendTCPClient.setPort(port);
				num = (testTrendTCPClient.init() ? 1 : 0);
			}
			catch (java.lang.Exception ex2)
			{
				ex = ex2;
				log(ex2);
				ex2.printStackTrace();
			}
		}
		// Only a caught exception raises here; an init that returns false without throwing returns
		// quietly. 'timed' and 'refused' are matched as in the discovery overload, but the
		// messages add the IP and port and the CNCBlocked text names the chosen port.
		if (num == 0 && ex != null)
		{
			if (ex.getMessage().IndexOf("timed", StringComparison.Ordinal) > 0)
			{
				log(new StringBuilder().append("initTCPConnection 101--- ").append(ex.getMessage()).append(": IP ").append(ip).append(": ").append(port).toString());
				string message = new StringBuilder().append(ex.getMessage()).append(": IP ").append(ip).append(": ").append(port).toString();
				throw new TimedoutException(message);
			}
			if (ex.getMessage().IndexOf("refused", StringComparison.Ordinal) > 0)
			{
				log(new StringBuilder().append("initTCPConnection 104--- ").append(ex.getMessage()).append(": ").append(port).append(": It seems, all cnc ports are already in use by other clients").toString());
				string message2 = new StringBuilder().append(ex.getMessage()).append(" It seems selected cnc port(").append(port).append(") is already in use by other client").toString();
				throw new CNCBlocked(message2);
			}
			log(ex);
			throw ex;
		}
	}

	/// <summary>
	/// Reads a fixed set of properties for one object into a TrendObject. The request is the common
	/// header plus the object identifier, followed by a fixed field list chosen by type; at and av
	/// share one list, and a type outside the nine handled gets no list appended.
	/// </summary>
	public virtual TrendObject getObjectProperties(TrendDevice trendDevice, TrendDevice targetDevice, TObjectIdentifier tObjectIdentifier)
	{
		string text = Utility.integerToHexWithLeadingZero(targetDevice.getNode());
		string str = Utility.integerToHexWithLeadingZero(trendDevice.getAvailablePort().getCncAddress());
		string str2 = Utility.integerToHexWithLeadingZero(targetDevice.getLan());
		if (trendDevice.getLan() != targetDevice.getLan())
		{
			text = "7e";
		}
		string text2 = new StringBuilder().append("82").append(text).append(str).append(this.getWCommRequestType(targetDevice)).append("617005NODE-LAN").append(tObjectIdentifier.getObjectIdentifier()).toString();
		if (trendDevice.getLan() == targetDevice.getLan())
		{
			text2 = text2.Replace("NODE-LAN", "3030");
		}
		else
		{
			text2 = text2.Replace("NODE-LAN", new StringBuilder().append(Utility.integerToHexWithLeadingZero(targetDevice.getNode())).append(str2).toString());
		}
		if (tObjectIdentifier.getObjectType() == TObjectType.at || tObjectIdentifier.getObjectType() == TObjectType.av)
		{
			text2 = new StringBuilder().append(text2).append("28242c252c562c632c462c522c442c502c542c422c4d2c432c4c2c232c702c782c792c402c2c2983").toString();
		}
		else if (tObjectIdentifier.getObjectType() == TObjectType.ay)
		{
			text2 = new StringBuilder().append(text2).append("28242c532c632c462c522c492c442c502c232c702c782c792c402c2c2983").toString();
		}
		else if (tObjectIdentifier.getObjectType() == TObjectType.ax)
		{
			text2 = new StringBuilder().append(text2).append("28242c592c532c53762c532c562c542c412c422c492c4d2c4b2c722c6d2c702c782c792c452c4c2c4d302c4d312c482c4e2c402c2c2983").toString();
		}
		else if (tObjectIdentifier.getObjectType() == TObjectType.au)
		{
			text2 = new StringBuilder().append(text2).append("28242c592c532c53762c532c562c542c412c422c492c4d2c4b2c722c6d2c702c782c792c452c4c2c4e2c4d302c4d312c4f2c522c402c2c2983").toString();
		}
		else if (tObjectIdentifier.getObjectType() == TObjectType.aw)
		{
			text2 = new StringBuilder().append(text2).append("28532c242c592c482c4e2c522c212c702c782c792c492c402c2c2983").toString();
		}
		else if (tObjectIdentifier.getObjectType() == TObjectType.az)
		{
			text2 = new StringBuilder().append(text2).append("28242c7e2c7e632c592c502c612c6d2c732c652c6e2c742c782c792c702c562c56632c442c402c2c2983").toString();
		}
		else if (tObjectIdentifier.getObjectType() == TObjectType.ba)
		{
			text2 = new StringBuilder().append(text2).append("28242c7e2c7e632c592c502c612c6d2c732c652c6e2c742c782c792c702c562c56632c442c672c4e2c402c2c2983").toString();
		}
		else if (tObjectIdentifier.getObjectType() == TObjectType.bb)
		{
			text2 = new StringBuilder().append(text2).append("28242c7e2c7e632c592c502c612c6d2c732c652c6e2c742c782c792c702c562c56632c442c402c2c2983").toString();
		}
		// The client is fetched after the request is built, so a missing specification fails
		// before any reconnect.
		TestTrendTCPClient device = this.getDevice(trendDevice.getIp());
		string text3 = device.getObjectProperties(text2);
		try
		{
			if (text3 != null)
			{
				// Before splitting, ',,)' is removed, quote marks next to '=' and ',' are dropped,
				// and only the text after the first '(' is used. A part $="Fan 1",V="12.5",
				// becomes $=Fan 1,V=12.5, giving the name 'Fan 1' and, for a type
				// parsePresentValue passes through, the value '12.5'.
				text3 = text3.Replace(",,)", "");
				TrendObject trendObject = new TrendObject();
				trendObject.setInstanceNumber(Integer.valueOf(tObjectIdentifier.getInstanceNumber()).intValue());
				trendObject.settObjectType(tObjectIdentifier.getObjectType());
				string[] array = java.lang.String.instancehelper_split(java.lang.String.instancehelper_split(text3.Replace("=\"", "=").Replace("\",", ","), "\\(")[1], ",");
				foreach (string text4 in array)
				{
					try
					{
						// A field without '=' makes Substring throw, which is logged and skips
						// only that field. The key '@' ends the loop, so later fields are ignored;
						// unknown keys are ignored too.
						int num2 = text4.IndexOf('=');
						string text5 = text4.Substring(0, num2);
						if (text5.Equals("@", StringComparison.OrdinalIgnoreCase))
						{
							break;
						}
						// Starts as 'inv' and keeps it only if taking the value throws.
						string text6 = "inv";
						try
						{
							text6 = text4.Substring(num2 + 1);
						}
						catch (System.Exception valueError)
						{
							log(valueError);
						}
						// 'V', 'S' and 'Sv' all set the present value, so when several are present
						// the last one read wins.
						switch (text5)
						{
						case "$":
							trendObject.setName(text6);
							break;
						case "%":
							trendObject.setUnits(text6);
							break;
						case "V":
						case "S":
						case "Sv":
							trendObject.setPresentValue(this.parsePresentValue(tObjectIdentifier.getObjectType(), text6));
							break;
						case "T":
							trendObject.setTopRange(text6);
							break;
						case "B":
							trendObject.setBottomRange(text6);
							break;
						}
					}
					catch (System.Exception fieldError)
					{
						log(fieldError);
					}
				}
				java.lang.System.@out.println(new StringBuilder().append("--->").append(text3).toString());
				return trendObject;
			}
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			string message = new StringBuilder().append(java.lang.Throwable.instancehelper_getMessage(ex)).append(":: Not able to parse ").append(text3).toString();
			throw new NotParseableException(message);
		}
		// A null reply returns null instead of an object.
		return null;
	}

	/// <summary>
	/// Collects objects of six categories from the target through one shared template whose '##'
	/// each category fills in. Each category runs in its own try, so a failing one is logged while
	/// the others still contribute; results follow the order knobs, sensors, switches, digital
	/// inputs, drivers, schedules. A missing specification on targetDevice throws before any
	/// category runs.
	/// </summary>
	public virtual List getObjectsList(TrendDevice trendDevice, TrendDevice targetDevice)
	{
		log("getObjectsList 181-- getting Objects List");
		TestTrendTCPClient device = this.getDevice(trendDevice.getIp());
		string text = Utility.integerToHexWithLeadingZero(targetDevice.getNode());
		string str = Utility.integerToHexWithLeadingZero(trendDevice.getAvailablePort().getCncAddress());
		string str2 = Utility.integerToHexWithLeadingZero(targetDevice.getLan());
		if (trendDevice.getLan() != targetDevice.getLan())
		{
			text = "7e";
		}
		// The '##' slot is filled by each category method; the NODE-LAN rule matches the other
		// request builders.
		string text2 = new StringBuilder().append("82").append(text).append(str).append(this.getWCommRequestType(targetDevice)).append("6f6c05NODE-LAN##28242983").toString();
		if (trendDevice.getLan() == targetDevice.getLan())
		{
			text2 = text2.Replace("NODE-LAN", "3030");
		}
		else
		{
			text2 = text2.Replace("NODE-LAN", new StringBuilder().append(Utility.integerToHexWithLeadingZero(targetDevice.getNode())).append(str2).toString());
		}
		ArrayList arrayList = new ArrayList();
		try
		{
			((List)arrayList).addAll(this.getKnobs(text2, device));
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
		}
		try
		{
			((List)arrayList).addAll(this.getSensors(text2, device));
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
		}
		try
		{
			((List)arrayList).addAll(this.getSwitches(text2, device));
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
		}
		try
		{
			((List)arrayList).addAll(this.getDigitalInputs(text2, device));
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
		}
		try
		{
			((List)arrayList).addAll(this.getDrivers(text2, device));
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
		}
		try
		{
			((List)arrayList).addAll(this.getSchedules(text2, device));
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
		}
		log(new StringBuilder().append("getObjectsList 192-- Objects List").append(arrayList).toString());
		return arrayList;
	}

	/// <summary>
	/// Reads one present value; the request names the object and its property code from
	/// getPresentValuePI.
	/// </summary>
	public virtual string getPresentValue(TrendDevice trendDevice, TrendDevice targetDevice, TObjectIdentifier tObjectIdentifier)
	{
		log(new StringBuilder().append("getPresentValue---308--").append(trendDevice).toString());
		string text = Utility.integerToHexWithLeadingZero(targetDevice.getNode());
		string str = Utility.integerToHexWithLeadingZero(trendDevice.getAvailablePort().getCncAddress());
		string str2 = Utility.integerToHexWithLeadingZero(targetDevice.getLan());
		if (trendDevice.getLan() != targetDevice.getLan())
		{
			text = "7e";
		}
		string text2 = new StringBuilder().append("82").append(text).append(str).append(this.getWCommRequestType(targetDevice)).append("707605NODE-LAN").append(tObjectIdentifier.getObjectIdentifier()).append("28").append(tObjectIdentifier.getObjectType().getPresentValuePI()).append("2983").toString();
		if (trendDevice.getLan() == targetDevice.getLan())
		{
			text2 = text2.Replace("NODE-LAN", "3030");
		}
		else
		{
			text2 = text2.Replace("NODE-LAN", new StringBuilder().append(Utility.integerToHexWithLeadingZero(targetDevice.getNode())).append(str2).toString());
		}
		TestTrendTCPClient device = this.getDevice(trendDevice.getIp());
		string text3 = device.getPresentValue(text2);
		log(new StringBuilder().append("getPresentValue---315--response").append(text3).toString());
		// A null reply is returned as null. Otherwise the first 9 and last characters are cut and
		// the value taken between the first '=' and the last ')', so '...=21.5)' gives '21.5'. A
		// reply under 10 characters or without ')' throws out of this method, since nothing here
		// catches it.
		if (text3 != null)
		{
			text3 = text3.Substring(9, text3.Length - 10);
			text3 = text3.Substring(text3.IndexOf('=') + 1, text3.LastIndexOf(')') - text3.IndexOf('=') - 1);
			text3 = this.parsePresentValue(tObjectIdentifier.getObjectType(), text3);
		}
		return text3;
	}

	/// <summary>
	/// Lists the outstations on lanNumber with names and specifications. The reply carries an
	/// address bitmap after 'NS='; each set address then costs three more requests, since
	/// getOutstationName repeats the specifications request before asking for the name.
	/// </summary>
	public virtual List refreshIQEcoList(TrendDevice trendDevice, int lanNumber)
	{
		log(new StringBuilder().append("refreshIQEcoList--352--LAN Request").append(trendDevice).toString());
		ArrayList arrayList = new ArrayList();
		TestTrendTCPClient device = this.getDevice(trendDevice.getIp());
		string text = Utility.integerToHexWithLeadingZero(lanNumber);
		string text2 = "00";
		string str = "00";
		// On the same LAN node and source are both '00' and NODE-LAN becomes '3030'; on another
		// LAN the node is '7e', the source is the CNC address and NODE-LAN is '7e' followed by the
		// LAN hex.
		if (trendDevice.getLan() != lanNumber)
		{
			text2 = "7e";
			str = Utility.integerToHexWithLeadingZero(trendDevice.getAvailablePort().getCncAddress());
		}
		string text3 = new StringBuilder().append("82").append(text2).append(str).append("6e726c05NODE-LANce5383").toString();
		if (trendDevice.getLan() == lanNumber)
		{
			text3 = text3.Replace("NODE-LAN", "3030");
		}
		else
		{
			text3 = text3.Replace("NODE-LAN", new StringBuilder().append(text2).append(text).toString());
		}
		string objectProperties = device.refreshIQEcoList(text3);
		log(new StringBuilder().append("refreshIQEcoList--357--LAN Response--").append(objectProperties).toString());
		HashSet hashSet = new HashSet();
		try
		{
			// Needs 'NS' past index 1, otherwise the list is empty. The bitmap is the text after
			// the first 'NS=' up to the next ','; with no following ',' Substring throws and the
			// call ends in NotParseableException.
			if (objectProperties != null && objectProperties.IndexOf("NS", StringComparison.Ordinal) > 1)
			{
				objectProperties = java.lang.String.instancehelper_split(objectProperties, "NS=")[1];
				objectProperties = objectProperties.Substring(0, objectProperties.IndexOf(','));
				// Address 1 and addresses 4 to 125 are checked; 0, 2, 3 and anything above 125 are
				// never reported even when their bits are set.
				if (this.isAddressInMap(1, objectProperties))
				{
					hashSet.add(Short.valueOf((short)1));
				}
				for (int i = 4; i < 126; i++)
				{
					if (this.isAddressInMap(i, objectProperties))
					{
						hashSet.add(Short.valueOf((short)i));
					}
				}
				log(new StringBuilder().append("refreshIQEcoList--383--devices on LAN--").append(hashSet).toString());
				// The list follows the set's iteration order, which HashSet does not define, so it
				// is not guaranteed to be sorted by address.
				foreach (Short macAddress in hashSet)
				{
					TrendDevice trendDevice2;
					DeviceSpecifications deviceSpecifications;
					try
					{
						trendDevice2 = new TrendDevice(trendDevice);
						deviceSpecifications = this.getOutstationSpecifications(trendDevice, lanNumber, macAddress.shortValue());
						log(new StringBuilder().append("refreshIQEcoList---598--DeviveSpecifications for ").append(macAddress).append("--").append(deviceSpecifications).toString());
						// Addresses with no specifications, with DeviceSpecifications.r, or whose
						// specifications request throws are skipped; a failing name request drops
						// only that address.
						if (deviceSpecifications == null || deviceSpecifications.Equals(DeviceSpecifications.r))
						{
							continue;
						}
					}
					catch (System.Exception specificationsError)
					{
						java.lang.Throwable.instancehelper_printStackTrace(specificationsError);
						log(specificationsError);
						continue;
					}
					try
					{
						trendDevice2.setDeviceSpecifications(deviceSpecifications);
						TrendDevice outstationName = this.getOutstationName(trendDevice2, lanNumber, macAddress.shortValue());
						if (outstationName != null)
						{
							outstationName.setDeviceSpecifications(deviceSpecifications);
							((List)arrayList).add(outstationName);
						}
					}
					catch (System.Exception nameError)
					{
						java.lang.Throwable.instancehelper_printStackTrace(nameError);
						log(nameError);
					}
				}
			}
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
			string message = new StringBuilder().append(java.lang.Throwable.instancehelper_getMessage(ex)).append(":: Not able to parse ").append(objectProperties).toString();
			throw new NotParseableException(message);
		}
		return arrayList;
	}

	/// <summary>
	/// Lists the addresses present as Integers, without names or specifications. The request always
	/// uses '7e' for the node and '7e7e' for NODE-LAN, and the bitmap is decoded as in
	/// refreshIQEcoList; a null reply or one without 'NS' past index 1 gives an empty list.
	/// </summary>
	public virtual List refreshLan(TrendDevice trendDevice)
	{
		log(new StringBuilder().append("refreshLan--552--LAN Request").append(trendDevice).toString());
		ArrayList arrayList = new ArrayList();
		TestTrendTCPClient device = this.getDevice(trendDevice.getIp());
		string text = "7e";
		string str = Utility.integerToHexWithLeadingZero(trendDevice.getAvailablePort().getCncAddress());
		string str2 = new StringBuilder().append("82").append(text).append(str).append("6e676c05NODE-LANce5383").toString();
		str2 = str2.Replace("NODE-LAN", "7e7e");
		string objectProperties = device.refreshLan(str2);
		log(new StringBuilder().append("refreshLan--573--LAN Response--").append(objectProperties).toString());
		HashSet hashSet = new HashSet();
		try
		{
			if (objectProperties != null && objectProperties.IndexOf("NS", StringComparison.Ordinal) > 1)
			{
				objectProperties = java.lang.String.instancehelper_split(objectProperties, "NS=")[1];
				objectProperties = objectProperties.Substring(0, objectProperties.IndexOf(','));
				if (this.isAddressInMap(1, objectProperties))
				{
					hashSet.add(Short.valueOf((short)1));
				}
				for (int i = 4; i < 126; i++)
				{
					if (this.isAddressInMap(i, objectProperties))
					{
						hashSet.add(Short.valueOf((short)i));
					}
				}
				log(new StringBuilder().append("refreshLan--607--devices on LAN--").append(hashSet).toString());
				foreach (Short item in hashSet)
				{
					arrayList.add(Integer.valueOf(item.shortValue()));
				}
				return arrayList;
			}
		}
		catch (System.Exception ex)
		{
			java.lang.Throwable.instancehelper_printStackTrace(ex);
			log(ex);
			string message = new StringBuilder().append(java.lang.Throwable.instancehelper_getMessage(ex)).append(":: Not able to parse ").append(objectProperties).toString();
			throw new NotParseableException(message);
		}
		return arrayList;
	}

	/// <summary>
	/// Writes value to one object and reports 'success' or 'failed'. For ax and ay, '1' is sent as
	/// 'I' and any other value, '0' included, as 'O'; other types send value as given, hex-encoded
	/// by Utility.convertStringToASCIIToHex.
	/// </summary>
	public virtual string writePresentValue(TrendDevice trendDevice, TrendDevice targetDevice, TObjectIdentifier tObjectIdentifier, string value)
	{
		log(new StringBuilder().append("writePresentValue---791--").append(trendDevice).toString());
		string text = Utility.integerToHexWithLeadingZero(targetDevice.getNode());
		string str = Utility.integerToHexWithLeadingZero(trendDevice.getAvailablePort().getCncAddress());
		string str2 = Utility.integerToHexWithLeadingZero(targetDevice.getLan());
		if (trendDevice.getLan() != targetDevice.getLan())
		{
			text = "7e";
		}
		TObjectType tObjectType = tObjectIdentifier.getObjectType();
		if (tObjectType == TObjectType.ay || tObjectType == TObjectType.ax || tObjectType == TObjectType.ay)
		{
			if (value.Equals("1", StringComparison.OrdinalIgnoreCase))
			{
				value = "I";
			}
			else
			{
				value = "O";
			}
		}
		string text2 = new StringBuilder().append("82").append(text).append(str).append(this.getWCommRequestType(targetDevice)).append("777604NODE-LAN").append(tObjectIdentifier.getObjectIdentifier()).append("28").append(tObjectIdentifier.getObjectType().getPresentValuePI()).append("3d").append(Utility.convertStringToASCIIToHex(value)).append("2983").toString();
		if (trendDevice.getLan() == targetDevice.getLan())
		{
			text2 = text2.Replace("NODE-LAN", "3030");
		}
		else
		{
			text2 = text2.Replace("NODE-LAN", new StringBuilder().append(Utility.integerToHexWithLeadingZero(targetDevice.getNode())).append(str2).toString());
		}
		TestTrendTCPClient device = this.getDevice(trendDevice.getIp());
		string text3 = device.writePresentValue(text2);
		log(new StringBuilder().append("writePresentValue---809--response").append(text3).toString());
		// Only the reply length is checked: a reply of 9 or more characters counts as success
		// whatever it says, and a null or shorter one as failure.
		if (text3 != null && text3.Length >= 9)
		{
			text3 = "success";
		}
		else
		{
			text3 = "failed";
		}
		return text3;
	}

	/// <summary>
	/// Reads daily schedules for days 1 to 7 of one object and returns them in that order. For each
	/// day a first request asks how many periods it has; the periods are then requested in batches
	/// and the joined replies are parsed into TimeValue entries.
	/// </summary>
	public virtual WeeklySchedule readWeeklySchedule(TrendDevice trendDevice, TrendDevice targetDevice, TObjectIdentifier tObjectIdentifier)
	{
		log(new StringBuilder().append("writePresentValue---791--").append(trendDevice).toString());
		string text = Utility.integerToHexWithLeadingZero(targetDevice.getNode());
		string str = Utility.integerToHexWithLeadingZero(trendDevice.getAvailablePort().getCncAddress());
		string str2 = Utility.integerToHexWithLeadingZero(targetDevice.getLan());
		if (trendDevice.getLan() != targetDevice.getLan())
		{
			text = "7e";
		}
		TestTrendTCPClient device = this.getDevice(trendDevice.getIp());
		StringBuilder stringBuilder = new StringBuilder();
		string str3 = new StringBuilder().append("82").append(text).append(str).append(this.getWCommRequestType(targetDevice)).append("777305NODE-LAN").append(tObjectIdentifier.getObjectIdentifier()).toString();
		if (trendDevice.getLan() == targetDevice.getLan())
		{
			str3 = str3.Replace("NODE-LAN", "3030");
		}
		else
		{
			str3 = str3.Replace("NODE-LAN", new StringBuilder().append(Utility.integerToHexWithLeadingZero(targetDevice.getNode())).append(str2).toString());
		}
		WeeklySchedule weeklySchedule = new WeeklySchedule();
		for (int i = 1; i <= 7; i++)
		{
			// The day token is '57' followed by the day number hex-encoded by
			// Utility.convertStringToASCIIToHex; it prefixes every request for that day.
			string text2 = new StringBuilder().append("57").append(Utility.convertStringToASCIIToHex(java.lang.String.valueOf(i))).toString();
			string text3 = new StringBuilder().append(str3).append("28").append(text2).append("2850287a29292983").toString();
			string text4 = device.readDaySchedules(text3);
			DailySchedule dailySchedule = new DailySchedule();
			// A null count reply still adds an empty DailySchedule, so the result always holds
			// seven days and positions stay aligned with day numbers.
			if (text4 == null)
			{
				weeklySchedule.addDailySchedule(dailySchedule);
			}
			else
			{
				// The period count is the integer between the last 'P' and the last '(' of the
				// reply; a reply without them or with a non-number there throws out of this
				// method. A count of 0 sends no period request and adds an empty day.
				int num = java.lang.Integer.parseInt(text4.Substring(text4.LastIndexOf('P') + 1, text4.LastIndexOf('(') - text4.LastIndexOf('P') - 1));
				StringBuilder stringBuilder2 = new StringBuilder(str3).append("28").append(text2).append("28");
				StringBuilder stringBuilder3 = new StringBuilder();
				for (int j = 1; j <= num; j++)
				{
					string text5 = new StringBuilder().append("50").append(Utility.convertStringToASCIIToHex(java.lang.String.valueOf(j))).toString();
					// A period is appended while the batch plus 21 stays within 200 characters.
					// The batch is sent once adding 21 would reach 200, or at the last period,
					// with its trailing '2c' cut and '292983' closing it, then a fresh batch
					// starts from the day prefix.
					if (stringBuilder2.length() + 21 <= 200)
					{
						stringBuilder2.append(text5).append("28592c542c56292c");
					}
					bool num2 = j == num;
					if (stringBuilder2.length() + 21 < 200 && !num2)
					{
						continue;
					}
					stringBuilder2.delete(stringBuilder2.lastIndexOf("2c"), stringBuilder2.length());
					stringBuilder2.append("292983");
					stringBuilder3.append(device.readDaySchedulesTest(stringBuilder2.toString()));
					stringBuilder2 = new StringBuilder(str3).append("28").append(text2).append("28");
					java.lang.System.@out.println(stringBuilder2);
				}
				// Batch replies are joined and split on '('; only pieces starting with 'Y' are
				// entries. Their first, second and third comma fields become time, value and day,
				// each without two leading characters and the third cut at its ')'; a piece with
				// fewer than three fields throws out of this method.
				string[] array = java.lang.String.instancehelper_split(stringBuilder3.toString(), "\\(");
				string[] array2 = array;
				int m = 0;
				int num3 = array2.Length;
				while (m < num3)
				{
					string text6 = array2[m];
					if (text6.StartsWith("Y", StringComparison.Ordinal))
					{
						string[] array3 = java.lang.String.instancehelper_split(text6, ",");
						string time = array3[0].Substring(2).Trim();
						string value = array3[1].Substring(2).Trim();
						string day = array3[2].Substring(2, array3[2].IndexOf(')') - 2).Trim();
						dailySchedule.addDayTimeValueSchedule(new TimeValue(value, day, time));
					}
					m++;
				}
				weeklySchedule.addDailySchedule(dailySchedule);
			}
		}
		java.lang.System.@out.println(weeklySchedule);
		java.lang.System.@out.println(stringBuilder);
		return weeklySchedule;
	}

	/// <summary>
	/// Removes the client for the device's IP and then terminates it; an unknown IP does nothing.
	/// The entry is gone even if terminate throws, and getDevice returns null for that IP until an
	/// initTCPConnection overload stores a client again. Only IOException is caught here.
	/// </summary>
	public virtual void terminateDevice(TrendDevice trendDevice)
	{
		try
		{
			if (this.devices.containsKey(trendDevice.getIp()))
			{
				((TestTrendTCPClient)this.devices.remove(trendDevice.getIp())).terminate();
			}
		}
		catch (java.io.IOException ex)
		{
			log(ex);
			ex.printStackTrace();
		}
	}

	/// <summary>
	/// Stops only the UDP client; TCP clients in devices are left as they are.
	/// </summary>
	public virtual void terminateUDP()
	{
		log("terminate---590--Terminating");
		try
		{
			if (this.testTrendUDPClient != null)
			{
				this.testTrendUDPClient.terminate();
			}
		}
		catch (java.lang.Exception ex)
		{
			log(ex);
			ex.printStackTrace();
		}
	}

	/// <summary>
	/// Stops the UDP client and then each TCP client, each in its own try so one failure does not
	/// stop the rest, then empties devices. The instance and its UDP client reference remain, so
	/// getInstance returns the same object afterwards.
	/// </summary>
	public virtual void terminate()
	{
		log("terminate---416--Terminating");
		try
		{
			if (this.testTrendUDPClient != null)
			{
				this.testTrendUDPClient.terminate();
			}
		}
		catch (java.lang.Exception ex)
		{
			log(ex);
			ex.printStackTrace();
		}
		foreach (string key in this.devices.keySet())
		{
			try
			{
				((TestTrendTCPClient)this.devices.get(key)).terminate();
			}
			catch (java.lang.Exception ex2)
			{
				log(ex2);
				ex2.printStackTrace();
			}
		}
		this.devices.clear();
	}

	/// <summary>
	/// Takes the client as a LogsHandler and casts it to TestTrendTCPClient, so any other
	/// LogsHandler throws InvalidCastException.
	/// </summary>
	public List getKnobs(string str, LogsHandler clh)
	{
		return getKnobs(str, (TestTrendTCPClient)clh);
	}

	/// <summary>
	/// Same cast-and-forward as the getKnobs overload, for sensors.
	/// </summary>
	public List getSensors(string str, LogsHandler clh)
	{
		return getSensors(str, (TestTrendTCPClient)clh);
	}

	/// <summary>
	/// Same cast-and-forward as the getKnobs overload, for switches.
	/// </summary>
	public List getSwitches(string str, LogsHandler clh)
	{
		return getSwitches(str, (TestTrendTCPClient)clh);
	}

	/// <summary>
	/// Same cast-and-forward as the getKnobs overload, for digital inputs.
	/// </summary>
	public List getDigitalInputs(string str, LogsHandler clh)
	{
		return getDigitalInputs(str, (TestTrendTCPClient)clh);
	}

	/// <summary>
	/// Same cast-and-forward as the getKnobs overload, for drivers.
	/// </summary>
	public List getDrivers(string str, LogsHandler clh)
	{
		return getDrivers(str, (TestTrendTCPClient)clh);
	}

	/// <summary>
	/// Same cast-and-forward as the getKnobs overload, for schedules.
	/// </summary>
	public List getSchedules(string str, LogsHandler clh)
	{
		return getSchedules(str, (TestTrendTCPClient)clh);
	}
}
