/*
 * Holds fixed descriptors for the driver's object kinds, plus the small contracts its clients and
 * listeners implement. SubObjectType is a Java-style enum whose five constants each carry a small
 * integer code. TObjectType is a closed set of nine instances built once in its static
 * constructor, each pairing a numeric type with a sub-type, a type string and a present-value
 * string. TObjectType.getObjectType maps a numeric type back to its instance, and
 * getTimeScheduleType maps a schedule code 0 to 2 to one of the three schedule instances.
 * AbstractClient supplies UDP constants and hex helpers that forward to utils.Utility, and
 * NewTDeviceListener is the callback for a new TrendDevice.
 */
using System;
using IKVM.Attributes;

/// <summary>
/// Each constant passes its name and ordinal to java.lang.Enum and keeps a separate code for
/// getSubObjectType. These codes repeat: MULTI_STATE_TIME_SCHEDULE and BINARY_OUTPUT_DRIVER both
/// report 1, and ANALOG_TIME_SCHEDULE and ANALOG_OUTPUT_DRIVER both report 2, so the code alone
/// does not identify a constant.
/// </summary>
[Serializable]
[IKVM.Attributes.Signature("Ljava/lang/Enum<LSubObjectType;>;")]
[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Final | Modifiers.Super | Modifiers.Enum)]
public sealed class SubObjectType : java.lang.Enum
{
	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
	internal static readonly SubObjectType BINARY_TIME_SCHEDULE_;

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
	internal static readonly SubObjectType MULTI_STATE_TIME_SCHEDULE_;

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
	internal static readonly SubObjectType ANALOG_TIME_SCHEDULE_;

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
	internal static readonly SubObjectType BINARY_OUTPUT_DRIVER_;

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
	internal static readonly SubObjectType ANALOG_OUTPUT_DRIVER_;

	[IKVM.Attributes.Modifiers(Modifiers.Private | Modifiers.Final)]
	private int subObjectType;

	[IKVM.Attributes.Modifiers(Modifiers.Private | Modifiers.Static | Modifiers.Final | Modifiers.Synthetic)]
	private static readonly SubObjectType[] ENUM_VALUES;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(new byte[] { 159, 142, 141, 113, 113, 113, 113, 241, 59 })]
	static SubObjectType()
	{
		// When the runtime helper reports the class as already initialized, the constructor
		// returns at once and assigns none of the constants or the array again.
		if (IKVM.Runtime.ByteCodeHelper.isAlreadyInited("SubObjectType"))
		{
			return;
		}
		// The second argument is the ordinal and the third is the code, so the two can differ. For
		// example, BINARY_OUTPUT_DRIVER below has ordinal 3 but code 1.
		BINARY_TIME_SCHEDULE_ = new SubObjectType("BINARY_TIME_SCHEDULE", 0, 0);
		MULTI_STATE_TIME_SCHEDULE_ = new SubObjectType("MULTI_STATE_TIME_SCHEDULE", 1, 1);
		ANALOG_TIME_SCHEDULE_ = new SubObjectType("ANALOG_TIME_SCHEDULE", 2, 2);
		BINARY_OUTPUT_DRIVER_ = new SubObjectType("BINARY_OUTPUT_DRIVER", 3, 1);
		ANALOG_OUTPUT_DRIVER_ = new SubObjectType("ANALOG_OUTPUT_DRIVER", 4, 2);
		// Must come after the five assignments above because it captures their references; moving
		// it earlier would fill the array with nulls.
		ENUM_VALUES = new SubObjectType[]
		{
			BINARY_TIME_SCHEDULE_,
			MULTI_STATE_TIME_SCHEDULE_,
			ANALOG_TIME_SCHEDULE_,
			BINARY_OUTPUT_DRIVER_,
			ANALOG_OUTPUT_DRIVER_
		};
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
	public static SubObjectType BINARY_TIME_SCHEDULE
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return BINARY_TIME_SCHEDULE_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
	public static SubObjectType MULTI_STATE_TIME_SCHEDULE
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return MULTI_STATE_TIME_SCHEDULE_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
	public static SubObjectType ANALOG_TIME_SCHEDULE
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return ANALOG_TIME_SCHEDULE_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
	public static SubObjectType BINARY_OUTPUT_DRIVER
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return BINARY_OUTPUT_DRIVER_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final | Modifiers.Enum)]
	public static SubObjectType ANALOG_OUTPUT_DRIVER
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return ANALOG_OUTPUT_DRIVER_;
		}
	}

	/// <summary>
	/// Obfuscated name used by TTransport and TestCode. The names follow declaration order (ai..am
	/// for the five constants), so al is the fourth, BINARY_OUTPUT_DRIVER.
	/// </summary>
	public static SubObjectType al => BINARY_OUTPUT_DRIVER_;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public int getSubObjectType()
	{
		return subObjectType;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.Signature("(I)V")]
	[IKVM.Attributes.LineNumberTable(new byte[] { 159, 152, 106, 103 })]
	private SubObjectType(string n, int s, int t) : base(n, s)
	{
		this.subObjectType = t;
		System.GC.KeepAlive(this);
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(1)]
	public static SubObjectType[] values()
	{
		// Clone gives each caller a fresh array, so writing into the result changes neither
		// ENUM_VALUES nor what later calls return.
		return (SubObjectType[])ENUM_VALUES.Clone();
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(1)]
	public static SubObjectType valueOf(string name)
	{
		// Looks up a constant by its exact name, for example "ANALOG_OUTPUT_DRIVER". The Java enum
		// lookup throws IllegalArgumentException for a name that matches no constant.
		return (SubObjectType)java.lang.Enum.valueOf(ikvm.@internal.ClassLiteral<SubObjectType>.Value, name);
	}
}


/// <summary>
/// Fixed descriptor created only through its private constructor, so the nine static instances are
/// the whole set. The numeric type is unique per instance, but the strings repeat: analogOutput and
/// binaryOutput both hold "44" and "5376", so the strings alone cannot tell those two apart.
/// </summary>
public class TObjectType : java.lang.Object
{
	[IKVM.Attributes.Modifiers(Modifiers.Private | Modifiers.Final)]
	private int type;

	[IKVM.Attributes.Modifiers(Modifiers.Private | Modifiers.Final)]
	private int subType;

	[IKVM.Attributes.Modifiers(Modifiers.Private | Modifiers.Final)]
	private string tType;

	[IKVM.Attributes.Modifiers(Modifiers.Private | Modifiers.Final)]
	private string presentValuePI;

	/// <summary>
	/// These statics are assigned only in the static constructor and read through the properties
	/// below; they stay null if that constructor returns early.
	/// </summary>
	internal static TObjectType analogInput_;

	internal static TObjectType analogOutput_;

	internal static TObjectType analogValue_;

	internal static TObjectType binaryInput_;

	internal static TObjectType binaryOutput_;

	internal static TObjectType binaryValue_;

	internal static TObjectType binaryTimeSchedule_;

	internal static TObjectType multiStateTimeSchedule_;

	internal static TObjectType analogTimeSchedule_;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(new byte[] { 159, 140, 77, 118, 118, 118, 118, 118, 150, 122, 122 })]
	static TObjectType()
	{
		if (IKVM.Runtime.ByteCodeHelper.isAlreadyInited("TObjectType"))
		{
			return;
		}
		// Plain kinds use types 0 to 5 and schedules use 1000 to 1002. getObjectType's switch
		// lists these same numbers, so a new instance added here also needs a case there.
		analogInput_ = new TObjectType(0, -1, "53", "56");
		analogOutput_ = new TObjectType(1, -1, "44", "5376");
		analogValue_ = new TObjectType(2, -1, "4b", "56");
		binaryInput_ = new TObjectType(3, -1, "49", "53");
		binaryOutput_ = new TObjectType(4, -1, "44", "5376");
		binaryValue_ = new TObjectType(5, -1, "57", "53");
		binaryTimeSchedule_ = new TObjectType(1000, 0, "5a", "53");
		multiStateTimeSchedule_ = new TObjectType(1001, 1, "5a", "53");
		analogTimeSchedule_ = new TObjectType(1002, 2, "5a", "53");
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
	public static TObjectType analogInput
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return analogInput_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
	public static TObjectType analogOutput
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return analogOutput_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
	public static TObjectType analogValue
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return analogValue_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
	public static TObjectType binaryInput
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return binaryInput_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
	public static TObjectType binaryOutput
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return binaryOutput_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
	public static TObjectType binaryValue
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return binaryValue_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
	public static TObjectType binaryTimeSchedule
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return binaryTimeSchedule_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
	public static TObjectType multiStateTimeSchedule
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return multiStateTimeSchedule_;
		}
	}

	[IKVM.Attributes.Modifiers(Modifiers.Public | Modifiers.Static | Modifiers.Final)]
	public static TObjectType analogTimeSchedule
	{
		[IKVM.Attributes.HideFromJava]
		get
		{
			return analogTimeSchedule_;
		}
	}

	// Obfuscated names used by TTransport and TestCode, in declaration order (checked against the
	// type letters: at is "S", av "K", aw "I", ay "W").
	public static TObjectType at => analogInput_;
	public static TObjectType au => analogOutput_;
	public static TObjectType av => analogValue_;
	public static TObjectType aw => binaryInput_;
	public static TObjectType ax => binaryOutput_;
	public static TObjectType ay => binaryValue_;
	public static TObjectType az => binaryTimeSchedule_;
	public static TObjectType ba => multiStateTimeSchedule_;
	public static TObjectType bb => analogTimeSchedule_;

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public virtual string gettType()
	{
		return tType;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public virtual int getSubType()
	{
		return subType;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public virtual string getPresentValuePI()
	{
		return presentValuePI;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(new byte[] { 25, 104, 103, 103, 103, 104 })]
	private TObjectType(int n, int s, string t, string pi) : base()
	{
		this.type = n;
		this.tType = t;
		this.subType = s;
		this.presentValuePI = pi;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static TObjectType getObjectType(int objectType)
	{
		// Starts as null, so a number outside the nine listed cases, such as 6 or 999, returns
		// null instead of throwing; callers must check for null.
		TObjectType result = null;
		switch (objectType)
		{
		case 0:
			result = analogInput;
			break;
		case 1:
			result = analogOutput;
			break;
		case 2:
			result = analogValue;
			break;
		case 3:
			result = binaryInput;
			break;
		case 4:
			result = binaryOutput;
			break;
		case 5:
			result = binaryValue;
			break;
		case 1000:
			result = binaryTimeSchedule;
			break;
		case 1001:
			result = multiStateTimeSchedule;
			break;
		case 1002:
			result = analogTimeSchedule;
			break;
		}
		return result;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public static TObjectType getTimeScheduleType(int subType)
	{
		TObjectType result;
		// Unlike getObjectType, this never returns null. Code 0 gives binaryTimeSchedule and 1
		// gives multiStateTimeSchedule, while 2 and every other value, such as -1 or 7, give
		// analogTimeSchedule.
		switch (subType)
		{
		case 0:
			result = binaryTimeSchedule;
			break;
		case 1:
			result = multiStateTimeSchedule;
			break;
		case 2:
			result = analogTimeSchedule;
			break;
		default:
			result = analogTimeSchedule;
			break;
		}
		return result;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	public virtual int getType()
	{
		return type;
	}

	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
	[IKVM.Attributes.LineNumberTable(100)]
	public override string toString()
	{
		// Only type and tType are printed, so binaryOutput appears as TObjectType{type=4,
		// tType=44}, the same tType as analogOutput; subType and presentValuePI are left out.
		return new java.lang.StringBuilder().append("TObjectType{type=").append(type).append(", tType=").append(tType)
			.append('}')
			.toString();
	}
}


/// <summary>
/// Contract for the driver's clients: three hex conversion methods plus shared UDP constants. Port
/// 65534 serves as both the local and the destination port, and the destination address is the
/// limited broadcast address.
/// </summary>
public interface AbstractClient
{
	public const int UDP_LOCAL_PORT = 65534;

	public const int UDP_DESTINATION_PORT = 65534;

	public const string BROADCAST_IP = "255.255.255.255";

	/// <summary>
	/// Lookup table for the hex helpers.
	/// </summary>
	public static readonly char[] HEX_ARRAY = "0123456789ABCDEF".ToCharArray();

	[IKVM.Attributes.Modifiers(Modifiers.Public)]
	byte[] hexStringToByteArray(string hexString);

	[IKVM.Attributes.Modifiers(Modifiers.Public)]
	string bytesToHex(byte[] bytes);

	[IKVM.Attributes.Modifiers(Modifiers.Public)]
	string byteToHex(byte byt);

	/// <summary>
	/// Bodies of the interface's default methods, called by the implementing clients.
	/// </summary>
	public static byte[] hexStringToByteArray(AbstractClient client, string hexString)
	{
		return utils.Utility.hexStringToByteArray(hexString);
	}

	public static string bytesToHex(AbstractClient client, byte[] bytes)
	{
		return utils.Utility.bytesToHex(bytes);
	}

	public static string byteToHex(AbstractClient client, byte byt)
	{
		return utils.Utility.byteToHex(byt);
	}

	/// <summary>
	/// The double-underscore forms add one more hop to the matching helper above and return exactly
	/// its result.
	/// </summary>
	public static byte[] __hexStringToByteArray(AbstractClient client, string hexString)
	{
		return hexStringToByteArray(client, hexString);
	}

	public static string __bytesToHex(AbstractClient client, byte[] bytes)
	{
		return bytesToHex(client, bytes);
	}

	public static string __byteToHex(AbstractClient client, byte byt)
	{
		return byteToHex(client, byt);
	}

	[IKVM.Attributes.HideFromJava]
	public static class __Fields
	{
		public const int UDP_LOCAL_PORT = 65534;

		public const int UDP_DESTINATION_PORT = 65534;

		public const string BROADCAST_IP = "255.255.255.255";

		public static readonly char[] HEX_ARRAY = AbstractClient.HEX_ARRAY;
	}
}


/// <summary>
/// Single-method callback; implementers receive each reported TrendDevice through newDevice.
/// </summary>
public interface NewTDeviceListener
{
	void newDevice(TrendDevice td);
}
