/*
 * Sends hex-encoded requests over one TCP socket and hands each caller the reply that a background
 * reader thread assembles. Call setIp and setPort before init: init connects, then starts run as
 * the reader and PingTask, which resends a fixed frame every 55 seconds. Each request method
 * records a two-letter tag in mRequestType and sends its bytes through sendData, which clears
 * responseData. It then waits on pauseLock for 6 or 15 seconds. The reader drops packets that lack
 * the tag and appends the rest to outputStream. Once a reply is judged complete, it stores it in
 * responseData and notifies pauseLock, and the waiting method returns it.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using IKVM.Runtime;
using java.io;
using java.lang;
using java.net;
using utils;

[Implements(new string[]
{
	"AbstractClient",
	"java.lang.Runnable"
})]
public class TestTrendTCPClient : LogsHandler, AbstractClient, java.lang.Runnable
{
	// Calls the private sendPings from a separate thread; init starts one of these next to the
	// reader thread.
	[System.Runtime.CompilerServices.SpecialName]
	private sealed class PingTask : java.lang.Runnable
	{
		private readonly TestTrendTCPClient client;

		internal PingTask(TestTrendTCPClient n)
		{
			this.client = n;
		}

		public void run()
		{
			this.client.sendPings();
		}
	}

	// Null until init connects; isTerminated treats null the same as a closed socket.
	private Socket socket = default(Socket);

	private string ip = default(string);

	private int port = 0;

	// Monitor that request methods wait on and the reader notifies; the reader also resets
	// outputStream while holding it, so the reset and the wake-up happen together.
	[Modifiers(Modifiers.Private | Modifiers.Final)]
	private object pauseLock;

	// Reply handed from the reader thread to the waiting request method; sendData sets it to null
	// before each send, so a request that gets no reply returns null.
	private string responseData = default(string);

	// Bytes of the reply being assembled, appended by run across packets; cleared when a reply is
	// handed over and again by each request method after its wait.
	[Modifiers(Modifiers.Private | Modifiers.Final)]
	private ByteArrayOutputStream outputStream;

	// Written by the calling thread and read by the reader thread, hence volatile; run discards
	// any packet whose text does not contain this tag.
	private volatile string mRequestType = default(string);

	[LineNumberTable(new byte[]
	{
		159,
		161,
		237,
		58,
		139,
		107,
		210
	})]
	[MethodImpl(MethodImplOptions.NoInlining)]
	public TestTrendTCPClient()
		: base("TTransport.log")
	{
		this.pauseLock = new java.lang.Object();
		this.outputStream = new ByteArrayOutputStream();
		this.mRequestType = "";
		System.Threading.Thread.MemoryBarrier();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void setIp(string n)
	{
		this.ip = n;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void setPort(int n)
	{
		this.port = n;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[Throws(new string[]
	{
		"java.io.IOException"
	})]
	[LineNumberTable(new byte[]
	{
		159,
		165,
		127,
		33,
		119,
		107,
		245,
		77,
		101
	})]
	public virtual bool init()
	{
		this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("--------LOGS TCP SOCKET INIT----------").append(this.ip).append(":").append(this.port)
			.toString());
		// The Socket constructor connects at once and throws IOException on failure, so neither
		// thread is started when the connection cannot be made.
		this.socket = new Socket(this.ip, this.port);
		new Thread(this).start();
		new Thread(new TestTrendTCPClient.PingTask(this)).start();
		// Returns true on every path that gets this far; connection failures reach the caller only
		// as exceptions.
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual int getPort()
	{
		return this.port;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		161,
		7,
		104,
		140
	})]
	public virtual bool isTerminated()
	{
		// Also true after sendData closes the socket on a write error and after run closes it at
		// end of stream.
		return this.socket == null || this.socket.isClosed();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		161,
		21,
		104,
		159,
		32
	})]
	public virtual string socketStatus()
	{
		// Gives the closed and connected flags as text, or a fixed message when init has not yet
		// created a socket.
		return (this.socket != null) ? new StringBuilder().append("isClosed: ").append(this.socket.isClosed()).append("--isConnected: ").append(this.socket.isConnected()).toString() : "Socket is null";
	}

	[Throws(new string[]
	{
		"java.io.IOException",
		"java.lang.InterruptedException"
	})]
	[MethodImpl(MethodImplOptions.Synchronized | MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		160,
		185,
		114,
		127,
		7,
		103,
		103,
		109,
		113,
		111,
		107
	})]
	public virtual string getObjectProperties(string n)
	{
		// The "ap" tag selects the branch in run that waits for bracketed text, strips framing
		// bytes and cuts the text after the last ")". Because this method is synchronized on the
		// instance and wait releases only pauseLock, the ping thread's sendData blocks until this
		// method returns.
		this.mRequestType = "ap";
		System.Threading.Thread.MemoryBarrier();
		this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("getObjectProperties--214--request").append(n).toString());
		byte[] data = Utility.hexStringToByteArray(n);
		// Sending while holding pauseLock means the reader cannot notify between the send and the
		// wait, since notify needs the same lock and gets it only once wait releases it.
		object obj = this.pauseLock;
		System.Threading.Monitor.Enter(obj);
		try
		{
			this.sendData(data);
			// Returns on notify or after 6000 ms; on timeout the method returns whatever
			// responseData holds at that moment, which is null if nothing was stored.
			java.lang.Object.instancehelper_wait(this.pauseLock, 6000L);
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		// Drops partial reply bytes so they do not mix into the next request's reply.
		this.outputStream.reset();
		return this.responseData;
	}

	[Throws(new string[]
	{
		"java.io.IOException",
		"java.lang.InterruptedException"
	})]
	[MethodImpl(MethodImplOptions.Synchronized | MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		160,
		160,
		114,
		127,
		7,
		103,
		103,
		109,
		113,
		111,
		113,
		107
	})]
	public virtual string getObjectsList(string n)
	{
		// The "ol" branch in run may need several 1460-byte reads before its end condition holds,
		// which is why this wait is 15000 ms rather than 6000.
		this.mRequestType = "ol";
		System.Threading.Thread.MemoryBarrier();
		this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("getObjectsList--191--request").append(n).toString());
		byte[] data = Utility.hexStringToByteArray(n);
		object obj = this.pauseLock;
		System.Threading.Monitor.Enter(obj);
		try
		{
			this.sendData(data);
			java.lang.Object.instancehelper_wait(this.pauseLock, 15000L);
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		this.log(java.lang.Object.instancehelper_getClass(this), "getObjectsList--response--197--");
		this.outputStream.reset();
		return this.responseData;
	}

	[Throws(new string[]
	{
		"java.io.IOException",
		"java.lang.InterruptedException"
	})]
	[MethodImpl(MethodImplOptions.Synchronized | MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		160,
		173,
		114,
		127,
		1,
		103,
		103,
		109,
		113,
		111,
		107
	})]
	public virtual string getPresentValue(string n)
	{
		// The "pv" branch in run hands back the accumulated text as soon as one matching packet
		// arrives, without checking for completeness.
		this.mRequestType = "pv";
		System.Threading.Thread.MemoryBarrier();
		this.log(new StringBuilder().append("LOGS PRESENT VALUE REQUEST- ").append(n).toString());
		byte[] data = Utility.hexStringToByteArray(n);
		object obj = this.pauseLock;
		System.Threading.Monitor.Enter(obj);
		try
		{
			this.sendData(data);
			java.lang.Object.instancehelper_wait(this.pauseLock, 6000L);
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		this.outputStream.reset();
		return this.responseData;
	}

	[MethodImpl(MethodImplOptions.Synchronized | MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		160,
		112,
		114,
		127,
		7,
		103,
		103,
		109,
		113,
		111,
		107
	})]
	[Throws(new string[]
	{
		"java.io.IOException",
		"java.lang.InterruptedException"
	})]
	public virtual string getMSTPName(string n)
	{
		// The "om" branch in run returns the first matching packet's text as is.
		this.mRequestType = "om";
		System.Threading.Thread.MemoryBarrier();
		this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("getMSTPName---169--").append(n).toString());
		byte[] data = Utility.hexStringToByteArray(n);
		object obj = this.pauseLock;
		System.Threading.Monitor.Enter(obj);
		try
		{
			this.sendData(data);
			java.lang.Object.instancehelper_wait(this.pauseLock, 6000L);
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		this.outputStream.reset();
		return this.responseData;
	}

	[Throws(new string[]
	{
		"java.io.IOException",
		"java.lang.InterruptedException"
	})]
	[MethodImpl(MethodImplOptions.Synchronized | MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		160,
		124,
		114,
		127,
		7,
		103,
		103,
		109,
		113,
		111,
		107
	})]
	public virtual string getOutstationSpecifications(string n)
	{
		// Replies whose tag text reads "os" or "00" both complete this request in run.
		this.mRequestType = "os";
		System.Threading.Thread.MemoryBarrier();
		this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("getOutstationSpecifications---187--").append(n).toString());
		byte[] data = Utility.hexStringToByteArray(n);
		object obj = this.pauseLock;
		System.Threading.Monitor.Enter(obj);
		try
		{
			this.sendData(data);
			java.lang.Object.instancehelper_wait(this.pauseLock, 6000L);
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		this.outputStream.reset();
		return this.responseData;
	}

	[LineNumberTable(new byte[]
	{
		160,
		136,
		114,
		127,
		7,
		103,
		103,
		109,
		113,
		111,
		107
	})]
	[Throws(new string[]
	{
		"java.io.IOException",
		"java.lang.InterruptedException"
	})]
	[MethodImpl(MethodImplOptions.Synchronized | MethodImplOptions.NoInlining)]
	public virtual string refreshIQEcoList(string n)
	{
		// The "rl" branch in run returns the first matching packet's text unchanged.
		this.mRequestType = "rl";
		System.Threading.Thread.MemoryBarrier();
		this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("refreshIQEcoList---180--").append(n).toString());
		byte[] data = Utility.hexStringToByteArray(n);
		object obj = this.pauseLock;
		System.Threading.Monitor.Enter(obj);
		try
		{
			this.sendData(data);
			java.lang.Object.instancehelper_wait(this.pauseLock, 6000L);
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		this.outputStream.reset();
		return this.responseData;
	}

	[LineNumberTable(new byte[]
	{
		160,
		148,
		114,
		127,
		7,
		103,
		103,
		109,
		113,
		111,
		107
	})]
	[MethodImpl(MethodImplOptions.Synchronized | MethodImplOptions.NoInlining)]
	[Throws(new string[]
	{
		"java.io.IOException",
		"java.lang.InterruptedException"
	})]
	public virtual string refreshLan(string n)
	{
		// The "gl" branch in run returns the first matching packet's text unchanged.
		this.mRequestType = "gl";
		System.Threading.Thread.MemoryBarrier();
		this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("refreshLan---198--").append(n).toString());
		byte[] data = Utility.hexStringToByteArray(n);
		object obj = this.pauseLock;
		System.Threading.Monitor.Enter(obj);
		try
		{
			this.sendData(data);
			java.lang.Object.instancehelper_wait(this.pauseLock, 6000L);
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		this.outputStream.reset();
		return this.responseData;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		160,
		198,
		114,
		127,
		1,
		103,
		103,
		109,
		113,
		111,
		107
	})]
	[Throws(new string[]
	{
		"java.lang.Exception"
	})]
	public virtual string writePresentValue(string n)
	{
		// This method is not synchronized on the instance, and it sends before taking pauseLock;
		// the "wv" branch in run returns the first matching packet's text.
		this.mRequestType = "wv";
		System.Threading.Thread.MemoryBarrier();
		this.log(new StringBuilder().append("LOGS PRESENT VALUE WRITE REQUEST- ").append(n).toString());
		byte[] data = Utility.hexStringToByteArray(n);
		this.sendData(data);
		object obj = this.pauseLock;
		System.Threading.Monitor.Enter(obj);
		try
		{
			java.lang.Object.instancehelper_wait(this.pauseLock, 6000L);
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		this.outputStream.reset();
		return this.responseData;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		160,
		210,
		114,
		127,
		1,
		103,
		103,
		109,
		113,
		111,
		107
	})]
	[Throws(new string[]
	{
		"java.lang.Exception"
	})]
	public virtual string readDaySchedules(string n)
	{
		// The "ws" branch in run rebuilds the text without framing bytes and finishes only once
		// ")))" or "))" appears; with "))" alone, the reply handed back is null.
		this.mRequestType = "ws";
		System.Threading.Thread.MemoryBarrier();
		this.log(new StringBuilder().append("LOGS PRESENT VALUE WRITE REQUEST- ").append(n).toString());
		byte[] data = Utility.hexStringToByteArray(n);
		this.sendData(data);
		object obj = this.pauseLock;
		System.Threading.Monitor.Enter(obj);
		try
		{
			java.lang.Object.instancehelper_wait(this.pauseLock, 6000L);
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		this.outputStream.reset();
		return this.responseData;
	}

	[LineNumberTable(new byte[]
	{
		160,
		222,
		114,
		127,
		1,
		103,
		103,
		109,
		113,
		111,
		107
	})]
	[MethodImpl(MethodImplOptions.NoInlining)]
	[Throws(new string[]
	{
		"java.lang.Exception"
	})]
	public virtual string readDaySchedulesTest(string n)
	{
		// Same steps and same "ws" tag as readDaySchedules.
		this.mRequestType = "ws";
		System.Threading.Thread.MemoryBarrier();
		this.log(new StringBuilder().append("LOGS PRESENT VALUE WRITE REQUEST- ").append(n).toString());
		byte[] data = Utility.hexStringToByteArray(n);
		this.sendData(data);
		object obj = this.pauseLock;
		System.Threading.Monitor.Enter(obj);
		try
		{
			java.lang.Object.instancehelper_wait(this.pauseLock, 6000L);
		}
		finally
		{
			System.Threading.Monitor.Exit(obj);
		}
		this.outputStream.reset();
		return this.responseData;
	}

	[Throws(new string[]
	{
		"java.io.IOException",
		"java.lang.InterruptedException"
	})]
	[LineNumberTable(new byte[]
	{
		161,
		14,
		104,
		139,
		107
	})]
	[MethodImpl(MethodImplOptions.NoInlining)]
	public virtual void terminate()
	{
		// After the close, the reader's blocked read fails. Its catch logs the error, and both the
		// reader and ping loops exit at their next isClosed check.
		if (this.socket != null)
		{
			this.socket.close();
		}
		Thread.sleep(1000L);
	}

	[HideFromJava]
	public virtual string byteToHex(byte n)
	{
		// These hex helpers, like hexStringToByteArray below, delegate to the default
		// implementations on AbstractClient.
		return AbstractClient.byteToHex(this, n);
	}

	[HideFromJava]
	public virtual string bytesToHex(byte[] n)
	{
		return AbstractClient.bytesToHex(this, n);
	}

	[LineNumberTable(new byte[]
	{
		160,
		243,
		103,
		104,
		144,
		135,
		108,
		254,
		72,
		226,
		57,
		97,
		134,
		189,
		2,
		98,
		167,
		127,
		13
	})]
	[MethodImpl(MethodImplOptions.Synchronized | MethodImplOptions.NoInlining)]
	[Throws(new string[]
	{
		"java.net.SocketException"
	})]
	private void sendData(byte[] n)
	{
		// Clearing first ensures a request that times out cannot return the reply to an earlier
		// request.
		this.responseData = null;
		// Throws before writing if init never ran or the socket was closed. sendPings catches this
		// and ends the ping thread.
		if (this.isTerminated())
		{
			SocketException ex = new SocketException("Socket is closed");
			throw ex;
		}
		this.socketStatus();
		try
		{
			OutputStream outputStream = this.socket.getOutputStream();
			outputStream.write(n);
		}
		catch (System.Exception x)
		{
			// Only exceptions with no Java mapping are rethrown unchanged.
			Exception e = ByteCodeHelper.MapException<Exception>(x, ByteCodeHelper.MapFlags.None);
			if (e == null)
			{
				throw;
			}
			e.printStackTrace();
			try
			{
				this.socket.close();
			}
			catch (IOException e2)
			{
				e2.printStackTrace();
			}
		}
		// The send is logged as hex even when the write above failed.
		this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("LOGS SENT DATA--246--").append(this.bytesToHex(n)).toString());
	}

	[LineNumberTable(new byte[]
	{
		159,
		169,
		113,
		134,
		107,
		109,
		108,
		255,
		10,
		69,
		226,
		61,
		97,
		103,
		134
	})]
	[MethodImpl(MethodImplOptions.NoInlining)]
	[Modifiers(Modifiers.Synthetic | Modifiers.Private)]
	private void sendPings()
	{
		// Waits 5000 ms after start, then sends the same frame every 55000 ms until the socket is
		// closed or sendData throws.
		this.log(java.lang.Object.instancehelper_getClass(this), "--------Ping Thread started----------");
		string text = "820a0077363905303083";
		try
		{
			Thread.sleep(5000L);
			// init assigns socket before starting this thread, so it is not null here.
			while (!this.socket.isClosed())
			{
				byte[] data = Utility.hexStringToByteArray(text);
				this.sendData(data);
				Thread.sleep(55000L);
			}
		}
		catch (SocketException e)
		{
			// Either exception ends the ping thread for good; init is the only place it is
			// started.
			this.log(e);
			e.printStackTrace();
		}
		catch (InterruptedException e)
		{
			this.log(e);
			e.printStackTrace();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[]
	{
		159,
		188,
		191,
		3,
		2,
		97,
		134,
		144,
		107,
		113,
		103,
		135,
		122,
		105,
		101,
		127,
		8,
		191,
		58,
		127,
		8,
		140,
		159,
		38,
		103,
		104,
		137,
		118,
		127,
		13,
		133,
		108,
		109,
		116,
		127,
		12,
		127,
		8,
		110,
		113,
		110,
		107,
		107,
		127,
		76,
		113,
		109,
		127,
		6,
		127,
		10,
		127,
		18,
		117,
		109,
		103,
		106,
		104,
		102,
		98,
		105,
		135,
		238,
		57,
		232,
		73,
		109,
		127,
		5,
		127,
		12,
		110,
		107,
		107,
		159,
		71,
		118,
		127,
		47,
		127,
		1,
		113,
		109,
		127,
		14,
		103,
		106,
		104,
		102,
		98,
		105,
		167,
		238,
		56,
		232,
		74,
		109,
		159,
		5,
		127,
		6,
		113,
		109,
		127,
		14,
		103,
		106,
		104,
		102,
		98,
		105,
		167,
		238,
		56,
		232,
		74,
		109,
		127,
		5,
		110,
		107,
		107,
		127,
		78,
		101,
		110,
		113,
		110,
		107,
		107,
		127,
		76,
		110,
		113,
		110,
		107,
		107,
		127,
		76,
		110,
		113,
		110,
		107,
		107,
		127,
		76,
		124,
		113,
		110,
		107,
		107,
		127,
		76,
		110,
		113,
		110,
		107,
		107,
		127,
		76,
		113,
		109,
		103,
		106,
		104,
		102,
		98,
		105,
		135,
		238,
		57,
		232,
		73,
		105,
		111,
		124,
		110,
		107,
		107,
		127,
		83,
		111,
		103,
		110,
		107,
		107,
		255,
		61,
		76,
		229,
		61,
		98,
		104,
		103,
		133
	})]
	public virtual void run()
	{
		try
		{
			// A failure to set the 5000-byte receive buffer is only printed, and reading goes
			// ahead.
			this.socket.setReceiveBufferSize(5000);
		}
		catch (SocketException e)
		{
			e.printStackTrace();
		}
		while (!this.socket.isClosed())
		{
			try
			{
				// Each pass reads at most 1460 bytes after the first byte, so a longer reply spans
				// several passes and is joined in outputStream.
				byte[] buffer = new byte[1460];
				// The single-byte read blocks until data arrives; -1 means the peer closed the
				// stream, so the socket is closed and the loop condition ends the thread.
				int first = this.socket.getInputStream().read();
				if (first == -1)
				{
					this.socket.close();
					continue;
				}
				ByteArrayOutputStream packet = new ByteArrayOutputStream();
				// data excludes the first byte. For a 17-byte arrival read whole, first holds byte
				// 0 and length is 16.
				packet.write(buffer, 0, this.socket.getInputStream().read(buffer));
				byte[] data = packet.toByteArray();
				int length = data.Length;
				this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("59 Line---Packet Length --").append(length).toString());
				// Recognises ping replies by their length after the first byte (17 or 9) and by
				// fixed byte values at set offsets.
				if ((length == 17 && data[0] == 10 && data[2] == 119 && data[3] == 54 && data[4] == 57) || (length == 9 && data[0] == 0 && data[2] == 119))
				{
					// Given the outer test, every 17-byte match is dropped, since bytes 3 and 4
					// are 54 and 57. A 9-byte match is kept only when byte 3 is 111 and byte 4 is
					// 0, or byte 3 is 0 and byte 4 is 119.
					if ((data[3] != 111 && data[4] != 119) || (data[3] != 0 && data[4] != 0))
					{
						this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("-------PING received------").append(packet).toString());
						packet.reset();
						continue;
					}
				}
				this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append(this.ip).append("--").append(this.byteToHex((byte)first)).append(this.bytesToHex(data))
					.toString());
				ByteArrayOutputStream received = new ByteArrayOutputStream();
				received.write(first);
				received.write(data);
				// The tag check runs on this packet alone, including its first byte; packets
				// without the current request's tag never reach outputStream.
				if (String.instancehelper_indexOf(received.toString(), this.mRequestType) == -1)
				{
					continue;
				}
				this.outputStream.write(first);
				this.outputStream.write(data);
				// Characters 4 and 5 of the accumulated text choose the branch below, not
				// mRequestType. If the text is under 6 characters, substring throws, the outer
				// catch logs it, and the bytes stay in outputStream for the next pass.
				string text = String.instancehelper_substring(this.outputStream.toString(), 4, 6);
				this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("LOGS Raw Result--68-").append(this.outputStream).toString());
				this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("--RequestType--").append(text).toString());
				// Every branch that completes a reply sets responseData, then resets outputStream
				// and notifies inside pauseLock, waking the waiting request method.
				if (String.instancehelper_equalsIgnoreCase(text, "pv"))
				{
					this.responseData = this.outputStream.toString();
					lock (this.pauseLock)
					{
						this.outputStream.reset();
						java.lang.Object.instancehelper_notify(this.pauseLock);
					}
				}
				else if (String.instancehelper_equalsIgnoreCase(text, "ap"))
				{
					string text2 = this.outputStream.toString();
					// All three tests must pass. The text contains ",,)", ",," or ",)", or its
					// first ")" comes after its first ",". Its first "@" is at index length-30 or
					// later. Its first ")" comes after that "@". For 100 characters, "@" must sit
					// at index 70 or beyond.
					bool complete = !((String.instancehelper_lastIndexOf(text2, ",,)") < 0 && String.instancehelper_lastIndexOf(text2, ",,") < 0 && String.instancehelper_lastIndexOf(text2, ",)") < 0 && String.instancehelper_indexOf(text2, ")") <= String.instancehelper_indexOf(text2, ",")) || String.instancehelper_indexOf(text2, "@") < String.instancehelper_length(text2) - 30 || String.instancehelper_indexOf(text2, ")") <= String.instancehelper_indexOf(text2, "@"));
					// Completion also requires this packet's last byte to be 0x83; otherwise bytes
					// keep accumulating for the next pass.
					if (data[length - 1] == 0x83 && complete)
					{
						byte[] bytes = this.outputStream.toByteArray();
						StringBuilder stringBuilder = new StringBuilder();
						// A byte of 1 is dropped with the two bytes after it. A byte of 0x82 is
						// dropped with the eight after it, and the ninth is appended. Every other
						// byte is appended as a char through a signed cast.
						for (int i = 0; i < bytes.Length; i++)
						{
							if (bytes[i] == 1)
							{
								i += 2;
							}
							else
							{
								if (bytes[i] == 0x82)
								{
									i += 9;
								}
								stringBuilder.append((char)(sbyte)bytes[i]);
							}
						}
						this.responseData = stringBuilder.toString();
						// Cuts after the last ")"; with no ")" the index is -1 + 1 = 0, giving an
						// empty string.
						this.responseData = String.instancehelper_substring(this.responseData, 0, String.instancehelper_lastIndexOf(this.responseData, ")") + 1);
						this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("LOGS All Properties--92").append(this.responseData).toString());
						lock (this.pauseLock)
						{
							this.outputStream.reset();
							java.lang.Object.instancehelper_notify(this.pauseLock);
						}
					}
				}
				else if (String.instancehelper_equalsIgnoreCase(text, "ol"))
				{
					this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("123--").append((int)(sbyte)first).append(":")
						.append((int)(sbyte)data[length - 1])
						.append(":")
						.append(length)
						.toString());
					// A single short packet, starting 0x82, ending 0x83, with fewer than 99 bytes
					// after the first, fills responseData without notifying. The caller then sees
					// it only if the check below also matches or when its 15000 ms wait ends.
					if (first == 0x82 && data[length - 1] == 0x83 && length < 99)
					{
						this.log(java.lang.Object.instancehelper_getClass(this), "123-- small packet received for objects list");
						byte[] bytes = this.outputStream.toByteArray();
						this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("ObjectsList-104--").append(this.bytesToHex(bytes)).toString());
						StringBuilder stringBuilder2 = new StringBuilder();
						for (int j = 0; j < bytes.Length; j++)
						{
							if (bytes[j] == 1)
							{
								j += 2;
							}
							else
							{
								if (bytes[j] == 0x82)
								{
									j += 9;
								}
								stringBuilder2.append((char)(sbyte)bytes[j]);
							}
						}
						this.responseData = stringBuilder2.toString();
						this.responseData = String.instancehelper_substring(this.responseData, 0, String.instancehelper_lastIndexOf(this.responseData, ")") + 1);
					}
					// The end of the object list is taken as a final 0x83 with a 4 in the third-
					// or fourth-from-last byte; only then is the waiting method woken.
					if (data[length - 1] == 0x83 && (data[length - 3] == 4 || data[length - 4] == 4))
					{
						this.log(java.lang.Object.instancehelper_getClass(this), "103--whole packet Collected for objects list");
						byte[] bytes = this.outputStream.toByteArray();
						this.log(java.lang.Object.instancehelper_getClass(this), new StringBuilder().append("ObjectsList-120--").append(this.bytesToHex(bytes)).toString());
						StringBuilder stringBuilder3 = new StringBuilder();
						for (int k = 0; k < bytes.Length; k++)
						{
							if (bytes[k] == 1)
							{
								k += 2;
							}
							else
							{
								if (bytes[k] == 0x82)
								{
									k += 9;
								}
								stringBuilder3.append((char)(sbyte)bytes[k]);
							}
						}
						this.responseData = stringBuilder3.toString();
						this.responseData = String.instancehelper_substring(this.responseData, 0, String.instancehelper_lastIndexOf(this.responseData, ")") + 1);
						lock (this.pauseLock)
						{
							this.outputStream.reset();
							java.lang.Object.instancehelper_notify(this.pauseLock);
						}
					}
				}
				else if (String.instancehelper_equalsIgnoreCase(text, "om"))
				{
					this.responseData = this.outputStream.toString();
					lock (this.pauseLock)
					{
						this.outputStream.reset();
						java.lang.Object.instancehelper_notify(this.pauseLock);
					}
				}
				else if (String.instancehelper_equalsIgnoreCase(text, "gl"))
				{
					this.responseData = this.outputStream.toString();
					lock (this.pauseLock)
					{
						this.outputStream.reset();
						java.lang.Object.instancehelper_notify(this.pauseLock);
					}
				}
				else if (String.instancehelper_equalsIgnoreCase(text, "rl"))
				{
					this.responseData = this.outputStream.toString();
					lock (this.pauseLock)
					{
						this.outputStream.reset();
						java.lang.Object.instancehelper_notify(this.pauseLock);
					}
				}
				else if (String.instancehelper_equalsIgnoreCase(text, "os") || String.instancehelper_equalsIgnoreCase(text, "00"))
				{
					this.responseData = this.outputStream.toString();
					lock (this.pauseLock)
					{
						this.outputStream.reset();
						java.lang.Object.instancehelper_notify(this.pauseLock);
					}
				}
				else if (String.instancehelper_equalsIgnoreCase(text, "wv"))
				{
					this.responseData = this.outputStream.toString();
					lock (this.pauseLock)
					{
						this.outputStream.reset();
						java.lang.Object.instancehelper_notify(this.pauseLock);
					}
				}
				else if (String.instancehelper_equalsIgnoreCase(text, "ws"))
				{
					// Strips framing bytes with the same skip rules as the "ap" branch before
					// searching for closing brackets.
					byte[] bytes = this.outputStream.toByteArray();
					StringBuilder stringBuilder4 = new StringBuilder();
					for (int l = 0; l < bytes.Length; l++)
					{
						if (bytes[l] == 1)
						{
							l += 2;
						}
						else
						{
							if (bytes[l] == 0x82)
							{
								l += 9;
							}
							stringBuilder4.append((char)(sbyte)bytes[l]);
						}
					}
					string text3 = stringBuilder4.toString();
					if (String.instancehelper_indexOf(text3, ")))") >= 0)
					{
						// Keeps text up to and including the first ")))", so "a)))b" becomes
						// "a)))".
						this.responseData = String.instancehelper_substring(text3, 0, String.instancehelper_indexOf(text3, ")))") + 3);
						lock (this.pauseLock)
						{
							this.outputStream.reset();
							java.lang.Object.instancehelper_notify(this.pauseLock);
						}
					}
					else if (String.instancehelper_indexOf(text3, "))") >= 0)
					{
						// A reply ending in "))" without ")))" wakes the caller with a null
						// result; text containing neither keeps accumulating.
						this.responseData = null;
						lock (this.pauseLock)
						{
							this.outputStream.reset();
							java.lang.Object.instancehelper_notify(this.pauseLock);
						}
					}
				}
			}
			catch (System.Exception x)
			{
				// Errors inside one pass are logged and printed, and reading continues while the
				// socket stays open.
				Exception e = ByteCodeHelper.MapException<Exception>(x, ByteCodeHelper.MapFlags.None);
				if (e == null)
				{
					throw;
				}
				this.log(e);
				e.printStackTrace();
			}
		}
	}

	[HideFromJava]
	public virtual byte[] hexStringToByteArray(string n)
	{
		// The request methods convert hex through Utility.hexStringToByteArray directly rather
		// than through this method.
		return AbstractClient.hexStringToByteArray(this, n);
	}
}
