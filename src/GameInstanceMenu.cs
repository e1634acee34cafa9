/*
 * A menu collects instance entries and derives its own selectable state from theirs. SetCanSelect
 * refreshes each child first, and CanDungeon reads the children's states as that call left them.
 */
using System.Collections.Generic;

/** 副本栏目 */
public class GameInstanceMenu:BaseGameInstance{
	public List<BaseGameInstance> items;
	public bool isSpecial;

	public void AddItem(BaseGameInstance item){
		// The list is created on first use, and null items are ignored.
		if(items == null)items = new List<BaseGameInstance>();
		if(item != null){
			items.Add(item);
			if(item.type == 513){
				isSpecial = true;
			}
		}
	}
	public override void SetCanSelect(){
		// -3 锁定 -1 全部通关 0 有未通关的
		canSelected = -3;
		if(items != null){
			for(int a=0; a<items.Count; a++){
				items[a].SetCanSelect();
				// Once the menu reaches -1, no later child lowers it, because the other branches
				// act only while it is still -3.
				if(items[a].type == 513){
					canSelected = -1;
				}else if(items[a].canSelected == 0 && canSelected == -3){
					canSelected = 0;
				}else if(items[a].canSelected == -1){
					// A cleared type 1 child marks the whole menu cleared; a cleared child typed
					// below 32768 only unlocks it as 0.
					if(items[a].type == 1)canSelected = -1;
					else if(canSelected == -3 && items[a].type < 32768)canSelected = 0;
				}
			}
		}
	}
	public bool CanDungeon(){
		if(items != null && items.Count > 0){
			for(int a=0; a<items.Count; a++){
				// Only children typed 32768 to 65535 count, and only with state 0 or -1, so a
				// child at 1 does not.
				if(items[a].type >= 32768 && items[a].type <= 65535){
					if(items[a].canSelected == -1 || items[a].canSelected == 0){
						return true;
					}
				}
			}
		}
		return false;
	}
}
