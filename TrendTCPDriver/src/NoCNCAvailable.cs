/*
 * Checked exception whose caller-supplied message goes unchanged to java.lang.Exception.
 */
using System;
using System.Net.Sockets;

public class NoCNCAvailable : java.lang.Exception
{
    
    public NoCNCAvailable(System.String message) : 
            base(message)
    {
    }
}
