/*
 * Reads fields from a raw device reply at offsets relative to a moving cursor. After
 * removeTrendSignature sets the cursor, getLan and getNode read fixed offsets. getPorts walks the
 * port table and moves the cursor past it, so getDeviceName must run after getPorts.
 */
using System;
using System.Collections.Generic;
using System.Text;
using java.lang;
using java.util;
using utils;

public class ParseDevice : java.lang.Object {

    private byte[] data;
    /// <summary>
    /// Cursor shared by every reader; it starts at 0 and is advanced by getPorts.
    /// </summary>
    private int head;

    public ParseDevice(byte[] data) {
        this.data = data;
    }

    public virtual void removeTrendSignature() {
        head = 14;
    }

    public virtual int getLan() {
        return (((sbyte) data[(head + 24)]));
    }

    public virtual int getNode() {
        return (((sbyte) data[(head + 25)]));
    }

    public virtual List getPorts() {
        int pos = head + 31;
        // The port count is the byte just before the first entry; each entry is 8 bytes, and only
        // complete ones are read.
        int no_of_port = pos <= data.Length ? (((sbyte) data[(pos - 1)])) : 0;
        var ports = new ArrayList();
        for (int i = 0; i < no_of_port && pos + 8 <= data.Length; i++) {
            var port = new Port();
            if (((sbyte) data[pos]) == 1)
                port.setUsed(false);
            else if (((sbyte) data[pos]) == 2)
                port.setUsed(true);
            pos = pos + 1;
            int mode = (((sbyte) data[pos]));
            port.setCncAddress(mode);
            pos = pos + 1;

            var bytes = new byte[] {data[pos], data[(pos + 1)]};
            // The two bytes are read big-endian: 0x1F, 0x90 gives 8080.
            int port_num = java.lang.Integer.parseInt(Utility.bytesToHex(bytes), 16);
            port.setPort(port_num);
            var ip = "";
            for (int j = 2; j < 6; j++) {
                // Hex and back yields each octet unsigned, so 0xC0 becomes 192, not -64.
                ip = ip + java.lang.Integer.parseInt(Utility.byteToHex((byte) (((sbyte) data[(pos + j)]))), 16);
                if (j != 5)
                    ip = ip + ".";
            }
            port.setConnectedIp(ip);
            pos = pos + 6;
            // Port-0 entries are dropped, but pos has already moved past them.
            if (port.getPort() == 0)
                continue;
            ports.add(port);
        }
        head = pos;
        return ports;
    }

    public virtual string getDeviceName() {
        if (head < 0 || head >= data.Length)
            return "";
        int length = ((((sbyte) data[head]))) - 1;
        // The first byte counts itself, so 6 yields five characters; negative or oversized lengths
        // are clamped to the buffer.
        length = System.Math.Max(0, System.Math.Min(length, data.Length - head - 1));
        return Encoding.Default.GetString(data, head + 1, length);
    }
}
