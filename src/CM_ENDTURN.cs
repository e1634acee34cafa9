/*
 * Builds the end-turn packet from the opcode and the caller's uid. Each write also logs the uid to
 * the Unity console.
 */
using UnityEngine;
using System;

public class CM_ENDTURN: BaseClientPacket
{
    public const Int32 opCode     = 7;
    public const String opCommand = "makeOver";

    public Int64 uId;

    public CM_ENDTURN(Int64 uid)
    {
        uId = uid;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(this.uId);
        Debug.Log("End Turn: "+uId);
    }
}
