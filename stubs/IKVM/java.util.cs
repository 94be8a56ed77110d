// Stands in for java.util and java.util.logging of the IKVM runtime the Trend driver (TrendTCPDriver) was
// translated against: only the members the driver and the program call, over .NET collections.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace java.util
{
    public interface Iterator
    {
        bool hasNext();
        object next();
    }

    public interface Collection : java.lang.Iterable
    {
        int size();
        bool add(object o);
        bool addAll(Collection c);
        void clear();
    }

    public interface List : Collection
    {
        object get(int index);
    }

    public interface Set : Collection
    {
    }

    /// <summary>Iterates over a snapshot of the items it was given.</summary>
    internal sealed class SnapshotIterator : Iterator
    {
        private readonly object[] items;
        private int position;

        internal SnapshotIterator(object[] items) { this.items = items; }

        public bool hasNext() => position < items.Length;

        public object next()
        {
            // Java throws NoSuchElementException here, and this stub throws
            // InvalidOperationException instead.
            if (position >= items.Length)
                throw new InvalidOperationException("no more elements");
            return items[position++];
        }
    }

    /// <summary>
    /// Base of the collections: locked inside, because the driver's discovery thread adds while
    /// callers iterate; iteration runs over a snapshot.
    /// </summary>
    public abstract class AbstractCollection : java.lang.Object, Collection
    {
        protected abstract ICollection<object> items { get; }

        public int size()
        {
            lock (items) return items.Count;
        }

        public virtual bool add(object o)
        {
            lock (items)
            {
                int before = items.Count;
                items.Add(o);
                return items.Count != before;
            }
        }

        public bool addAll(Collection c)
        {
            bool changed = false;
            foreach (var o in c)
                changed |= add(o);
            return changed;
        }

        public void clear()
        {
            lock (items) items.Clear();
        }

        internal object[] toArray()
        {
            lock (items) return items.ToArray();
        }

        public Iterator iterator() => new SnapshotIterator(toArray());

        public IEnumerator GetEnumerator() => toArray().GetEnumerator();

        public override string toString() => "[" + string.Join(", ", toArray().Select(java.lang.String.valueOf)) + "]";
    }

    public class ArrayList : AbstractCollection, List
    {
        private readonly List<object> list = new List<object>();

        protected override ICollection<object> items => list;

        public object get(int index)
        {
            // An index out of range raises ArgumentOutOfRangeException rather than Java's
            // IndexOutOfBoundsException.
            lock (list) return list[index];
        }
    }

    public class HashSet : AbstractCollection, Set
    {
        private readonly HashSet<object> set = new HashSet<object>();

        protected override ICollection<object> items => set;
    }

    public class HashMap : java.lang.Object
    {
        private readonly Dictionary<object, object> map = new Dictionary<object, object>();

        /// <summary>
        /// Java's HashMap accepts a null key. Here get and containsKey report nothing for null, and
        /// put with a null key throws from Dictionary.
        /// </summary>
        public object get(object key) => key != null && map.TryGetValue(key, out var value) ? value : null;

        public object put(object key, object value)
        {
            var previous = get(key);
            map[key] = value;
            return previous;
        }

        public bool containsKey(object key) => key != null && map.ContainsKey(key);

        public object remove(object key)
        {
            var previous = get(key);
            if (key != null)
                map.Remove(key);
            return previous;
        }

        /// <summary>The keys as they are now.</summary>
        public Set keySet()
        {
            var keys = new HashSet();
            foreach (var key in map.Keys)
                keys.add(key);
            return keys;
        }

        public void clear() => map.Clear();
    }

    public static class Arrays
    {
        /// <summary>Java's form, bytes signed: [84, 82, -1].</summary>
        public static string toString(byte[] a) => a == null ? "null" : "[" + string.Join(", ", a.Select(b => ((sbyte)b).ToString())) + "]";
    }
}

namespace java.util.logging
{
    public class Level : java.lang.Object
    {
        public static readonly Level SEVERE = new Level("SEVERE");
        public static readonly Level INFO = new Level("INFO");

        private readonly string name;

        private Level(string name) { this.name = name; }

        public override string toString() => name;
    }

    public class LogRecord : java.lang.Object
    {
        private readonly Level level;
        private readonly string message;
        private readonly long millis = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

        public LogRecord(Level level, string message)
        {
            this.level = level;
            this.message = message;
        }

        internal string loggerName;
        internal Exception thrown;

        public Level getLevel() => level;
        public string getMessage() => message;
        public long getMillis() => millis;
        public string getLoggerName() => loggerName;
        public Exception getThrown() => thrown;
        /// <summary>
        /// Java infers the calling class and method. This stub always reports null for both.
        /// </summary>
        public string getSourceClassName() => null;
        public string getSourceMethodName() => null;
    }

    public abstract class Formatter : java.lang.Object
    {
        public abstract string format(LogRecord record);

        public virtual string formatMessage(LogRecord record) => record.getMessage();
    }

    public abstract class Handler : java.lang.Object
    {
        protected Formatter formatter;

        public void setFormatter(Formatter newFormatter) { formatter = newFormatter; }

        public abstract void publish(LogRecord record);
    }

    /// <summary>
    /// Appends records to a file. Handlers on the same file share one writer, as the driver opens
    /// "TTransport.log" once per client.
    /// </summary>
    public class FileHandler : Handler
    {
        private static readonly Dictionary<string, StreamWriter> writers = new Dictionary<string, StreamWriter>();
        private readonly StreamWriter writer;

        public FileHandler(string pattern, bool append)
        {
            // The pattern is taken as a plain path, without Java's %-expansion, lock file or
            // rotation. The shared writers are never closed.
            string path = Path.GetFullPath(pattern);
            try
            {
                lock (writers)
                {
                    if (!writers.TryGetValue(path, out writer))
                    {
                        var stream = new FileStream(path, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
                        writer = new StreamWriter(stream) { AutoFlush = true };
                        writers[path] = writer;
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new java.io.IOException(e.Message, e);
            }
        }

        public override void publish(LogRecord record)
        {
            // As Java's StreamHandler: the formatter's text is written as it is, line end included.
            string line = formatter?.format(record);
            if (line == null)
            {
                // Without a formatter this plain line is written, whereas Java's FileHandler
                // defaults to XMLFormatter.
                line = record.getMillis() + " " + record.getLoggerName() + " " + record.getLevel() + " " + record.getMessage() + Environment.NewLine;
                if (record.getThrown() != null)
                    line += record.getThrown() + Environment.NewLine;
            }
            lock (writer) writer.Write(line);
        }
    }

    public class Logger : java.lang.Object
    {
        private static readonly Dictionary<string, Logger> loggers = new Dictionary<string, Logger>();
        private readonly string name;
        private readonly List<Handler> handlers = new List<Handler>();

        private Logger(string name) { this.name = name; }

        /// <summary>
        /// Loggers here have no level filtering and no parent. Records reach only handlers added
        /// directly, while Java also passes them to the root logger's console handler.
        /// </summary>
        public static Logger getLogger(string name)
        {
            lock (loggers)
            {
                if (!loggers.TryGetValue(name, out var logger))
                    loggers[name] = logger = new Logger(name);
                return logger;
            }
        }

        /// <summary>A null handler (its file could not be opened) is left out.</summary>
        public void addHandler(Handler handler)
        {
            if (handler == null)
                return;
            lock (handlers) handlers.Add(handler);
        }

        public void info(string msg) => publish(new LogRecord(Level.INFO, msg));

        public void log(Level level, string msg, Exception thrown) => publish(new LogRecord(level, msg) { thrown = thrown });

        private void publish(LogRecord record)
        {
            record.loggerName = name;
            Handler[] current;
            lock (handlers) current = handlers.ToArray();
            foreach (var handler in current)
                handler.publish(record);
        }
    }
}

namespace java.util.concurrent
{
    /// <summary>The driver's list written by its receive thread while callers read it; the stand-in's
    /// ArrayList already locks and iterates over a snapshot.</summary>
    public class CopyOnWriteArrayList : ArrayList
    {
    }
}
