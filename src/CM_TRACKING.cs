/*
 * Builds a tracking packet that carries a text payload. Its uid and session come from the
 * controller's player data and general session, not from the constructor or the match session.
 */
using UnityEngine;
using System;

public class CM_TRACKING: BaseClientPacket
{
    public const Int32 opCode     = 61;
    public const String opCommand = "tracking";

    public String trackInfo;

    public CM_TRACKING(String track_info)
    {
        trackInfo = track_info;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
        this.iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
        this.iPacketWriter.WriteT(trackInfo);
    }
}
