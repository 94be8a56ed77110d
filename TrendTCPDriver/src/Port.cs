/*
 * Holds one port's state: its number, whether it is in use, an integer cncAddress and a connected
 * IP string. The constructors set different subsets of these fields, and the setters can change
 * any of them later. toString writes all four into one line of text.
 */
using System;
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using ikvm.@internal;
using java.lang;

public class Port : java.lang.Object
{
	private int port;

	/// <summary>
	/// False until set by a constructor or setUsed, so an instance built by the no-argument
	/// constructor reports not used.
	/// </summary>
	private bool used;

	private int cncAddress;

	private string connectedIp;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual bool isUsed()
	{
		return used;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[] { 159, 139, 66, 104, 103, 103, 103 })]
	public Port(int port, bool isUsed, int cncAddress)
	{
		int num = (isUsed ? 1 : 0);
		_ = this;
		this.port = port;
		used = num != 0;
		this.cncAddress = cncAddress;
	}

	/// <summary>
	/// Leaves cncAddress at 0 and connectedIp null.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[] { 159, 141, 162, 104, 103, 103 })]
	public Port(int port, bool isUsed)
	{
		int num = (isUsed ? 1 : 0);
		_ = this;
		this.port = port;
		used = num != 0;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[] { 159, 138, 130, 104, 103, 103, 103, 104 })]
	public Port(int port, bool isUsed, int cncAddress, string connectedIp)
	{
		int num = (isUsed ? 1 : 0);
		_ = this;
		this.port = port;
		used = num != 0;
		this.cncAddress = cncAddress;
		this.connectedIp = connectedIp;
	}

	/// <summary>
	/// All fields keep their defaults: port 0, not used, cncAddress 0, connectedIp null.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[] { 159, 167, 102 })]
	public Port()
	{
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual int getPort()
	{
		return port;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void setPort(int port)
	{
		this.port = port;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void setUsed(bool used)
	{
		int num = (used ? 1 : 0);
		_ = this;
		this.used = num != 0;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void setCncAddress(int cncAddress)
	{
		this.cncAddress = cncAddress;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual int getCncAddress()
	{
		return cncAddress;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual string getConnectedIp()
	{
		return connectedIp;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void setConnectedIp(string connectedIp)
	{
		this.connectedIp = connectedIp;
	}

	/// <summary>
	/// For new Port(5000, true) this gives Port{port=5000, isUsed=true, cncAddress=0,
	/// connectedIp='null'}, because a null connectedIp is appended as the text null inside the
	/// quotes.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(62)]
	public override string toString()
	{
		return new StringBuilder().append("Port{port=").append(port).append(", isUsed=")
			.append(used)
			.append(", cncAddress=")
			.append(cncAddress)
			.append(", connectedIp='")
			.append(connectedIp)
			.append('\'')
			.append('}')
			.toString();
	}
}
