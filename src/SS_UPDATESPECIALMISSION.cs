/// <summary>
/// Applies special PvE instance state from a protobuf reply on succ 0. Each special_pve_info entry
/// names an instance by id. The matching GameInstanceSpecialItem gets its type, counts, monster
/// number, free-deck flag and visibility, and then SetCanSelect runs. CheckSpecialTypeShow then
/// hides the other special items of the same type under the item's parent menu.
/// </summary>
public class SS_UPDATESPECIALMISSION : BaseServerPacket
{
	public const int opCode = 1069;

	public const string opCommand = "updateSpecialMission";

	public int succ;

	public SS_UPDATESPECIALMISSION(IPacketReader reader)
	{
		message.Message msg = ((ProtoPacketReader)reader).GetProto() as message.Message;
		this.succ = msg.succ;
		if (this.succ == 0)
		{
			if (msg.special_pve_info != null)
			{
				for (int i = 0; i < msg.special_pve_info.Count; i++)
				{
					int newType = msg.special_pve_info[i].type;
					// param_int is read by position and needs at least six entries, or the
					// indexing throws before any state changes for this entry.
					int newParentId = msg.special_pve_info[i].param_int[0];
					int newCount = msg.special_pve_info[i].param_int[1];
					int newCountMax = msg.special_pve_info[i].param_int[2];
					bool newIsOnly = (msg.special_pve_info[i].param_int[3] != 0);
					int newMonsterNum = msg.special_pve_info[i].param_int[4];
					bool newIsFreeDeck = (msg.special_pve_info[i].param_int[5] != 0);
					// The as cast gives null when the id is unknown or names another kind of
					// instance, and the entry is then skipped.
					GameInstanceSpecialItem newItem = GameLoader.Instance().GetStoryInstance(newParentId) as GameInstanceSpecialItem;
					if (newItem != null)
					{
						newItem.specialType = newType;
						newItem.count = newCount;
						newItem.countMax = newCountMax;
						newItem.currentID = newMonsterNum;
						newItem.isFreeDeck = newIsFreeDeck;
						newItem.isShow = true;
						if (newType == 1 || newType == 3)
						{
							// For types 1 and 3, bossHP is the first flex value minus the second;
							// 5000 and 1200 give 3800.
							newItem.bossHP = msg.special_pve_info[i].param_int_flex[0] - msg.special_pve_info[i].param_int_flex[1];
						}
						newItem.SetCanSelect();
						// Called after isShow is set true, so this item stays visible while others
						// of its type in the same parent are hidden.
						this.CheckSpecialTypeShow(newItem);
					}
				}
			}
		}
	}

	public static BaseServerPacket CreatePacket(IPacketReader reader)
	{
		SS_UPDATESPECIALMISSION updatespecialmission = new SS_UPDATESPECIALMISSION(reader);
		return updatespecialmission;
	}

	public override int GetOpCode()
	{
		return SS_UPDATESPECIALMISSION.opCode;
	}

	public void CheckSpecialTypeShow(GameInstanceSpecialItem aGISI)
	{
		if (aGISI == null)
		{
			return;
		}
		GameInstanceMenu parentInstance = GameLoader.Instance().GetStoryInstance(aGISI.parentId) as GameInstanceMenu;
		if (parentInstance != null)
		{
			if (parentInstance.items != null)
			{
				for (int i = 0; i < parentInstance.items.Count; i++)
				{
					// Only children of type 513 are cast and compared. The id check keeps the item
					// itself from being hidden.
					if (parentInstance.items[i].type == 513)
					{
						if (aGISI.specialType == ((GameInstanceSpecialItem)parentInstance.items[i]).specialType && aGISI.id != ((GameInstanceSpecialItem)parentInstance.items[i]).id)
						{
							((GameInstanceSpecialItem)parentInstance.items[i]).isShow = false;
						}
					}
				}
			}
		}
	}

	public override void RunImpl(INetEngine engine)
	{
		if (this.succ == 0)
		{
		}
	}
}
