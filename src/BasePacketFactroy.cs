/*
 * Keeps a table from opcode to packet creator that subclasses fill through AddHandler and look up
 * in GetPacket to turn received bytes into a server packet.
 */
using System.Collections.Generic;

using UnityEngine;
using WPE;

public abstract class BasePacketFactroy
{
    protected Dictionary<int,BaseServerPacket.GetPacket> iPacketHandlers;

    public abstract BaseServerPacket GetPacket(byte[] byte_buff, int offset, int length, ref int state);

    public BasePacketFactroy()
    {
        this.iPacketHandlers = new Dictionary<int, BaseServerPacket.GetPacket>();
    }

    public void AddHandler(int op_code, BaseServerPacket.GetPacket handler)
    {
        // Registering an opcode twice logs an error, and then Dictionary.Add throws, so the first
        // handler stays in place.
        if (this.iPacketHandlers.ContainsKey(op_code))
            Debug.LogError("Add Recode: " + op_code);
        this.iPacketHandlers.Add(op_code, handler);
    }
}
