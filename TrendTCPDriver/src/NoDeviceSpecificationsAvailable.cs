/*
 * Checked exception whose caller-supplied message goes unchanged to java.lang.Exception.
 */
using System;
using System.Net.Sockets;

public class NoDeviceSpecificationsAvailable : java.lang.Exception
{
    
    public NoDeviceSpecificationsAvailable(System.String message) : 
            base(message)
    {
    }
}
