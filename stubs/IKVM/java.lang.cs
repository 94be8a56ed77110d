// Stands in for java.lang of the IKVM runtime the Trend driver (TrendTCPDriver) was translated against:
// only the members the driver and the program call, with Java semantics over .NET.
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

namespace java.lang
{
    public class Object
    {
        public virtual string toString() => instancehelper_getClass(this).getName() + "@" + GetHashCode().ToString("x");

        public override string ToString() => toString();

        public static Class instancehelper_getClass(object o) => Class.of(o.GetType());

        /// <summary>Object.wait(ms): the caller holds the monitor of o.</summary>
        public static void instancehelper_wait(object o, long ms)
        {
            // A wait of 0 ms returns at once here, while Java's wait(0) waits until notified.
            try
            {
                Monitor.Wait(o, global::System.TimeSpan.FromMilliseconds(ms));
            }
            catch (ThreadInterruptedException e)
            {
                throw new InterruptedException(e.Message);
            }
        }

        public static void instancehelper_notify(object o) => Monitor.Pulse(o);

        public static string instancehelper_toString(object o) => o.ToString();
    }

    public interface Runnable
    {
        void run();
    }

    public interface Iterable : global::System.Collections.IEnumerable
    {
        java.util.Iterator iterator();
    }

    public sealed class Class : Object
    {
        private static readonly ConcurrentDictionary<global::System.Type, Class> classes = new ConcurrentDictionary<global::System.Type, Class>();
        private readonly global::System.Type type;

        private Class(global::System.Type type) { this.type = type; }

        internal static Class of(global::System.Type type) => classes.GetOrAdd(type, t => new Class(t));

        internal global::System.Type type_() => type;

        public string getName() => type.FullName;

        public string getSimpleName() => type.Name;

        public static Class forName(string name)
        {
            foreach (var assembly in global::System.AppDomain.CurrentDomain.GetAssemblies())
            {
                var t = assembly.GetType(name);
                if (t != null)
                    return of(t);
            }
            throw new ClassNotFoundException(name);
        }
    }

    public class Throwable : global::System.Exception
    {
        private readonly string detailMessage;

        public Throwable(string message) : base(message) { detailMessage = message; }

        public Throwable(string message, global::System.Exception cause) : base(message, cause) { detailMessage = message; }

        public virtual string getMessage() => detailMessage;

        public virtual void printStackTrace() => global::System.Console.Error.WriteLine(this);

        public static void instancehelper_printStackTrace(global::System.Exception e) => global::System.Console.Error.WriteLine(e);

        public static void instancehelper_printStackTrace(global::System.Exception e, java.io.PrintWriter writer) => writer.println(e.ToString());

        public static string instancehelper_getMessage(global::System.Exception e) => e is Throwable t ? t.getMessage() : e.Message;
    }

    public class Exception : Throwable
    {
        public Exception(string message) : base(message) { }
        public Exception(string message, global::System.Exception cause) : base(message, cause) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, global::System.Exception cause) : base(message, cause) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class NumberFormatException : IllegalArgumentException
    {
        public NumberFormatException(string message) : base(message) { }
    }

    public class InterruptedException : Exception
    {
        public InterruptedException(string message) : base(message) { }
    }

    public class ClassNotFoundException : Exception
    {
        public ClassNotFoundException(string message) : base(message) { }
    }

    public static class System
    {
        public static java.io.PrintStream @out { get; } = new java.io.PrintStream(global::System.Console.Out);

        public static string lineSeparator() => global::System.Environment.NewLine;

        public static void arraycopy(object src, int srcPos, object dest, int destPos, int length)
            => global::System.Array.Copy((global::System.Array)src, srcPos, (global::System.Array)dest, destPos, length);
    }

    public class Thread : Object
    {
        private readonly global::System.Threading.Thread thread;

        public Thread(Runnable target)
        {
            // The thread is a background thread, so it does not keep the process alive. Java
            // threads are non-daemon by default and keep the JVM running.
            thread = new global::System.Threading.Thread(target.run) { IsBackground = true };
        }

        public virtual void start() => thread.Start();

        public static void sleep(long ms)
        {
            try
            {
                global::System.Threading.Thread.Sleep(global::System.TimeSpan.FromMilliseconds(ms));
            }
            catch (ThreadInterruptedException e)
            {
                throw new InterruptedException(e.Message);
            }
        }
    }

    /// <summary>Java's String methods on .NET strings: Java regexes, (begin, end) substrings.</summary>
    public static class String
    {
        public static bool instancehelper_equalsIgnoreCase(string s, string other)
            => other != null && string.Equals(s, other, global::System.StringComparison.OrdinalIgnoreCase);

        /// <summary>Splits around the regex; trailing empty strings are dropped, as in Java.</summary>
        public static string[] instancehelper_split(string s, string regex)
        {
            if (s.Length == 0)
                return new[] { s };
            // Regex.Split uses .NET regex syntax and adds the text of any capturing groups to the
            // result. Java's split does neither. Java also drops a leading empty string left by a
            // zero-width match at the start, which this stub keeps.
            var parts = Regex.Split(s, regex);
            int n = parts.Length;
            while (n > 0 && parts[n - 1].Length == 0)
                n--;
            return parts.Take(n).ToArray();
        }

        public static int instancehelper_indexOf(string s, string str) => s.IndexOf(str, global::System.StringComparison.Ordinal);

        public static int instancehelper_lastIndexOf(string s, string str)
            => str.Length == 0 ? s.Length : s.LastIndexOf(str, global::System.StringComparison.Ordinal);

        public static string instancehelper_substring(string s, int beginIndex, int endIndex) => s.Substring(beginIndex, endIndex - beginIndex);

        public static int instancehelper_length(string s) => s.Length;

        public static string valueOf(int i) => i.ToString(CultureInfo.InvariantCulture);

        public static string valueOf(object o) => o == null ? "null" : o.ToString();
    }

    public sealed class StringBuilder : Object
    {
        private readonly global::System.Text.StringBuilder sb;

        public StringBuilder() { sb = new global::System.Text.StringBuilder(); }

        public StringBuilder(string s) { sb = new global::System.Text.StringBuilder(s); }

        public StringBuilder append(string s) { sb.Append(s ?? "null"); return this; }

        public StringBuilder append(object o) { sb.Append(String.valueOf(o)); return this; }

        public StringBuilder append(int i) { sb.Append(i.ToString(CultureInfo.InvariantCulture)); return this; }

        public StringBuilder append(long l) { sb.Append(l.ToString(CultureInfo.InvariantCulture)); return this; }

        public StringBuilder append(char c) { sb.Append(c); return this; }

        public StringBuilder append(bool b) { sb.Append(b ? "true" : "false"); return this; }

        public int length() => sb.Length;

        public StringBuilder delete(int start, int end)
        {
            sb.Remove(start, global::System.Math.Min(end, sb.Length) - start);
            return this;
        }

        public int lastIndexOf(string str) => String.instancehelper_lastIndexOf(sb.ToString(), str);

        public override string toString() => sb.ToString();
    }

    /// <summary>
    /// Equals and GetHashCode are not overridden, so two Integers holding the same value are not
    /// equal here. In Java, equals compares their values. valueOf also builds a new object each
    /// time, where Java caches small values.
    /// </summary>
    public sealed class Integer : Object
    {
        private readonly int value;

        public Integer(int value) { this.value = value; }

        public static int parseInt(string s) => parseInt(s, 10);

        /// <summary>Java's parseInt: optional sign, then digits of the radix only; else NumberFormatException.</summary>
        public static int parseInt(string s, int radix)
        {
            if (s == null)
                throw new NumberFormatException("null");
            int i = 0;
            bool negative = false;
            if (s.Length > 0 && (s[0] == '-' || s[0] == '+'))
            {
                negative = s[0] == '-';
                i = 1;
            }
            if (i == s.Length)
                throw new NumberFormatException("For input string: \"" + s + "\"");
            long result = 0;
            for (; i < s.Length; i++)
            {
                int digit = digitOf(s[i]);
                if (digit < 0 || digit >= radix)
                    throw new NumberFormatException("For input string: \"" + s + "\"");
                result = result * radix + digit;
                if (result > (negative ? 2147483648L : int.MaxValue))
                    throw new NumberFormatException("For input string: \"" + s + "\"");
            }
            return (int)(negative ? -result : result);
        }

        private static int digitOf(char c)
        {
            if (c >= '0' && c <= '9') return c - '0';
            if (c >= 'a' && c <= 'z') return c - 'a' + 10;
            if (c >= 'A' && c <= 'Z') return c - 'A' + 10;
            return -1;
        }

        public static Integer valueOf(string s) => new Integer(parseInt(s));

        public static Integer valueOf(int i) => new Integer(i);

        public int intValue() => value;

        public override string toString() => String.valueOf(value);
    }

    public sealed class Short : Object
    {
        private readonly short value;

        private Short(short value) { this.value = value; }

        public static Short valueOf(short s) => new Short(s);

        public short shortValue() => value;

        public override bool Equals(object obj) => obj is Short other && other.value == value;

        public override int GetHashCode() => value;

        public override string toString() => String.valueOf(value);
    }

    public sealed class Character : Object
    {
        private readonly char value;

        public Character(char value) { this.value = value; }

        public static Character valueOf(char c) => new Character(c);

        public override string toString() => value.ToString();
    }

    public static class Double
    {
        /// <summary>Java's form: at least one decimal ("3.0"), scientific notation outside 10^-3..10^7.</summary>
        public static string toString(double d)
        {
            if (double.IsNaN(d)) return "NaN";
            if (double.IsInfinity(d)) return d > 0 ? "Infinity" : "-Infinity";
            double a = global::System.Math.Abs(d);
            if (a == 0 || (a >= 1e-3 && a < 1e7))
            {
                string s = d.ToString("R", CultureInfo.InvariantCulture);
                return s.Contains(".") ? s : s + ".0";
            }
            int exponent = (int)global::System.Math.Floor(global::System.Math.Log10(a));
            string mantissa = toString(d / global::System.Math.Pow(10, exponent));
            return mantissa + "E" + exponent;
        }
    }

    public abstract class Enum : Object
    {
        private readonly string enumName;

        /// <summary>
        /// The ordinal is discarded, so no ordinal() or compareTo by ordinal is available, unlike
        /// Java's Enum.
        /// </summary>
        protected Enum(string name, int ordinal)
        {
            enumName = name;
        }

        public override string toString() => enumName;

        /// <summary>The constant of the enum class with that name, found through its values().</summary>
        public static Enum valueOf(Class enumType, string name)
        {
            var values = (Enum[])enumType.type_().GetMethod("values").Invoke(null, null);
            foreach (var value in values)
            {
                if (value.enumName == name)
                    return value;
            }
            throw new IllegalArgumentException("No enum constant " + enumType.getName() + "." + name);
        }
    }
}
