/*
 * Holds three strings, a time, a value and a type, which the constructor sets and plain getters
 * read back; no member of the class changes them afterwards.
 */
using System;
using System.Net.Sockets;
using System.Text;

public class TimeValue : java.lang.Object
{
    private System.String time;
    private System.String value;
    private System.String type;
    
    public TimeValue(System.String time, System.String value, System.String type)
    {
        this.time = time;
        this.value = value;
        this.type = type;
    }
    
    public virtual System.String getTime()
    {
        return time;
    }
    
    public virtual System.String getValue()
    {
        return value;
    }
    
    public virtual System.String getType()
    {
        return type;
    }
    
    /// <summary>
    /// Renders as TimeValue [time=..., value=..., type=...], and StringBuilder writes any null
    /// field as the text null.
    /// </summary>
    public override System.String toString()
    {
        return new java.lang.StringBuilder().append("TimeValue [time=").append(time).append(", value=").append(value).append(", type=").append(type).append("]").toString();
    }
}
