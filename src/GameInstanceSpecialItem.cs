/// <summary>
/// A special instance entry with an attempt limit and an optional boss HP; its SetCanSelect gives 1
/// for available, -3 for used up and 0 for a beaten boss, which the parent menu then reads.
/// </summary>
public class GameInstanceSpecialItem:GameInstanceItem{
	public const int SPECIAL_TYPE_HP = 1;
	public const int SPECIAL_TYPE_WARD = 2;
	public const int SPECIAL_TYPE_HP_CHRISTMAS = 3;

	public bool isShow;		// 是否显示
	public int specialType;
	public int count;		// 剩余次数
	public int countMax;	// 总次数 0表示无限次数
	public int bossHP = -1;	// 当SpecialType是1和3时有效 -1表示未初始化 0表示已被打败
	public bool isFinished;	// 是否被通关
	public bool isFreeDeck;	// 用卡时不消耗体力
	public int currentID;	// 对应的卡牌ID 为协议扩展预留

	public override void SetCanSelect(){
		// -3 锁定 -1 全部通关 0 有未通关的
		canSelected = -3;
		// countMax 0 means unlimited attempts, so the entry stays at 1; count 3 with countMax 3
		// locks it at -3.
		if(countMax > 0){
			if(count < countMax){
				canSelected = 1;
			}else{
				canSelected = -3;
			}
		}else{
			canSelected = 1;
		}
		// For the HP types a beaten boss (bossHP 0) overrides the count result, while -1 leaves it
		// as is.
		if(specialType == SPECIAL_TYPE_HP || specialType == SPECIAL_TYPE_HP_CHRISTMAS){
			if(bossHP == 0){
				canSelected = 0;
			}
		}
	}
}
