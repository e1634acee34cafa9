/*
 * Applies special-mission progress from a protobuf reply inside the constructor, so the game
 * instances change as soon as the packet is decoded. RunImpl adds nothing on success and reports a
 * nonzero status through OnNetError.
 */
using UnityEngine;

public class SS_LOADSPECIALMESSION : BaseServerPacket
{
        public const int opCode = 1068;
        public const string opCommand = "loadSpecialMission";

        public int succ;

        public int specialCount;

        public SS_LOADSPECIALMESSION(IPacketReader reader)
	{
            message.Message protoMsg = ((ProtoPacketReader)reader).GetProto() as message.Message;
            succ = protoMsg.succ;
            specialCount = 0;

            // Entries are parsed only on a zero status with a non-null special_pve_info list;
            // otherwise specialCount stays 0.
            if (succ == 0 && protoMsg.special_pve_info != null)
            {
                // The count covers every entry received, including the ones skipped below.
                specialCount = protoMsg.special_pve_info.Count;
                for (int i = 0; i < protoMsg.special_pve_info.Count; ++i)
                {
                    int t = protoMsg.special_pve_info[i].type;
                    // param_int is read by position: 0 is the instance id, 1 the current count, 2
                    // the maximum and 4 the current id, while a nonzero value at 3 or 5 means
                    // true. An entry with fewer than six values makes the indexing throw.
                    int id = protoMsg.special_pve_info[i].param_int[0];
                    int nowC = protoMsg.special_pve_info[i].param_int[1];
                    int maxC = protoMsg.special_pve_info[i].param_int[2];
                    bool freeDeck = false;
                    if (protoMsg.special_pve_info[i].param_int[3] != 0)
                    {
                        freeDeck = true;
                    }
                    else
                    {
                        freeDeck = false;
                    }
                    int currentID = protoMsg.special_pve_info[i].param_int[4];
                    bool isNotLevelUp = false;
                    if (protoMsg.special_pve_info[i].param_int[5] != 0)
                    {
                        isNotLevelUp = true;
                    }

                    // The `as` cast yields null both for unknown ids and for instances that are
                    // not GameInstanceSpecialItem, and either case skips the entry.
                    GameInstanceSpecialItem ins = GameLoader.Instance().GetStoryInstance(id) as GameInstanceSpecialItem;
                    if (ins == null) continue;
                    ins.specialType = t;
                    ins.count = nowC;
                    ins.countMax = maxC;
                    ins.currentID = currentID;
                    ins.isFreeDeck = isNotLevelUp;
                    ins.isShow = true;
                    // For types 1 and 3, bossHP is the first flex value minus the second, so 5000
                    // and 1200 give 3800; other types keep their earlier bossHP.
                    if (t == 1 || t == 3)
                    {
                        ins.bossHP = protoMsg.special_pve_info[i].param_int_flex[0] - protoMsg.special_pve_info[i].param_int_flex[1];
                    }
                    ins.SetCanSelect();

                }
            }
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_LOADSPECIALMESSION(reader);
	}
	
	public override int GetOpCode()
	{
		return opCode;
	}

        public override void RunImpl(INetEngine engine)
        {
            if (succ == 0)
            {
                
            }
            else
            {
                BaseGameEngine.GetController().OnNetError(succ);          
            }
        }
	
}
