/*
 * Rebuilds the player's mission state from a protobuf reply. The constructor only copies the
 * status, a type value and the story, instance and guide record id lists. RunImpl does the work on
 * a zero status: it clears the loader's stories, refills playerData.storys with the top-level
 * ones, and marks each recorded id as selectable. A nonzero status goes to OnNetError instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class SS_LOADMISSION : BaseServerPacket
{
        public const int opCode = 1008;
        public const string opCommand = "loadMissionRecord";

        public int succ;
        public int type;
        public List<int> storyRec;
        public List<int> instRec;
        public List<int> dailyRec;
        public List<int> guildRec;

        public SS_LOADMISSION(IPacketReader reader)
	{
            // The direct cast throws unless the reader is a ProtoPacketReader, and the `as` cast
            // leaves protoMsg null when the proto is not a message.Message.
            message.Message protoMsg = ((ProtoPacketReader)reader).GetProto() as message.Message;
            succ = protoMsg.succ;
            type = protoMsg.p_int_1;
            storyRec = protoMsg.story_record;
            instRec = protoMsg.instance_record;
            guildRec = protoMsg.guide_record;
	}
	
	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		return new SS_LOADMISSION(reader);
	}
	
	public override int GetOpCode()
	{
		return opCode;
	}

        public override void RunImpl(INetEngine engine)
        {
            if (succ == 0)
            {
                GameLoader.Instance().ClearStorys();
                BaseGameInstance[] all = GameLoader.Instance().GetStorys();
                
                BaseGameEngine.GetController().playerData.storys.Clear();
                for (int idx=0; idx<all.Length; ++idx)
                {
                    // Only instances with a negative parentId go into playerData.storys; a
                    // parentId of 0 or more leaves the instance out of that list.
                    if (all[idx].parentId < 0)
                    {
                        BaseGameEngine.GetController().playerData.storys.Add(all[idx]);
                    }
                }    
                
    
                foreach (int id in storyRec)
                {
                    BaseGameInstance ins = GameLoader.Instance().GetStoryInstance(id);
                    if (ins != null)
                    {
                        ins.SetCanSelect(id);
                    }
                    else
                    {
                        //找被別人關聯的關卡
                        ins = new GameInstanceItem();
                        // Story ids unknown to the loader get a placeholder with just the id and
                        // the selectable mark, registered through AddHideStory.
                        ins.id = id;
                        ins.SetCanSelect(id);
                        GameLoader.Instance().AddHideStory(ins);
                    }
                }

                // Guide and instance records only mark ids the loader already knows; unlike the
                // story record, they create nothing for unknown ids.
                foreach (int id in guildRec)
                {
                    BaseGameInstance ins = GameLoader.Instance().GetStoryInstance(id);
                    if (ins != null)
                    {
                        ins.SetCanSelect(id);
                    }
                }

                foreach (int id in instRec)
                {
                    BaseGameInstance ins = GameLoader.Instance().GetStoryInstance(id);
                    if (ins != null)
                    {
                        ins.SetCanSelect(id);
                    }
                }
            }
            else
            {
                BaseGameEngine.GetController().OnNetError(succ);          
            }
        }
	
}
