/*
 * Pairs an object type with an instance number and builds an identifier string from them on
 * demand. The identifier is not cached, so changing either field through its setter changes what
 * getObjectIdentifier returns next.
 */
using IKVM.Attributes;
using java.lang;
using System.Runtime.CompilerServices;
using utils;

[SourceFile("TObjectIdentifier.java")]
public class TObjectIdentifier : Object
{
    private TObjectType objectType;

    private int instanceNumber;

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(new byte[]
    {
        159,
        150,
        104,
        103,
        103
    })]
    public TObjectIdentifier(TObjectType objectType, int instanceNumber)
    {
        this.objectType = objectType;
        this.instanceNumber = instanceNumber;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [LineNumberTable(14)]
    public virtual string getObjectIdentifier()
    {
        // The result is the type's gettType() text directly followed by the instance number
        // converted by Utility.convertDecimalToASCIIToHex, with no separator between the two
        // parts.
        return new StringBuilder().append(objectType.gettType()).append(Utility.convertDecimalToASCIIToHex(instanceNumber)).toString();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual TObjectType getObjectType()
    {
        return objectType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void setObjectType(TObjectType objectType)
    {
        this.objectType = objectType;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual int getInstanceNumber()
    {
        return instanceNumber;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public virtual void setInstanceNumber(int instanceNumber)
    {
        this.instanceNumber = instanceNumber;
    }
}
