/*
 * Defines the protobuf-net wire contracts for one envelope class, Message, and for some of the
 * record types it carries: cards, decks, duelists, in-duel objects and daily missions. Message is
 * a flat container. Its command number is its only required field, and every other member is an
 * optional scalar, a nested object or a repeated list, so a sender sets only the members it uses
 * and a receiver reads the rest as defaults. Each property is bound to a fixed tag number, and
 * that tag, not the property name or the order of declaration, must match between the two sides.
 * Every class here also keeps an extension slot, so tags it does not declare survive a read and a
 * later write.
 */
using System;
using System.Collections.Generic;


namespace message
{
    #region 请求信息-对应CMD_ID

    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"Message")]
    public partial class Message : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Tag 1 is the only required member of Message and has no DefaultValue, so protobuf-net
        /// writes it on every serialize, even when cmd is 0.
        /// </summary>
        private int _cmd;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"cmd", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int cmd
        {
            get { return _cmd; }
            set { _cmd = value; }
        }

        /// <summary>
        /// Optional with a DefaultValue of 0. protobuf-net skips writing a member whose value
        /// equals its default, so a uid of 0 and a uid that was never sent read back the same.
        /// </summary>
        private long _uid = default(long);
          [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        /// <summary>
        /// TwosComplement is plain varint encoding. A value of 1 takes one byte after the key, but
        /// a negative value such as -1 is sign-extended to 64 bits and takes ten bytes.
        /// </summary>
        private int _succ = default(int);
          [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"succ", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int succ
        {
            get { return _succ; }
            set { _succ = value; }
        }

        /// <summary>
        /// The initializer matches the DefaultValue of "", so a fresh instance already equals the
        /// default and tag 4 is left out of the output until a different string is assigned.
        /// </summary>
        private string _session = "";
          [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"session", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>
        /// Repeated members expose only a getter. protobuf-net adds decoded items to the existing
        /// list, so callers fill it with Add rather than by assignment. Merging a payload into an
        /// instance that already holds items appends to them instead of replacing them.
        /// </summary>
        private readonly List<protoCard> _cards = new List<protoCard>();
            [global::ProtoBuf.ProtoMember(5, Name = @"cards", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoCard> cards
        {
            get { return _cards; }
        }

        /// <summary>
        /// Each entry is written as its own length-delimited protoDeck under tag 6. An empty list
        /// writes nothing, and reading a payload without tag 6 leaves the list empty rather than
        /// null.
        /// </summary>
        private readonly List<protoDeck> _decks = new List<protoDeck>();
            [global::ProtoBuf.ProtoMember(6, Name = @"decks", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoDeck> decks
        {
            get { return _decks; }
        }

        /// <summary>
        /// Same repeated-object pattern as cards and decks, holding protoDuelist entries under tag
        /// 7.
        /// </summary>
        private readonly List<protoDuelist> _duelists = new List<protoDuelist>();
            [global::ProtoBuf.ProtoMember(7, Name = @"duelists", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoDuelist> duelists
        {
            get { return _duelists; }
        }

        /// <summary>
        /// Holds protoObject pairs under tag 8, following the same append-on-read rule as the other
        /// lists.
        /// </summary>
        private readonly List<protoObject> _objects = new List<protoObject>();
            [global::ProtoBuf.ProtoMember(8, Name = @"objects", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoObject> objects
        {
            get { return _objects; }
        }

        /// <summary>
        /// One of four string slots, tags 9 to 12, with no meaning fixed by this class. The code
        /// that builds or reads a given cmd decides what each one holds.
        /// </summary>
        private string _p_string_1 = "";
          [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"p_string_1", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string p_string_1
        {
            get { return _p_string_1; }
            set { _p_string_1 = value; }
        }

        /// <summary>
        /// Second generic string slot, tag 10. It is omitted from the output while it stays equal
        /// to its default of "".
        /// </summary>
        private string _p_string_2 = "";
          [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"p_string_2", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string p_string_2
        {
            get { return _p_string_2; }
            set { _p_string_2 = value; }
        }

        /// <summary>
        /// Third generic string slot, tag 11. It follows the same default-skipping rule.
        /// </summary>
        private string _p_string_3 = "";
          [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"p_string_3", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string p_string_3
        {
            get { return _p_string_3; }
            set { _p_string_3 = value; }
        }

        /// <summary>
        /// Fourth generic string slot, tag 12.
        /// </summary>
        private string _p_string_4 = "";
          [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"p_string_4", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string p_string_4
        {
            get { return _p_string_4; }
            set { _p_string_4 = value; }
        }

        /// <summary>
        /// One of five generic int slots, tags 13 to 17. Each is omitted while it equals 0, so a
        /// reader cannot tell a 0 that was sent from a slot that was never set.
        /// </summary>
        private int _p_int_1 = default(int);
          [global::ProtoBuf.ProtoMember(13, IsRequired = false, Name = @"p_int_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int p_int_1
        {
            get { return _p_int_1; }
            set { _p_int_1 = value; }
        }

        /// <summary>
        /// Second generic int slot, tag 14.
        /// </summary>
        private int _p_int_2 = default(int);
          [global::ProtoBuf.ProtoMember(14, IsRequired = false, Name = @"p_int_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int p_int_2
        {
            get { return _p_int_2; }
            set { _p_int_2 = value; }
        }

        /// <summary>
        /// Third generic int slot, tag 15. This is the last tag whose key still fits in one byte,
        /// since 15&lt;&lt;3 = 120.
        /// </summary>
        private int _p_int_3 = default(int);
          [global::ProtoBuf.ProtoMember(15, IsRequired = false, Name = @"p_int_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int p_int_3
        {
            get { return _p_int_3; }
            set { _p_int_3 = value; }
        }

        /// <summary>
        /// From tag 16 on, the field key (16&lt;&lt;3 = 128) no longer fits in one varint byte.
        /// Every member from here down therefore costs one extra byte for each value it writes.
        /// </summary>
        private int _p_int_4 = default(int);
          [global::ProtoBuf.ProtoMember(16, IsRequired = false, Name = @"p_int_4", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int p_int_4
        {
            get { return _p_int_4; }
            set { _p_int_4 = value; }
        }

        /// <summary>
        /// Fifth generic int slot, tag 17.
        /// </summary>
        private int _p_int_5 = default(int);
          [global::ProtoBuf.ProtoMember(17, IsRequired = false, Name = @"p_int_5", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int p_int_5
        {
            get { return _p_int_5; }
            set { _p_int_5 = value; }
        }

        /// <summary>
        /// One of four generic 64-bit slots, tags 18 to 21. As varints they hold any long, but
        /// large or negative values take up to ten bytes.
        /// </summary>
        private long _p_ll_1 = default(long);
          [global::ProtoBuf.ProtoMember(18, IsRequired = false, Name = @"p_ll_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(long))]
        public long p_ll_1
        {
            get { return _p_ll_1; }
            set { _p_ll_1 = value; }
        }

        /// <summary>
        /// Second generic long slot, tag 19.
        /// </summary>
        private long _p_ll_2 = default(long);
          [global::ProtoBuf.ProtoMember(19, IsRequired = false, Name = @"p_ll_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(long))]
        public long p_ll_2
        {
            get { return _p_ll_2; }
            set { _p_ll_2 = value; }
        }

        /// <summary>
        /// Third generic long slot, tag 20.
        /// </summary>
        private long _p_ll_3 = default(long);
          [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"p_ll_3", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(long))]
        public long p_ll_3
        {
            get { return _p_ll_3; }
            set { _p_ll_3 = value; }
        }

        /// <summary>
        /// Fourth generic long slot, tag 21.
        /// </summary>
        private long _p_ll_4 = default(long);
          [global::ProtoBuf.ProtoMember(21, IsRequired = false, Name = @"p_ll_4", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(long))]
        public long p_ll_4
        {
            get { return _p_ll_4; }
            set { _p_ll_4 = value; }
        }

        /// <summary>
        /// A repeated int without IsPacked, so each element is written with its own key rather than
        /// in one packed block. The key for tag 22 is 22&lt;&lt;3 = 176, which needs two bytes, so
        /// three elements under 128 cost 3 × (2 + 1) = 9 bytes.
        /// </summary>
        private readonly List<int> _story_record = new List<int>();
            [global::ProtoBuf.ProtoMember(22, Name = @"story_record", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> story_record
        {
            get { return _story_record; }
        }

        /// <summary>
        /// Same unpacked repeated-int layout under tag 23.
        /// </summary>
        private readonly List<int> _instance_record = new List<int>();
            [global::ProtoBuf.ProtoMember(23, Name = @"instance_record", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> instance_record
        {
            get { return _instance_record; }
        }

        /// <summary>
        /// Each element is a protoDailyMission, defined at the end of this file, written as a
        /// nested message under tag 24.
        /// </summary>
        private readonly List<protoDailyMission> _daily_mission_record = new List<protoDailyMission>();
          [global::ProtoBuf.ProtoMember(24, Name = @"daily_mission_record", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoDailyMission> daily_mission_record
        {
            get { return _daily_mission_record; }
        }

        /// <summary>
        /// Four members carry protoItem lists: reward, special_reward, mission_reward and citems. A
        /// receiver can tell them apart only by their tags, 25, 26, 27 and 35.
        /// </summary>
        private readonly List<protoItem> _reward = new List<protoItem>();
          [global::ProtoBuf.ProtoMember(25, Name = @"reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoItem> reward
        {
            get { return _reward; }
        }

        /// <summary>
        /// Second protoItem list, tag 26.
        /// </summary>
        private readonly List<protoItem> _special_reward = new List<protoItem>();
          [global::ProtoBuf.ProtoMember(26, Name = @"special_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoItem> special_reward
        {
            get { return _special_reward; }
        }

        /// <summary>
        /// Third protoItem list, tag 27.
        /// </summary>
        private readonly List<protoItem> _mission_reward = new List<protoItem>();
          [global::ProtoBuf.ProtoMember(27, Name = @"mission_reward", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoItem> mission_reward
        {
            get { return _mission_reward; }
        }

        /// <summary>
        /// Repeated nested protoHeroInfo entries under tag 28.
        /// </summary>
        private readonly List<protoHeroInfo> _hero_info = new List<protoHeroInfo>();
          [global::ProtoBuf.ProtoMember(28, Name = @"hero_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoHeroInfo> hero_info
        {
            get { return _hero_info; }
        }

        /// <summary>
        /// Repeated nested protoFriendApply entries under tag 29.
        /// </summary>
        private readonly List<protoFriendApply> _friend_apply = new List<protoFriendApply>();
          [global::ProtoBuf.ProtoMember(29, Name = @"friend_apply", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoFriendApply> friend_apply
        {
            get { return _friend_apply; }
        }

        /// <summary>
        /// Repeated nested protoFriendInfo entries under tag 30.
        /// </summary>
        private readonly List<protoFriendInfo> _friend_info = new List<protoFriendInfo>();
          [global::ProtoBuf.ProtoMember(30, Name = @"friend_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoFriendInfo> friend_info
        {
            get { return _friend_info; }
        }

        /// <summary>
        /// Repeated nested protoMessage entries under tag 31.
        /// </summary>
        private readonly List<protoMessage> _messages = new List<protoMessage>();
          [global::ProtoBuf.ProtoMember(31, Name = @"messages", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoMessage> messages
        {
            get { return _messages; }
        }

        /// <summary>
        /// Optional int, tag 32. It is omitted while it equals 0.
        /// </summary>
        private int _sid = default(int);
          [global::ProtoBuf.ProtoMember(32, IsRequired = false, Name = @"sid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int sid
        {
            get { return _sid; }
            set { _sid = value; }
        }

        /// <summary>
        /// Optional int, tag 33. Like the other optional scalars it reads back as 0 when absent.
        /// </summary>
        private int _state = default(int);
          [global::ProtoBuf.ProtoMember(33, IsRequired = false, Name = @"state", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int state
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Unpacked repeated int under tag 34. Each element carries its own two-byte key.
        /// </summary>
        private readonly List<int> _guide_record = new List<int>();
            [global::ProtoBuf.ProtoMember(34, Name = @"guide_record", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> guide_record
        {
            get { return _guide_record; }
        }

        /// <summary>
        /// Fourth protoItem list, told apart from reward, special_reward and mission_reward only by
        /// tag 35.
        /// </summary>
        private readonly List<protoItem> _citems = new List<protoItem>();
          [global::ProtoBuf.ProtoMember(35, Name = @"citems", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoItem> citems
        {
            get { return _citems; }
        }

        /// <summary>
        /// Unpacked repeated int under tag 36.
        /// </summary>
        private readonly List<int> _guide_step_record = new List<int>();
            [global::ProtoBuf.ProtoMember(36, Name = @"guide_step_record", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> guide_step_record
        {
            get { return _guide_step_record; }
        }

        /// <summary>
        /// Optional long, tag 37. A value of 0 is not written.
        /// </summary>
        private long _sender = default(long);
          [global::ProtoBuf.ProtoMember(37, IsRequired = false, Name = @"sender", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(long))]
        public long sender
        {
            get { return _sender; }
            set { _sender = value; }
        }

        /// <summary>
        /// Optional long, tag 38, with the same default-skipping rule as sender.
        /// </summary>
        private long _receiver = default(long);
          [global::ProtoBuf.ProtoMember(38, IsRequired = false, Name = @"receiver", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(long))]
        public long receiver
        {
            get { return _receiver; }
            set { _receiver = value; }
        }

        /// <summary>
        /// Repeated nested protoSysNotice entries under tag 39.
        /// </summary>
        private readonly List<protoSysNotice> _sys_notice = new List<protoSysNotice>();
          [global::ProtoBuf.ProtoMember(39, Name = @"sys_notice", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoSysNotice> sys_notice
        {
            get { return _sys_notice; }
        }

        /// <summary>
        /// Repeated nested protoSysBroadcast entries under tag 40.
        /// </summary>
        private readonly List<protoSysBroadcast> _sys_broadcast = new List<protoSysBroadcast>();
          [global::ProtoBuf.ProtoMember(40, Name = @"sys_broadcast", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoSysBroadcast> sys_broadcast
        {
            get { return _sys_broadcast; }
        }

        /// <summary>
        /// Repeated nested protoSysInfo entries under tag 41.
        /// </summary>
        private readonly List<protoSysInfo> _sys_info = new List<protoSysInfo>();
          [global::ProtoBuf.ProtoMember(41, Name = @"sys_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoSysInfo> sys_info
        {
            get { return _sys_info; }
        }

        /// <summary>
        /// Repeated nested protoSysPrize entries under tag 42.
        /// </summary>
        private readonly List<protoSysPrize> _sys_prize = new List<protoSysPrize>();
          [global::ProtoBuf.ProtoMember(42, Name = @"sys_prize", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoSysPrize> sys_prize
        {
            get { return _sys_prize; }
        }

        /// <summary>
        /// Single nested messages start as null, and their DefaultValue is null. A null value
        /// writes no tag, and reading a payload without tag 43 leaves the property null, so readers
        /// must check it before use.
        /// </summary>
        private protoFriendCardInfo _friend_card_info = null;
          [global::ProtoBuf.ProtoMember(43, IsRequired = false, Name = @"friend_card_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public protoFriendCardInfo friend_card_info
        {
            get { return _friend_card_info; }
            set { _friend_card_info = value; }
        }

        /// <summary>
        /// Optional nested protoLadderInfo, tag 44. It stays null unless the payload carries it.
        /// </summary>
        private protoLadderInfo _ladder_info = null;
          [global::ProtoBuf.ProtoMember(44, IsRequired = false, Name = @"ladder_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public protoLadderInfo ladder_info
        {
            get { return _ladder_info; }
            set { _ladder_info = value; }
        }

        /// <summary>
        /// Optional int, tag 45. It reads as 0 when not sent.
        /// </summary>
        private int _selected_card_back = default(int);
          [global::ProtoBuf.ProtoMember(45, IsRequired = false, Name = @"selected_card_back", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int selected_card_back
        {
            get { return _selected_card_back; }
            set { _selected_card_back = value; }
        }

        /// <summary>
        /// Unpacked repeated int under tag 46, filled through the getter.
        /// </summary>
        private readonly List<int> _card_backs = new List<int>();
        [global::ProtoBuf.ProtoMember(46, Name = @"card_backs", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> card_backs
        {
            get { return _card_backs; }
        }

        /// <summary>
        /// Optional nested protoDuelDetail, tag 47. It is null when absent.
        /// </summary>
        private protoDuelDetail _duel_detail = null;
          [global::ProtoBuf.ProtoMember(47, IsRequired = false, Name = @"duel_detail", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public protoDuelDetail duel_detail
        {
            get { return _duel_detail; }
            set { _duel_detail = value; }
        }
        
        /// <summary>
        /// Optional nested protoLoginInfo, tag 48. It is null when absent.
        /// </summary>
        private protoLoginInfo _login_info = null;
          [global::ProtoBuf.ProtoMember(48, IsRequired = false, Name = @"login_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public protoLoginInfo login_info
        {
            get { return _login_info; }
            set { _login_info = value; }
        }
        
        /// <summary>
        /// Optional int, tag 49. It is omitted while it equals 0.
        /// </summary>
        private int _billing_n = default(int);
          [global::ProtoBuf.ProtoMember(49, IsRequired = false, Name = @"billing_n", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int billing_n
        {
            get { return _billing_n; }
            set { _billing_n = value; }
        }
        
        /// <summary>
        /// Optional int, tag 50. It is omitted while it equals 0.
        /// </summary>
        private int _instance_ticket = default(int);
          [global::ProtoBuf.ProtoMember(50, IsRequired = false, Name = @"instance_ticket", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int instance_ticket
        {
            get { return _instance_ticket; }
            set { _instance_ticket = value; }
        }
        
        /// <summary>
        /// Optional nested protoRestoreDuel, tag 51. It stays null unless the payload includes it.
        /// </summary>
        private protoRestoreDuel _restore_duel = null;
          [global::ProtoBuf.ProtoMember(51, IsRequired = false, Name = @"restore_duel", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValueAttribute(null)]
        public protoRestoreDuel restore_duel
        {
            get { return _restore_duel; }
            set { _restore_duel = value; }
        }

        /// <summary>
        /// Repeated nested protoActData entries under tag 52.
        /// </summary>
        private readonly List<protoActData> _act_info = new List<protoActData>();
            [global::ProtoBuf.ProtoMember(52, Name = @"act_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoActData> act_info
        {
            get { return _act_info; }
        }

        /// <summary>
        /// Optional int, tag 53. It reads back as 0 when not sent.
        /// </summary>
        private int _resource_pack_record = default(int);
          [global::ProtoBuf.ProtoMember(53, IsRequired = false, Name = @"resource_pack_record", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int resource_pack_record
        {
            get { return _resource_pack_record; }
            set { _resource_pack_record = value; }
        }

        /// <summary>
        /// Optional long, tag 54, encoded as a varint. This class applies no unit or range to it.
        /// </summary>
        private long _server_time_stamp = default(long);
          [global::ProtoBuf.ProtoMember(54, IsRequired = false, Name = @"server_time_stamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(long))]
        public long server_time_stamp
        {
            get { return _server_time_stamp; }
            set { _server_time_stamp = value; }
        }
        /// <summary>
        /// Repeated nested protoGuestInfo entries under tag 55.
        /// </summary>
        private readonly List<protoGuestInfo> _guest_info = new List<protoGuestInfo>();
            [global::ProtoBuf.ProtoMember(55, Name = @"guest_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoGuestInfo> guest_info
        {
            get { return _guest_info; }
        }

        /// <summary>
        /// Optional string, tag 57. It is written only when it differs from its initial "".
        /// </summary>
        private string _ip_addr = "";
            [global::ProtoBuf.ProtoMember(57, IsRequired = false, Name = @"ip_addr", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string ip_addr
        {
            get { return _ip_addr; }
            set { _ip_addr = value; }
        }

        /// <summary>
        /// Repeated nested protoSpecialPVE entries under tag 58.
        /// </summary>
        private readonly List<protoSpecialPVE> _special_pve_info = new List<protoSpecialPVE>();
            [global::ProtoBuf.ProtoMember(58, Name = @"special_pve_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public List<protoSpecialPVE> special_pve_info
        {
            get { return _special_pve_info; }
        }

        /// <summary>
        /// Unpacked repeated int under tag 59, the highest tag in Message.
        /// </summary>
        private readonly List<int> _temp_deck_cards = new List<int>();
            [global::ProtoBuf.ProtoMember(59, Name = @"temp_deck_cards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> temp_deck_cards
        {
            get { return _temp_deck_cards; }
        }

        /// <summary>
        /// Holds fields whose tags Message does not declare. protobuf-net reaches this slot through
        /// GetExtensionObject, stores unknown tags there on read and writes them back on serialize
        /// instead of dropping them.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// An explicit interface implementation, so it can be called only through an IExtensible
        /// reference. The shared helper creates the extension object lazily, and only when
        /// createIfMissing is true.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }



    #endregion

    #region 玩家对象【cards】
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"protoCard")]
    public partial class protoCard : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both members of protoCard are required, so every entry always carries two varints, even
        /// when a value is 0. A card_id of 300 takes a one-byte key plus a two-byte varint.
        /// </summary>
        private int _card_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"card_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int card_id
        {
            get { return _card_id; }
            set { _card_id = value; }
        }
        /// <summary>
        /// Required like card_id. It is written even when it is 0.
        /// </summary>
        private int _card_num;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"card_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int card_num
        {
            get { return _card_num; }
            set { _card_num = value; }
        }
        /// <summary>
        /// Same unknown-tag slot as in Message, one per protoCard instance.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    #region 牌组对象【decks】
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"protoDeck")]
    public partial class protoDeck : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Required tag 1. protoDeck mixes required members (1 to 3 and 5) with a repeated list (4)
        /// and one optional int (6).
        /// </summary>
        private int _deck_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"deck_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int deck_id
        {
            get { return _deck_id; }
            set { _deck_id = value; }
        }
        /// <summary>
        /// Unlike the strings in Message, this field has no initializer, so a new protoDeck holds
        /// null here until it is assigned.
        /// </summary>
        private string _deck_name;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"deck_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public string deck_name
        {
            get { return _deck_name; }
            set { _deck_name = value; }
        }
        /// <summary>
        /// Required int, tag 3. It is always written.
        /// </summary>
        private int _hero_id;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"hero_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hero_id
        {
            get { return _hero_id; }
            set { _hero_id = value; }
        }
        /// <summary>
        /// Unpacked repeated int. The key for tag 4 is 4&lt;&lt;3 = 32, which fits one byte, so an
        /// element of 300 costs three bytes: one for the key and two for the varint.
        /// </summary>
        private readonly List<int> _deck_cards = new List<int>();
        [global::ProtoBuf.ProtoMember(4, Name = @"deck_cards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public List<int> deck_cards
        {
            get { return _deck_cards; }
        }
        /// <summary>
        /// Required int, tag 5. It is written even when it is 0.
        /// </summary>
        private int _empty;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"empty", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int empty
        {
            get { return _empty; }
            set { _empty = value; }
        }
        /// <summary>
        /// The only optional scalar in protoDeck. It is left out when it equals 0 and reads back as
        /// 0 when absent.
        /// </summary>
        private int _available = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"available", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int available
        {
            get { return _available; }
            set { _available = value; }
        }
        /// <summary>
        /// Keeps unknown tags for each protoDeck entry, in the same way as Message.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    #region 决斗者信息【duelists】
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"protoDuelist")]
    public partial class protoDuelist : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Declared first but bound to tag 11. protobuf-net orders members by tag, so on the wire
        /// username follows ladder_level (tag 10). Its "" initializer matches the DefaultValue, so
        /// an empty name is omitted.
        /// </summary>
        private string _username = "";
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"username", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string username
        {
            get { return _username; }
            set { _username = value; }
        }
        /// <summary>
        /// Required long, tag 1. It is always written, with up to ten varint bytes for large or
        /// negative values.
        /// </summary>
        private long _duelist_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"duelist_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long duelist_id
        {
            get { return _duelist_id; }
            set { _duelist_id = value; }
        }
        /// <summary>
        /// Tags 2 to 9 are all required ints, so every duelist entry writes each of them even when
        /// the value is 0.
        /// </summary>
        private int _id_in_duel;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"id_in_duel", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int id_in_duel
        {
            get { return _id_in_duel; }
            set { _id_in_duel = value; }
        }
        /// <summary>
        /// Required int, tag 3.
        /// </summary>
        private int _init_life;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"init_life", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int init_life
        {
            get { return _init_life; }
            set { _init_life = value; }
        }
        /// <summary>
        /// Required int, tag 4.
        /// </summary>
        private int _card_num;
        [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name = @"card_num", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int card_num
        {
            get { return _card_num; }
            set { _card_num = value; }
        }
        /// <summary>
        /// Required int, tag 5.
        /// </summary>
        private int _hero_id;
        [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name = @"hero_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hero_id
        {
            get { return _hero_id; }
            set { _hero_id = value; }
        }
        /// <summary>
        /// Required int, tag 6.
        /// </summary>
        private int _avatar;
        [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name = @"avatar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int avatar
        {
            get { return _avatar; }
            set { _avatar = value; }
        }
        /// <summary>
        /// Required int, tag 7.
        /// </summary>
        private int _skill_id;
        [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name = @"skill_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int skill_id
        {
            get { return _skill_id; }
            set { _skill_id = value; }
        }
        /// <summary>
        /// Required int, tag 8.
        /// </summary>
        private int _duelist_type;
        [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name = @"duelist_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int duelist_type
        {
            get { return _duelist_type; }
            set { _duelist_type = value; }
        }
        /// <summary>
        /// Required int, tag 9.
        /// </summary>
        private int _card_back;
        [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name = @"card_back", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int card_back
        {
            get { return _card_back; }
            set { _card_back = value; }
        }

        /// <summary>
        /// Optional, unlike tags 1 to 9. It is omitted when it is 0, so a duelist without a ladder
        /// level and one whose level is 0 look the same to a reader.
        /// </summary>
        private int _ladder_level = default(int);
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"ladder_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int ladder_level
        {
            get { return _ladder_level; }
            set { _ladder_level = value; }
        }

        /// <summary>
        /// Unknown-tag slot for each protoDuelist, created only when protobuf-net asks for it.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    #region  对决物件【objects】
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"protoObject")]
    public partial class protoObject : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Both members are required, so each protoObject always writes two varints.
        /// </summary>
        private int _card_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"card_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int card_id
        {
            get { return _card_id; }
            set { _card_id = value; }
        }
        /// <summary>
        /// Required int, tag 2. It is written even when it is 0.
        /// </summary>
        private int _card_index;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"card_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int card_index
        {
            get { return _card_index; }
            set { _card_index = value; }
        }
        /// <summary>
        /// Unknown-tag slot for each protoObject entry.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }
    #endregion

    #region 每日任务【daily_mission_record】
    [global::System.Serializable, global::ProtoBuf.ProtoContract(Name = @"protoDailyMission")]
    public partial class protoDailyMission : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// Tags 1 to 3 are required and always written. Tags 4 and 5 are optional and are left out
        /// when they are 0.
        /// </summary>
        private int _mission_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"mission_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mission_type
        {
            get { return _mission_type; }
            set { _mission_type = value; }
        }
        /// <summary>
        /// Required int, tag 2.
        /// </summary>
        private int _mission_subtype;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"mission_subtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mission_subtype
        {
            get { return _mission_subtype; }
            set { _mission_subtype = value; }
        }
        /// <summary>
        /// Required int, tag 3. It is written even when it is 0.
        /// </summary>
        private int _mission_record;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"mission_record", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int mission_record
        {
            get { return _mission_record; }
            set { _mission_record = value; }
        }
        /// <summary>
        /// Optional int, tag 4. An entry without it reads back as 0.
        /// </summary>
        private int _mission_target = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"mission_target", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int mission_target
        {
            get { return _mission_target; }
            set { _mission_target = value; }
        }
        /// <summary>
        /// Optional int, tag 5. It is omitted while it equals 0.
        /// </summary>
        private int _mission_param = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"mission_param", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValueAttribute(default(int))]
        public int mission_param
        {
            get { return _mission_param; }
            set { _mission_param = value; }
        }
        /// <summary>
        /// Unknown-tag slot for each protoDailyMission entry, handled the same way as in Message.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    #endregion
}
