/*
 * Defines the client request packets, each with a fixed opcode, which write their command, the
 * player's uid and session, and then their own arguments in WriteImpl. Most use the IPacketWriter
 * calls, so the same packet can come out as protobuf fields or as separated text. A few cast the
 * writer to ProtoPacketWriter and fill the Message fields directly, which works only with that
 * writer. The uid and session are read from BaseGameEngine.GetController() when WriteImpl runs,
 * not when the packet is built.
 */
using System.Collections.Generic;

/*
 * CS  1022: loadFriend
 * 玩家加载好友列表
 * [int] 1022
 * [long]uid
 * [string]session
 */
public class CS_READFRIENDS : BaseClientPacket
{
	/// <summary>
	/// GameProtoPacketFatory registers the reply creator for this request under the same number,
	/// 1022.
	/// </summary>
	public const int opCode = 1022; //loadFriend
	public const string opCommand = "loadFriend";
	
	public CS_READFRIENDS() 
	{			
	}
		
	/// <summary>
	/// With ProtoPacketWriter the opcode goes into cmd and opCommand is dropped; with
	/// StringPacketWriter opCommand becomes the first text field.
	/// </summary>
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
	}
}
/*
 * CS  1014: loadLadder
 * 玩家加载天梯匹配榜
 * [int] 1014
 * [long]uid
 * [string]session
 */
public class CS_READLADDER : BaseClientPacket
{
	public const int opCode = 1014; //loadLadder
	public const string opCommand = "loadLadder";
	
	public CS_READLADDER() 
	{			
	}
		
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
	}
}

/*
 * CS  1015: loadLadderRanking
 * 玩家加载天梯排行榜
 * [int] 1015
 * [long]uid
 * [string]session
 */
public class CS_READLADDERRANKED : BaseClientPacket
{
	public const int opCode = 1015; //loadLadderRanking
	public const string opCommand = "loadLadderRanking";

	public CS_READLADDERRANKED() 
	{			
	}
		
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
	}
}
/*
 * CS  1024: loadTargetUser
 * 玩家加载对方玩家集合
 * [int] 1024
 * [long]uid
 * [long]tid
 * [string]session
 */
public class CS_READOTHERS : BaseClientPacket
{
	public const int opCode = 1024; //loadTargetUser
	public const string opCommand = "loadTargetUser";
	public long uid;
	public long tid;
	
	public CS_READOTHERS(long aTID) 
	{	
		tid = aTID;
	}
		
	/// <summary>
	/// The cast throws InvalidCastException if this packet is written with any other writer. The
	/// target id is set straight into p_ll_1, the first long slot.
	/// </summary>
	protected override void WriteImpl()  {
		message.Message proto = ((ProtoPacketWriter)iPacketWriter).GetProto();
		proto.cmd = opCode;
		proto.uid = BaseGameEngine.GetController().playerData.uId;
		proto.p_ll_1 = tid;
		proto.session = BaseGameEngine.GetController().session;
	}
}
/*
 * CS  1071: 加载任务
 * [int] 1071
 * [long]uid
 * [string]session
 */
public class CS_READQUEST : BaseClientPacket
{
	public const int opCode = 1071;
	public const string opCommand = "loadQuest";

	public CS_READQUEST() 
	{			
	}
		
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
	}
}
/*
 * CS  1046: loadInfoCentre
 * 玩家加载公告
 * [int] 1046
 * [long]uid
 * [string]session
 * [int] 15
 */
public class CS_READTOWNHALL : BaseClientPacket
{
	public const int opCode = 1046; //loadInfoCentre
	public const string opCommand = "loadInfoCentre";
	
	public CS_READTOWNHALL() 
	{			
	}
		
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
		// The constant 15 is the only int written, so the protobuf writer stores it in p_int_1, or
		// StringPacketWriter appends it as the fourth field.
		iPacketWriter.WriteI(15);
	}
}
/*
 * CS  1003: loadUser
 * 玩家读取个人信息
 * [int] 1003
 * [long]uid
 * [string]session
 */
public class CS_READUSER : BaseClientPacket
{
	public const int opCode = 1003; //loadUser
	public const string opCommand = "loadUser";
	
	public CS_READUSER() 
	{			
	}
		
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
	}
}

/*
 * CS  1004: loadCards
 * 玩家读取拥有的卡片
 * [int] 1004
 * [long]uid
 * [string]session
 */
public class CS_READUSERCARDS : BaseClientPacket
{
	public const int opCode = 1004; //loadCards
	public const string opCommand = "loadCards";
	
	public CS_READUSERCARDS() 
	{			
	}
		
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
	}
}

/*
 * CS  1005: 玩家读取个人卡组
 * [int] 1005
 * [long]uid
 * [string]session
 */
public class CS_READUSERDECKS : BaseClientPacket
{
	public const int opCode = 1005; //玩家读取个人卡组
	public const string opCommand = "loadDecks";
	
	public CS_READUSERDECKS() 
	{			
	}
		
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
	}
}
/*
 * CS  1052: reloadHeroLife
 * 恢复英雄血量
 * [int] 1052
 * [long]uid
 * [string]session
 */
public class CS_RELOADHERO : BaseClientPacket
{
	public const int opCode = 1052; //恢复英雄血量
	public const string opCommand = "loadUser";

	public CS_RELOADHERO() 
	{			
	}
		
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
	}
}

/*
 * CS  1045: guidestep
 * [int] 1045
 * [long]uid
 * [string]session
 * [int]step
 */
public class CS_SAVESTEP : BaseClientPacket
{
	public const int opCode = 1045;
	public const string opCommand = "guidestep";
	
	public CS_SAVESTEP() 
	{	
	}
		
	/// <summary>
	/// Sets the Message fields directly, so this needs a ProtoPacketWriter. Every entry of
	/// playerStep is appended to guide_step_record in array order.
	/// </summary>
	protected override void WriteImpl()  {
		message.Message proto = ((ProtoPacketWriter)iPacketWriter).GetProto();
		proto.cmd = opCode;
		proto.uid = BaseGameEngine.GetController().playerData.uId;
		proto.session = BaseGameEngine.GetController().session;
		for (int i = 0; i < BaseGameEngine.GetController ().playerData.playerStep.Length; i++)
		{
			proto.guide_step_record.Add(BaseGameEngine.GetController().playerData.playerStep[i]);
		}
	}
}

/*
 * CS  1007: saveDeck
 * [int] 1007
 * [long]uid
 * [string]session
 * [int]deck(cardId)
 * base_card_target =id|num;id|num
 */
public class CS_SAVEUSERDECK : BaseClientPacket
{
	public const int opCode = 1007;
	public const string opCommand = "saveDeck";
	public List<int> baseCards;
	public int heroId;
	public int deckId;
	public string deckName;
	public int deckValid;
	/// <summary>
	/// The card list is stored by reference, not copied, so changes made to it before the packet is
	/// written appear in the packet.
	/// </summary>
	public CS_SAVEUSERDECK(int dId, string name, int hId, List<int> cards, int valid) 
	{			
		deckId = dId;
		deckName = name;
		heroId = hId;
		baseCards = cards;
		deckValid = valid;
	}
		
	/// <summary>
	/// p_int_1 carries deckId at message level. The full deck, with its name, hero, cards and
	/// available flag, goes as one protoDeck appended to decks.
	/// </summary>
	protected override void WriteImpl() 
	{
		message.Message proto = ((ProtoPacketWriter)iPacketWriter).GetProto();
		proto.cmd = opCode;
		proto.uid = BaseGameEngine.GetController().playerData.uId;
		proto.session = BaseGameEngine.GetController().session;
		proto.p_int_1 = deckId;
		message.protoDeck d = new message.protoDeck();
		d.deck_id = deckId;
		d.deck_name = deckName;
		d.hero_id = heroId;
		// A null card list adds no card ids; the other deck fields are still sent.
		if (baseCards != null)
			d.deck_cards.AddRange(baseCards);
		d.available = deckValid;
		proto.decks.Add(d);
	}
}

/*
 * CS  1049: selectCardBack
 * 玩家选择卡背
 * [int] 1049
 * [long]uid
 * [string]session
 * [int]今后替换的cardBackId
 */
public class CS_SELECTCARDBACK : BaseClientPacket
{
	public const int opCode = 1049; //selectCardBack
	public const string opCommand = "selectCardBack";
	public int cardBackId;
	
	public CS_SELECTCARDBACK(int cb_id)
	{
		cardBackId = cb_id;
	}
		
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
		// cardBackId is the only int, so it fills p_int_1.
		iPacketWriter.WriteI(cardBackId);
	}
}

/*
 * CS  1064: skipGuild
 * [int] 1064
 * [long]uid
 * [string]session
 */
public class CS_SKIPGUILD : BaseClientPacket
{
	public const int opCode = 1064;
	public const string opCommand = "skipGuild";
	
	public CS_SKIPGUILD() 
	{	
	}
		
	protected override void WriteImpl()  {
		message.Message proto = ((ProtoPacketWriter)iPacketWriter).GetProto();
		proto.cmd = opCode;
		proto.uid = BaseGameEngine.GetController().playerData.uId;
		proto.session = BaseGameEngine.GetController().session;
		// Sends the same uid, session and step record as CS_SAVESTEP and differs only in cmd.
		for (int i = 0; i < BaseGameEngine.GetController().playerData.playerStep.Length; i++)
		{
			proto.guide_step_record.Add(BaseGameEngine.GetController().playerData.playerStep[i]);
		}
	}
}

/*
 * CS  1010: 玩家请求剧情pvp
 * [int] 1010
 * [long]uid
 * [string]session
 * [int]deckId
 * [int]skillId
 * [int]storyId
 * [long]friendId
 */
public class CS_STORYMATCH : BaseClientPacket 
{
	public const int opCode = 1010; //玩家请求剧情pvp
	public const string opCommand = "story";
	public int deck;
	public int skill;
	public int story;
	public long friendId;
	
	public CS_STORYMATCH(int d_id, int s_id, int st_id, long fr_id) 
	{			
		deck = d_id;
		skill = s_id;
		story = st_id;
		friendId = fr_id;
	}
		
	/// <summary>
	/// Through ProtoPacketWriter the ints fill p_int_1 to p_int_3 in the order deck, skill, story,
	/// and friendId goes to p_ll_1. Reordering these calls changes which field each value reaches.
	/// </summary>
	protected override void WriteImpl() 
	{
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
		iPacketWriter.WriteI(deck);
		iPacketWriter.WriteI(skill);
		iPacketWriter.WriteI(story);
		iPacketWriter.WriteL(friendId);
	}
}

/*
 * CS  1070: 玩家请求剧情pvp
 * [int] 1070
 * [long]uid
 * [string]session
 * [int]type
 * [int]hero
 * [int]skill
 * [int[]]cards
 */
public class CS_STORYSPECIALMATCH : BaseClientPacket 
{
	/// <summary>
	/// GameProtoPacketFatory decodes the reply to 1070 with SS_STORYMATCH, the same creator it uses
	/// for 1010 and 1011.
	/// </summary>
	public const int opCode = 1070; //玩家请求剧情pvp
	public const string opCommand = "speicalStory";
	public int type;
	public int[] baseCards;
	public int hero;
	public int skill;
	
	public CS_STORYSPECIALMATCH(int t_id, int h_id, int[] cards, int s_id) 
	{			
		type = t_id;
		hero = h_id;
		baseCards = cards;
		skill = s_id;
	}
		
	/// <summary>
	/// Sets p_int_1 to p_int_3 directly as type, hero and skill, an order that differs from the
	/// constructor's arguments. The card ids are then copied into temp_deck_cards.
	/// </summary>
	protected override void WriteImpl() 
	{
		message.Message proto = ((ProtoPacketWriter)iPacketWriter).GetProto();
		proto.cmd = opCode;
		proto.uid = BaseGameEngine.GetController().playerData.uId;
		proto.session = BaseGameEngine.GetController().session;
		proto.p_int_1 = type;
		proto.p_int_2 = hero;
		proto.p_int_3 = skill;
		proto.temp_deck_cards.AddRange(baseCards);
	}
}
/*
 * CS  1040: charge
 * 玩家充值
 * [int] 1040
 * [long]uid
 * [string]session
 */
public class CS_TESTCHARGE : BaseClientPacket
{
	public const int opCode = 1040; 
	public const string opCommand = "charge";
	
	public CS_TESTCHARGE() 
	{			
	}
		
	/// <summary>
	/// Carries nothing beyond the opcode, uid and session.
	/// </summary>
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController ().session);
	}
}
/*
 * CS  1047: getSysPrize
 * 玩家读取公告奖励
 * [int] 1047
 * [long]uid
 * [string]session
 * [int] rewardID
 */
public class CS_TOWNHALLREWARD : BaseClientPacket
{
	public const int opCode = 1047; //getSysPrize
	public const string opCommand = "getSysPrize";
	public int RewardID; 
	public CS_TOWNHALLREWARD(int aRewardID) 
	{			
		RewardID=aRewardID;
	}
		
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
		// RewardID is the only int, so it fills p_int_1.
		iPacketWriter.WriteI(RewardID);
	}
}
/*
 * CS  1073: trackevent
 * 玩家追踪设备信息
 * [int] 1073
 * [long]uid
 * [string]session
 * [string]信息
 */
public class CS_TRACKEVENT : BaseClientPacket
{
	public const int opCode = 1073; //trackevent
	public const string opCommand = "trackevent";
	public string trackInfo;
	public CS_TRACKEVENT(string track_info) 
	{			
		trackInfo = track_info;
	}
	
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
		// The text becomes p_string_1 with ProtoPacketWriter, or the fourth separated field with
		// StringPacketWriter.
		iPacketWriter.WriteT(trackInfo);
	}
}

/*
 * CS  1065: tracking
 * 玩家追踪设备信息
 * [int] 1065
 * [long]uid
 * [string]session
 * [string]信息
 */
public class CS_TRACKING : BaseClientPacket
{
	public const int opCode = 1065; //tracking
	public const string opCommand = "tracking";
	public string trackInfo;
	public CS_TRACKING(string track_info) 
	{			
		trackInfo = track_info;
	}
	
	protected override void WriteImpl()  {
		iPacketWriter.WriteOpcode(opCode, opCommand);
		iPacketWriter.WriteUId(BaseGameEngine.GetController().playerData.uId);
		iPacketWriter.WriteSession(BaseGameEngine.GetController().session);
		// Same layout as CS_TRACKEVENT; only the opcode and command differ.
		iPacketWriter.WriteT(trackInfo);
	}
}
