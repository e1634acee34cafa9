/*
 * Builds the buy packet for one merchandise id. The id follows the opcode and the controller's uid
 * and session, which are read when WriteImpl runs.
 */
using UnityEngine;
using System;

public class CS_BUY : BaseClientPacket
{
    public const Int32 opCode     = 1035;
    public const String opCommand = "buy";

    public Int32 merchandiseId;

    public CS_BUY(Int32 mcd_id)
    {
        merchandiseId = mcd_id;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteI(merchandiseId);
    }
}
