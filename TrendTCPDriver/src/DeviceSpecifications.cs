using java.lang;

/// <summary>
/// What an outstation tells of itself in its "os" reply: an identification text that starts with
/// its wComm type letter, has the sub-type digit at [2] and the firmware version at [5..7] (major
/// digit, two-digit minor), read the way TestCode.cs decodes it.
/// </summary>
public class DeviceSpecifications : Object
{
	/// <summary>
	/// Obfuscated name used by TTransport: the specification of a reply that carries no type letter,
	/// i.e. no usable outstation. refreshIQEcoList skips it.
	/// </summary>
	public static readonly DeviceSpecifications r = new DeviceSpecifications("");

	/// <summary>
	/// Request-type byte of the object requests (ol, ap, pv, wv, ws, om): 'w', the letter the driver
	/// also sends with "os" and the ping.
	/// </summary>
	private const string W_COMM_REQUEST_TYPE = "77";

	private readonly string version;

	private DeviceSpecifications(string version)
	{
		this.version = version;
	}

	/// <summary>
	/// The specification the identification text names: null for no text, r when it does not start
	/// with a type letter.
	/// </summary>
	public static DeviceSpecifications getMatchedDeviceSpecification(string identification)
	{
		if (identification == null)
		{
			return null;
		}
		if (identification.Length == 0 || !char.IsLetter(identification[0]))
		{
			return r;
		}
		return new DeviceSpecifications(identification);
	}

	public virtual Character getwCommLetter()
	{
		return (version.Length > 0) ? Character.valueOf(version[0]) : null;
	}

	/// <summary>
	/// Type letter and sub-type digit, e.g. "Q4"; the letter alone when no sub-type is given.
	/// </summary>
	public virtual string getwCommShortName()
	{
		if (version.Length > 2 && char.IsDigit(version[2]))
		{
			return new StringBuilder().append(version[0]).append(version[2]).toString();
		}
		return (version.Length > 0) ? version.Substring(0, 1) : "";
	}

	public virtual string getwCommLongName()
	{
		return version.Trim();
	}

	public virtual string getwCommRequestType()
	{
		return W_COMM_REQUEST_TYPE;
	}

	public virtual string getVersion()
	{
		return version;
	}

	/// <summary>
	/// Major digit at [5], or -1.
	/// </summary>
	private int getFirmwareVersionMajor()
	{
		return (version.Length > 5 && char.IsDigit(version[5])) ? (version[5] - '0') : (-1);
	}

	/// <summary>
	/// Tens at [6] and units at [7]; -1 for a text of 7 characters or fewer.
	/// </summary>
	private int getFirmwareVersionMinor()
	{
		if (version.Length <= 7)
		{
			return -1;
		}
		int minor = 0;
		if (char.IsDigit(version[6]))
		{
			minor = 10 * (version[6] - '0');
			if (char.IsDigit(version[7]))
			{
				minor += version[7] - '0';
			}
		}
		return minor;
	}

	/// <summary>
	/// Major and minor as one number, major 3 and minor 12 giving 3.12; 0 without a major.
	/// </summary>
	public virtual double getSoftwareIssueNumber()
	{
		int major = getFirmwareVersionMajor();
		int minor = getFirmwareVersionMinor();
		if (major < 0)
		{
			return 0.0;
		}
		return (minor < 0) ? major : (major + 0.01 * minor);
	}

	/// <summary>
	/// Major and minor packed for comparisons, major 3 and minor 12 giving 312; 0 without a major.
	/// </summary>
	public virtual int getFirmwareVersionForSpecificationQuery()
	{
		int major = getFirmwareVersionMajor();
		int minor = getFirmwareVersionMinor();
		if (major < 0)
		{
			return 0;
		}
		return major * 100 + ((minor < 0) ? 0 : minor);
	}

	public override string toString()
	{
		return new StringBuilder().append("DeviceSpecifications{wCommShortName='").append(getwCommShortName()).append("', version='").append(version).append("'}").toString();
	}
}
