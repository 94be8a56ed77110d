/*
 * Collects DailySchedule entries in insertion order inside one Java ArrayList. getDailySchedules
 * and the dailySchedules property hand out that same live list, so changes made through either are
 * seen by every holder of the object.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Text;
using IKVM.Attributes;

public class WeeklySchedule : java.lang.Object
{
    
    /// <summary>
    /// The Signature attribute records the element type for Java; the field itself is a raw
    /// ArrayList, and code in the same assembly can reach it directly.
    /// </summary>
    [Signature("Ljava/util/ArrayList<LDailySchedule;>;")]
    internal java.util.ArrayList weekSchedule;
    
    public WeeklySchedule() : 
            base()
    {
        // The list starts empty; addDailySchedule appends without checking for null or duplicate
        // entries.
        this.weekSchedule = new java.util.ArrayList();
    }
    
    [Signature("()Ljava/util/ArrayList<LDailySchedule;>;")]
    public virtual java.util.ArrayList getDailySchedules()
    {
        return weekSchedule;
    }
    
    public virtual void  addDailySchedule(DailySchedule dailySchedule)
    {
        weekSchedule.add(dailySchedule);
    }
    
    public override System.String toString()
    {
        return new java.lang.StringBuilder().append("WeeklySchedule [weekSchedule=").append((object)weekSchedule).append("]").toString();
    }

    /// <summary>
    /// A .NET-only view of the list, hidden from Java; because the setter is private, only this
    /// class can swap in another list.
    /// </summary>
    public java.util.ArrayList dailySchedules
    {
        [HideFromJava]
        
        get
        {
            return this.weekSchedule;
        }
        
        [HideFromJava]
        private set
        {
            this.weekSchedule = value;
        }
    }
}
