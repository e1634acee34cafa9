/*
 * Builds the card-cast packet for a match. It writes the caller's uid, then the source card and
 * the destination card as two integers.
 */
using UnityEngine;
using System;

public class CM_CASTCARD: BaseClientPacket
{
    public const Int32 opCode     = 8;
    public const String opCommand = "cast";

    public Int64 uId;
    public Int32 srcCard;
    public Int32 dstCard;

    /// <summary>
    /// Only copies the arguments into fields; src and dst get no range check.
    /// </summary>
    public CM_CASTCARD(Int64 uid, Int32 src, Int32 dst)
    {
        uId = uid;
        this.srcCard = src;
        this.dstCard = dst;
    }

    protected override void WriteImpl()
    {
        this.iPacketWriter.WriteOpcode(opCode, opCommand);
        this.iPacketWriter.WriteUId(this.uId);
        this.iPacketWriter.WriteI(this.srcCard);
        this.iPacketWriter.WriteI(this.dstCard);    
    }
}
