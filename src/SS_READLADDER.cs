/*
 * Handles the ladder-load reply. The constructor reads nothing from the reader, so succ keeps its
 * default of 0. RunImpl calls OnGetLadderRank when playerData.ladderGrade is 1 or lower; its other
 * branch logs and calls OnNetError.
 */
using UnityEngine;

public class SS_READLADDER : BaseServerPacket
{
    public const int opCode = 1014;
    public const string opCommand = "loadLadder";

    public int succ;

    public SS_READLADDER(IPacketReader reader)
    {
        if (succ == 0)
        {

        }
    }

    public static BaseServerPacket CreatePacket(IPacketReader reader)
    {
        return new SS_READLADDER(reader);
    }

    public override int GetOpCode()
    {
        return opCode;
    }

    public override void RunImpl(INetEngine engine)
    {
        if (succ == 0)
        {
            if (BaseGameEngine.GetController().playerData.ladderGrade <= 1)
            {
                BaseGameEngine.GetController().OnGetLadderRank();
            }
        }
        else
        {
            Debug.Log("error");
            BaseGameEngine.GetController().OnNetError(succ);
        }
    }

}
