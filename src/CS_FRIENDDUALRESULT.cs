/*
 * Builds the stream-written reply to a duel request: player uid, the requester's id, a result of 0
 * or 1, then the session, in that order.
 */
using UnityEngine;
using System;

public class CS_FRIENDDUALRESULT : BaseClientPacket
{
    public const Int32 opCode     = 1032;
    public const String opCommand = "accCh";

    public Int64 uid;
    public Int64 tid;
    public Int32 result;

    public CS_FRIENDDUALRESULT(Int64 aTID, Boolean aResult)
    {
        this.tid = aTID;

        // Maps the boolean to an integer: true sends 1 and false sends 0.
        if (aResult)
        {
            this.result = 1;
        }
        else
        {
            this.result = 0;
        }
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteL(tid);
        this.iPacketWriter.WriteI(result);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
    }
}
