/*
 * Sends log output to both standard output and a java.util.logging Logger, which writes through a
 * FileHandler to an appending log file. The constructor creates the logger, formatter and file
 * handler once, so each instance or subclass gets its own file target. The log overloads prefix
 * messages with a class name and then print them to the console and the logger. The nested
 * LogFormatter turns each record into one space-separated line, with a stack trace when the record
 * carries an exception.
 */
using IKVM.Attributes;
using java.io;
using java.lang;
using java.util.logging;
using System.Runtime.CompilerServices;

[SourceFile("LogsHandler.java")]
public class LogsHandler : Object
{
    /// <summary>
    /// The logger is named after the runtime class of the instance, so a subclass logs under its
    /// own name.
    /// </summary>
    [Modifiers(Modifiers.Private | Modifiers.Final)]
    private Logger logger;

    internal FileHandler handler;

    internal Formatter formatter;

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        188,
        232,
        27,
        187,
        236,
        100,
        223,
        0,
        2,
        97,
        134,
        113
    })]
    public LogsHandler(string fileName)
    {
        logger = Logger.getLogger(Object.instancehelper_getClass(this).getName());
        formatter = new LogFormatter();
        try
        {
            // The second argument opens the file in append mode, so earlier log lines are kept
            // when a new instance or process starts.
            handler = new FileHandler(fileName, true);
            handler.setFormatter(formatter);
        }
        catch (IOException e)
        {
            // If the file cannot be opened, the error is only printed and construction goes on
            // with handler still unset.
            Throwable.instancehelper_printStackTrace(e);
        }
        logger.addHandler(handler);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        7,
        107,
        127,
        22
    })]
    public virtual void log(string msg)
    {
        // The raw message goes to the console without a prefix, while the logged copy below
        // carries the "ClassName." prefix.
        java.lang.System.@out.println(msg);
        // getClass() is the runtime class, so a call made from a subclass such as
        // TestTrendUDPClient logs as "TestTrendUDPClient.msg".
        logger.info(new StringBuilder().append(Object.instancehelper_getClass(this).getName()).append(".").append(msg)
            .toString());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        12,
        127,
        16,
        127,
        17
    })]
    public virtual void log(Class className, string msg)
    {
        // Unlike log(String), this overload uses the caller-supplied class name for both the
        // console and the logger.
        java.lang.System.@out.println(new StringBuilder().append(className.getName()).append(".").append(msg).toString());
        logger.info(new StringBuilder().append(className.getName()).append(".").append(msg).toString());
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        17,
        102,
        112,
        119
    })]
    public virtual void log(System.Exception t)
    {
        // The exception is reported three times: full trace to stderr, message only to stdout, and
        // a SEVERE record with the throwable attached, which LogFormatter expands into a trace.
        Throwable.instancehelper_printStackTrace(t);
        java.lang.System.@out.println(Throwable.instancehelper_getMessage(t));
        logger.log(Level.SEVERE, Throwable.instancehelper_getMessage(t), t);
    }

    /// <summary>
    /// Formats each record as one line: millis, source, logger name, level, message and an optional
    /// stack trace, separated by single spaces and ended by the platform line separator.
    /// </summary>
    internal class LogFormatter : Formatter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [LineNumberTable(new byte[]
        {
            159,
            157,
            102,
            139,
            191,
            9,
            2,
            97,
            134,
            104,
            191,
            9,
            135,
            104,
            103,
            104,
            103,
            105,
            103,
            109,
            103,
            137,
            127,
            12,
            63,
            38
        })]
        public override string format(LogRecord record)
        {
            string text = "";
            // When the source class name is set but cannot be loaded, the trace is printed and
            // text stays empty, although the method name is still appended.
            if (record.getSourceClassName() != null)
            {
                try
                {
                    text = Class.forName(record.getSourceClassName()).getSimpleName();
                }
                catch (ClassNotFoundException e)
                {
                    Throwable.instancehelper_printStackTrace(e);
                }
                if (record.getSourceMethodName() != null)
                {
                    text = new StringBuilder().append(text).append(" ").append(record.getSourceMethodName()).toString();
                }
            }
            else
            {
                // If no source class is known, the logger name stands in, so it then appears twice
                // in the line.
                text = record.getLoggerName();
            }
            string message = formatMessage(record);
            string exceptionAsString = "";
            if (record.getThrown() != null)
            {
                // The trace is rendered into a string with a leading newline, so it starts on the
                // line after the message.
                StringWriter sw = new StringWriter();
                PrintWriter pw = new PrintWriter(sw);
                pw.println();
                Throwable.instancehelper_printStackTrace(record.getThrown(), pw);
                pw.close();
                exceptionAsString = sw.toString();
            }
            // With no exception, exceptionAsString is empty and the line ends in a trailing space
            // before the separator, e.g. "<millis> <source> TestTrendUDPClient INFO
            // TestTrendUDPClient.msg ".
            return new StringBuilder().append(record.getMillis()).append(" ").append(text).append(" ")
                .append(record.getLoggerName())
                .append(" ")
                .append(record.getLevel())
                .append(" ")
                .append(message)
                .append(" ")
                .append(exceptionAsString)
                .append(java.lang.System.lineSeparator())
                .toString();
        }
    }
}
