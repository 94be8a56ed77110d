/*
 * Holds one day's TimeValue entries in insertion order. addDayTimeValueSchedule appends to the
 * list, getDaySchedule hands out the list itself, and toString embeds the list's own string form.
 */
using System.Runtime.CompilerServices;
using IKVM.Attributes;
using java;
using java.lang;
using java.util;

public class DailySchedule : java.lang.Object
{
	[Signature("Ljava/util/ArrayList<LTimeValue;>;")]
	[Modifiers(Modifiers.Private | Modifiers.Final)]
	private ArrayList daySchedule;

	[LineNumberTable(new byte[] { 159, 148, 104, 107 })]
	[MethodImpl(MethodImplOptions.NoInlining)]
	public DailySchedule()
	{
		this.daySchedule = new ArrayList();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(new byte[] { 159, 153, 109 })]
	public virtual void addDayTimeValueSchedule(TimeValue dayTimeValueSchedule)
	{
		// Nothing is checked before appending, so null and duplicate entries are stored as given,
		// in call order.
		this.daySchedule.add((object)dayTimeValueSchedule);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[Signature("()Ljava/util/ArrayList<LTimeValue;>;")]
	public virtual ArrayList getDaySchedule()
	{
		// Returns the live list rather than a copy, so changes a caller makes alter this schedule.
		return this.daySchedule;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	[LineNumberTable(20)]
	public override string toString()
	{
		return new StringBuilder().append("DailySchedule [daySchedule=").append((object)this.daySchedule).append("]")
			.toString();
	}
}
