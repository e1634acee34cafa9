/*
 * Base for server packets, which report an opcode and act on the engine in RunImpl; GetPacket is
 * the creator delegate that factories store for each opcode.
 */
using System;
using UnityEngine;

public abstract class BaseServerPacket : BasePacket
{

    public const int opCode = 0;

    public const string opCommand = "";

    public abstract void RunImpl(INetEngine n_engine);

    public abstract int GetOpCode();

    public static BaseServerPacket CreatePacket(IPacketReader reader)
    {
        throw new NotSupportedException();
    }

    public delegate System.Object GetPacket(IPacketReader reader);
}
