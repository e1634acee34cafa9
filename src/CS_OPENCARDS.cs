/*
 * Builds the open-cards packet: opcode, player uid and general session, then the package id from
 * the constructor as a single integer. Uid and session are read at write time.
 */
using UnityEngine;
using System;

public class CS_OPENCARDS : BaseClientPacket
{
    public const Int32 opCode     = 1036;
    public const String opCommand = "openCards";

    public Int32 pkgId;

    public CS_OPENCARDS(Int32 pkg_id)
    {
        pkgId = pkg_id;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteI(pkgId);
    }
}
