// Stands in for java.io of the IKVM runtime the Trend driver (TrendTCPDriver) was translated against:
// only the members the driver calls, with Java semantics over .NET.
using System;

namespace java.io
{
    public class IOException : java.lang.Exception
    {
        public IOException(string message) : base(message) { }
        public IOException(string message, Exception cause) : base(message, cause) { }
    }

    public class PrintStream : java.lang.Object
    {
        private readonly System.IO.TextWriter writer;

        public PrintStream(System.IO.TextWriter writer) { this.writer = writer; }

        public virtual void println(string s) => writer.WriteLine(s ?? "null");

        public virtual void println(object o) => writer.WriteLine(java.lang.String.valueOf(o));
    }

    public abstract class Writer : java.lang.Object
    {
        internal abstract void write(string s);
    }

    public class StringWriter : Writer
    {
        private readonly System.Text.StringBuilder buffer = new System.Text.StringBuilder();

        internal override void write(string s) => buffer.Append(s);

        public override string toString() => buffer.ToString();
    }

    public class PrintWriter : Writer
    {
        private readonly Writer target;

        public PrintWriter(Writer target) { this.target = target; }

        internal override void write(string s) => target.write(s);

        public virtual void println() => write(Environment.NewLine);

        public virtual void println(string s) => write((s ?? "null") + Environment.NewLine);

        /// <summary>
        /// Closing does nothing in this stub, while Java's PrintWriter.close also closes the writer
        /// it wraps.
        /// </summary>
        public virtual void close() { }
    }

    public abstract class OutputStream : java.lang.Object
    {
        public abstract void write(int b);

        public virtual void write(byte[] b) => write(b, 0, b.Length);

        public virtual void write(byte[] b, int off, int len)
        {
            for (int i = 0; i < len; i++)
                write(b[off + i]);
        }
    }

    public abstract class InputStream : java.lang.Object
    {
        /// <summary>The next byte (0..255), or -1 at the end of the stream.</summary>
        public abstract int read();

        /// <summary>Bytes read into b, or -1 at the end of the stream.</summary>
        public abstract int read(byte[] b);
    }

    /// <summary>Synchronized like Java's; toString maps each byte to one char (ISO-8859-1).</summary>
    public class ByteArrayOutputStream : OutputStream
    {
        private readonly System.IO.MemoryStream buffer = new System.IO.MemoryStream();

        public override void write(int b)
        {
            lock (buffer) buffer.WriteByte((byte)b);
        }

        public override void write(byte[] b, int off, int len)
        {
            // Bad bounds throw .NET's IndexOutOfRangeException in this stub, where Java's
            // ByteArrayOutputStream throws IndexOutOfBoundsException, so catch blocks written for
            // the Java type do not see it.
            if (off < 0 || len < 0 || off + len > b.Length)
                throw new IndexOutOfRangeException();
            lock (buffer) buffer.Write(b, off, len);
        }

        public virtual byte[] toByteArray()
        {
            lock (buffer) return buffer.ToArray();
        }

        public virtual void reset()
        {
            lock (buffer) buffer.SetLength(0);
        }

        public override string toString()
        {
            byte[] bytes = toByteArray();
            var chars = new char[bytes.Length];
            for (int i = 0; i < bytes.Length; i++)
                chars[i] = (char)bytes[i];
            return new string(chars);
        }
    }
}
