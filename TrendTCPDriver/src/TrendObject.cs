using java.lang;

/// <summary>
/// One object of an outstation as the driver reads it: type, instance number, and the name,
/// units, value and range from its replies. Fields not in a reply stay null.
/// </summary>
public class TrendObject : Object
{
	/// <summary>
	/// Null until settObjectType is called. toString then prints null.
	/// </summary>
	private TObjectType tObjectType;

	/// <summary>
	/// 0 when never set, which cannot be told apart from instance 0.
	/// </summary>
	private int instanceNumber;

	private string name;

	private string units;

	/// <summary>
	/// The value and both range fields keep the reply text unchanged. Nothing here parses them as
	/// numbers.
	/// </summary>
	private string presentValue;

	private string topRange;

	private string bottomRange;

	public virtual TObjectType gettObjectType()
	{
		return tObjectType;
	}

	public virtual void settObjectType(TObjectType tObjectType)
	{
		this.tObjectType = tObjectType;
	}

	public virtual int getInstanceNumber()
	{
		return instanceNumber;
	}

	public virtual void setInstanceNumber(int instanceNumber)
	{
		this.instanceNumber = instanceNumber;
	}

	public virtual string getName()
	{
		return name;
	}

	public virtual void setName(string name)
	{
		this.name = name;
	}

	public virtual string getUnits()
	{
		return units;
	}

	public virtual void setUnits(string units)
	{
		this.units = units;
	}

	public virtual string getPresentValue()
	{
		return presentValue;
	}

	public virtual void setPresentValue(string presentValue)
	{
		this.presentValue = presentValue;
	}

	public virtual string getTopRange()
	{
		return topRange;
	}

	public virtual void setTopRange(string topRange)
	{
		this.topRange = topRange;
	}

	public virtual string getBottomRange()
	{
		return bottomRange;
	}

	public virtual void setBottomRange(string bottomRange)
	{
		this.bottomRange = bottomRange;
	}

	/// <summary>
	/// Prints every field, and null ones appear as "null".
	/// </summary>
	public override string toString()
	{
		return new StringBuilder().append("TrendObject{tObjectType=").append(tObjectType).append(", instanceNumber=").append(instanceNumber)
			.append(", name='").append(name).append('\'')
			.append(", units='").append(units).append('\'')
			.append(", presentValue='").append(presentValue).append('\'')
			.append(", topRange='").append(topRange).append('\'')
			.append(", bottomRange='").append(bottomRange).append('\'')
			.append('}')
			.toString();
	}
}
