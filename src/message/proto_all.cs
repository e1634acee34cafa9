#pragma warning disable CS1591, CS0612, CS3021, IDE1006
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoDuelistDetail")]
    [global::System.Serializable]
    public partial class protoDuelistDetail : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// protoDuelistDetail carries one duelist's result data. uid is field 1 and required, so
        /// protobuf-net always writes it, even at 0. As a long with TwosComplement it is a plain
        /// varint, so any negative value takes the full 10 bytes.
        /// </summary>
        private long _uid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        /// <summary>
        /// Optional ints start at 0 and carry DefaultValue(0), so protobuf-net skips them while
        /// they hold 0. A reader cannot tell an explicit 0 from an absent field, because both
        /// decode to 0.
        /// </summary>
        private int _is_winner = default(int);
        /// <summary>
        /// Worked encoding: is_winner = 1 is written as key (2 &lt;&lt; 3) | 0 = 16, that is 0x10,
        /// followed by 0x01, two bytes in all. is_winner = 0 writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"is_winner", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int is_winner
        {
            get { return _is_winner; }
            set { _is_winner = value; }
        }

        /// <summary>
        /// is_offensive is an int, not a bool, so any value round-trips. Only 0 is dropped from the
        /// output.
        /// </summary>
        private int _is_offensive = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"is_offensive", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int is_offensive
        {
            get { return _is_offensive; }
            set { _is_offensive = value; }
        }

        /// <summary>
        /// hero_id and skill_id below are independent optional ints. This class does not check them
        /// against each other.
        /// </summary>
        private int _hero_id = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"hero_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int hero_id
        {
            get { return _hero_id; }
            set { _hero_id = value; }
        }

        private int _skill_id = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"skill_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int skill_id
        {
            get { return _skill_id; }
            set { _skill_id = value; }
        }

        /// <summary>
        /// alive_count uses TwosComplement, so a negative count would still encode, as a 10-byte
        /// varint.
        /// </summary>
        private int _alive_count = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"alive_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int alive_count
        {
            get { return _alive_count; }
            set { _alive_count = value; }
        }

        /// <summary>
        /// opponent_hero_id is its own field 7. Nothing here relates it to hero_id.
        /// </summary>
        private int _opponent_hero_id = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"opponent_hero_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int opponent_hero_id
        {
            get { return _opponent_hero_id; }
            set { _opponent_hero_id = value; }
        }

        /// <summary>
        /// A null special_pve_info is left out of the output. On read it stays null unless field 8
        /// is present, so callers must check for null before using it.
        /// </summary>
        private protoSpecialPVE _special_pve_info = null;
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"special_pve_info", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public protoSpecialPVE special_pve_info
        {
            get { return _special_pve_info; }
            set { _special_pve_info = value; }
        }

        /// <summary>
        /// Repeated field 9. The list is created once and has no setter, so protobuf-net appends
        /// decoded items to it. An empty list writes nothing, and reading into an object that
        /// already holds items adds to them rather than replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<protoKeyValue> _card_type_count = new global::System.Collections.Generic.List<protoKeyValue>();
        [global::ProtoBuf.ProtoMember(9, Name = @"card_type_count", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoKeyValue> card_type_count
        {
            get { return _card_type_count; }
        }

        /// <summary>
        /// Stores fields whose numbers this class does not declare. GetExtensionObject passes it by
        /// ref so the Extensible helper can create it on first use when createIfMissing is true,
        /// and protobuf-net writes the kept fields back when the object is serialized again.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContract(Name = @"protoLoginInfo")]
    [global::System.Serializable]
    public partial class protoLoginInfo : global::ProtoBuf.IExtensible
    {
        /// <summary>
        /// protoLoginInfo: total_login_days is required and always written. daily_login and
        /// login_prize_type below are dropped while 0.
        /// </summary>
        private int _total_login_days;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"total_login_days", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int total_login_days
        {
            get { return _total_login_days; }
            set { _total_login_days = value; }
        }

        private int _daily_login = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"daily_login", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int daily_login
        {
            get { return _daily_login; }
            set { _daily_login = value; }
        }

        /// <summary>
        /// login_prize_type is a bare int. This class defines no set of allowed values, so any int
        /// round-trips.
        /// </summary>
        private int _login_prize_type = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"login_prize_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int login_prize_type
        {
            get { return _login_prize_type; }
            set { _login_prize_type = value; }
        }

        /// <summary>
        /// Unknown-field store, as in protoDuelistDetail.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContract(Name = @"protoRestoreDuel")]
    [global::System.Serializable]
    public partial class protoRestoreDuel : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// protoRestoreDuel: phase and duel_type are both required, so both are always written,
        /// even at 0. whose_turn below is optional and vanishes at 0.
        /// </summary>
        private int _phase;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"phase", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int phase
        {
            get { return _phase; }
            set { _phase = value; }
        }

        private int _duel_type;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"duel_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int duel_type
        {
            get { return _duel_type; }
            set { _duel_type = value; }
        }

        /// <summary>
        /// Each protoRestoreDuelist is written as its own length-delimited entry under field 3 in
        /// list order, and read back in that same order. Decoding appends to this readonly list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<protoRestoreDuelist> _duelist = new global::System.Collections.Generic.List<protoRestoreDuelist>();
        [global::ProtoBuf.ProtoMember(3, Name = @"duelist", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoRestoreDuelist> duelist
        {
            get { return _duelist; }
        }

        /// <summary>
        /// whose_turn is an int compared with nothing here. A turn value of 0 is indistinguishable
        /// from an absent one.
        /// </summary>
        private int _whose_turn = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"whose_turn", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int whose_turn
        {
            get { return _whose_turn; }
            set { _whose_turn = value; }
        }

        /// <summary>
        /// Field number 20 leaves a gap after 4, and only the number identifies a field on the
        /// wire, so numbers must not be changed or reused. Above 15, the key needs two bytes: (20
        /// &lt;&lt; 3) | 2 = 162, varint-encoded as 0xA2 0x01.
        /// </summary>
        private protoRestoreCard _global_enchant = null;
        [global::ProtoBuf.ProtoMember(20, IsRequired = false, Name = @"global_enchant", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(null)]
        public protoRestoreCard global_enchant
        {
            get { return _global_enchant; }
            set { _global_enchant = value; }
        }

        /// <summary>
        /// Unknown-field store, kept per instance.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContract(Name = @"protoRestoreDuelist")]
    [global::System.Serializable]
    public partial class protoRestoreDuelist : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// protoRestoreDuelist holds one duelist's state inside a restored duel. uid is its only
        /// required field; every other field falls back to 0, an empty name or an empty list when
        /// absent.
        /// </summary>
        private long _uid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        /// <summary>
        /// duel_id is optional here, while uid is required. An entry without duel_id reads as 0.
        /// </summary>
        private int _duel_id = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"duel_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int duel_id
        {
            get { return _duel_id; }
            set { _duel_id = value; }
        }

        private int _hero_id = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"hero_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int hero_id
        {
            get { return _hero_id; }
            set { _hero_id = value; }
        }

        private int _skill_id = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"skill_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int skill_id
        {
            get { return _skill_id; }
            set { _skill_id = value; }
        }

        /// <summary>
        /// avatar and card_back are plain ints with no range checks in this class.
        /// </summary>
        private int _avatar = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"avatar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int avatar
        {
            get { return _avatar; }
            set { _avatar = value; }
        }

        /// <summary>
        /// user_name starts as string.Empty, matching its DefaultValue, so it is not written while
        /// empty. When absent it decodes to the initializer's value, not null.
        /// </summary>
        private string _user_name = string.Empty;
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"user_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string user_name
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        /// <summary>
        /// param_1 and param_2 are optional ints whose meaning this class does not fix. Like the
        /// others, they are skipped at 0.
        /// </summary>
        private int _param_1 = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"param_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int param_1
        {
            get { return _param_1; }
            set { _param_1 = value; }
        }

        private int _param_2 = default(int);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"param_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int param_2
        {
            get { return _param_2; }
            set { _param_2 = value; }
        }

        private int _card_back = default(int);
        [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name = @"card_back", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int card_back
        {
            get { return _card_back; }
            set { _card_back = value; }
        }

        /// <summary>
        /// mana_limit and mana are stored independently. Nothing here keeps mana at or below
        /// mana_limit.
        /// </summary>
        private int _mana_limit = default(int);
        [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name = @"mana_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int mana_limit
        {
            get { return _mana_limit; }
            set { _mana_limit = value; }
        }

        private int _mana = default(int);
        [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name = @"mana", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int mana
        {
            get { return _mana; }
            set { _mana = value; }
        }

        /// <summary>
        /// deck_size is only a count. This message has no deck list, so the count is not tied to
        /// any list length.
        /// </summary>
        private int _deck_size = default(int);
        [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name = @"deck_size", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int deck_size
        {
            get { return _deck_size; }
            set { _deck_size = value; }
        }

        /// <summary>
        /// hand through equipment are seven protoRestoreCard lists numbered 13 to 19. Each card is
        /// a separate length-delimited entry, and these getter-only lists fill by appending.
        /// </summary>
        private readonly global::System.Collections.Generic.List<protoRestoreCard> _hand = new global::System.Collections.Generic.List<protoRestoreCard>();
        [global::ProtoBuf.ProtoMember(13, Name = @"hand", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoRestoreCard> hand
        {
            get { return _hand; }
        }

        /// <summary>
        /// creature and grave below follow the same rules as hand. Order within each list is kept
        /// as written.
        /// </summary>
        private readonly global::System.Collections.Generic.List<protoRestoreCard> _creature = new global::System.Collections.Generic.List<protoRestoreCard>();
        [global::ProtoBuf.ProtoMember(14, Name = @"creature", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoRestoreCard> creature
        {
            get { return _creature; }
        }

        private readonly global::System.Collections.Generic.List<protoRestoreCard> _grave = new global::System.Collections.Generic.List<protoRestoreCard>();
        [global::ProtoBuf.ProtoMember(15, Name = @"grave", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoRestoreCard> grave
        {
            get { return _grave; }
        }

        /// <summary>
        /// Fields 16 to 19 lie past 15, so each card in hero, trap, enchant and equipment carries a
        /// two-byte key instead of one. For hero, (16 &lt;&lt; 3) | 2 = 130, encoded as 0x82 0x01.
        /// </summary>
        private readonly global::System.Collections.Generic.List<protoRestoreCard> _hero = new global::System.Collections.Generic.List<protoRestoreCard>();
        [global::ProtoBuf.ProtoMember(16, Name = @"hero", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoRestoreCard> hero
        {
            get { return _hero; }
        }

        private readonly global::System.Collections.Generic.List<protoRestoreCard> _trap = new global::System.Collections.Generic.List<protoRestoreCard>();
        [global::ProtoBuf.ProtoMember(17, Name = @"trap", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoRestoreCard> trap
        {
            get { return _trap; }
        }

        /// <summary>
        /// enchant here is per duelist. The duel-wide one is protoRestoreDuel.global_enchant, which
        /// is a single card, not a list.
        /// </summary>
        private readonly global::System.Collections.Generic.List<protoRestoreCard> _enchant = new global::System.Collections.Generic.List<protoRestoreCard>();
        [global::ProtoBuf.ProtoMember(18, Name = @"enchant", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoRestoreCard> enchant
        {
            get { return _enchant; }
        }

        private readonly global::System.Collections.Generic.List<protoRestoreCard> _equipment = new global::System.Collections.Generic.List<protoRestoreCard>();
        [global::ProtoBuf.ProtoMember(19, Name = @"equipment", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoRestoreCard> equipment
        {
            get { return _equipment; }
        }

        /// <summary>
        /// Unknown-field store, as in the other messages.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContract(Name = @"protoRestoreCard")]
    [global::System.Serializable]
    public partial class protoRestoreCard : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// protoRestoreCard: card_index and card_id are both required and always written. They are
        /// separate ints, so nothing in this class stops two cards sharing a card_id.
        /// </summary>
        private int _card_index;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"card_index", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int card_index
        {
            get { return _card_index; }
            set { _card_index = value; }
        }

        /// <summary>
        /// card_id is required even though 0 would otherwise be dropped, so a card with id 0 still
        /// appears on the wire.
        /// </summary>
        private int _card_id;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"card_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int card_id
        {
            get { return _card_id; }
            set { _card_id = value; }
        }

        /// <summary>
        /// life, power and the limits below are independent optional ints. Nothing here clamps life
        /// to life_limit, and all read as 0 when absent.
        /// </summary>
        private int _life = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"life", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int life
        {
            get { return _life; }
            set { _life = value; }
        }

        private int _power = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"power", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int power
        {
            get { return _power; }
            set { _power = value; }
        }

        private int _life_limit = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"life_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int life_limit
        {
            get { return _life_limit; }
            set { _life_limit = value; }
        }

        /// <summary>
        /// action_limit and skill_limit are counts stored as is. A negative value would encode as a
        /// 10-byte varint.
        /// </summary>
        private int _action_limit = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"action_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int action_limit
        {
            get { return _action_limit; }
            set { _action_limit = value; }
        }

        private int _skill_limit = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"skill_limit", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int skill_limit
        {
            get { return _skill_limit; }
            set { _skill_limit = value; }
        }

        /// <summary>
        /// summon_sick is an int rather than a bool, so values other than 0 and 1 pass through
        /// unchanged. 0 is omitted.
        /// </summary>
        private int _summon_sick = default(int);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"summon_sick", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int summon_sick
        {
            get { return _summon_sick; }
            set { _summon_sick = value; }
        }

        /// <summary>
        /// Nested repeated field. Each protoRestoreToken is its own length-delimited entry inside
        /// this card's bytes, so tokens travel with their card.
        /// </summary>
        private readonly global::System.Collections.Generic.List<protoRestoreToken> _tokens = new global::System.Collections.Generic.List<protoRestoreToken>();
        [global::ProtoBuf.ProtoMember(9, Name = @"tokens", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoRestoreToken> tokens
        {
            get { return _tokens; }
        }

        /// <summary>
        /// Unknown-field store for protoRestoreCard.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContract(Name = @"protoRestoreToken")]
    [global::System.Serializable]
    public partial class protoRestoreToken : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// protoRestoreToken: token_global_id is the only required field. The five optional ints
        /// after it read as 0 when absent.
        /// </summary>
        private int _token_global_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"token_global_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int token_global_id
        {
            get { return _token_global_id; }
            set { _token_global_id = value; }
        }

        private int _token_id = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"token_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int token_id
        {
            get { return _token_id; }
            set { _token_id = value; }
        }

        /// <summary>
        /// token_type and token_source are bare ints. The set of valid values is not defined in
        /// this class.
        /// </summary>
        private int _token_type = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"token_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int token_type
        {
            get { return _token_type; }
            set { _token_type = value; }
        }

        /// <summary>
        /// Worked encoding: token_amount = 3 writes key (4 &lt;&lt; 3) | 0 = 32, that is 0x20, then
        /// 0x03. An amount of 0 writes nothing and reads back as 0.
        /// </summary>
        private int _token_amount = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"token_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int token_amount
        {
            get { return _token_amount; }
            set { _token_amount = value; }
        }

        private int _token_param = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"token_param", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int token_param
        {
            get { return _token_param; }
            set { _token_param = value; }
        }

        private int _token_source = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"token_source", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int token_source
        {
            get { return _token_source; }
            set { _token_source = value; }
        }

        /// <summary>
        /// Unknown-field store for protoRestoreToken.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContract(Name = @"protoActData")]
    [global::System.Serializable]
    public partial class protoActData : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// protoActData: act_id is required. The three parameter lists below are independent, so
        /// their lengths need not match and a reader must not assume they do.
        /// </summary>
        private int _act_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"act_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int act_id
        {
            get { return _act_id; }
            set { _act_id = value; }
        }

        /// <summary>
        /// Repeated int without IsPacked, so protobuf-net gives each element its own key. For
        /// example, [5, 7] becomes 0x10 0x05 0x10 0x07 under field 2.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _param_int = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(2, Name = @"param_int", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> param_int
        {
            get { return _param_int; }
        }

        /// <summary>
        /// param_long holds 64-bit values. With TwosComplement, each negative element costs 10
        /// bytes plus its key.
        /// </summary>
        private readonly global::System.Collections.Generic.List<long> _param_long = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(3, Name = @"param_long", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> param_long
        {
            get { return _param_long; }
        }

        /// <summary>
        /// Each string element is written as length-prefixed UTF-8 under field 4, and list order is
        /// kept.
        /// </summary>
        private readonly global::System.Collections.Generic.List<string> _param_string = new global::System.Collections.Generic.List<string>();
        [global::ProtoBuf.ProtoMember(4, Name = @"param_string", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<string> param_string
        {
            get { return _param_string; }
        }

        /// <summary>
        /// Unknown-field store for protoActData.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContract(Name = @"protoGuestInfo")]
    [global::System.Serializable]
    public partial class protoGuestInfo : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// protoGuestInfo: plat_id is required and always written. plat_uname is optional and
        /// starts at string.Empty.
        /// </summary>
        private int _plat_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"plat_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int plat_id
        {
            get { return _plat_id; }
            set { _plat_id = value; }
        }

        /// <summary>
        /// DefaultValue(@"") equals the initializer, so an unset name is skipped on write and
        /// decodes back to the initializer's value.
        /// </summary>
        private string _plat_uname = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"plat_uname", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue(@"")]
        public string plat_uname
        {
            get { return _plat_uname; }
            set { _plat_uname = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContract(Name = @"protoSpecialPVE")]
    [global::System.Serializable]
    public partial class protoSpecialPVE : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// protoSpecialPVE: type is required. The other seven fields are optional, and five of them
        /// are int or long lists that fill by appending on read.
        /// </summary>
        private int _type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// param_int here is field 2 of this message and unrelated to protoActData.param_int, even
        /// though both share a name and number.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _param_int = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(2, Name = @"param_int", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> param_int
        {
            get { return _param_int; }
        }

        private readonly global::System.Collections.Generic.List<long> _param_long = new global::System.Collections.Generic.List<long>();
        [global::ProtoBuf.ProtoMember(3, Name = @"param_long", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<long> param_long
        {
            get { return _param_long; }
        }

        /// <summary>
        /// deck_hero and deck_skill are single optional ints that sit between the list fields in
        /// numbering order. They read as 0 when absent.
        /// </summary>
        private int _deck_hero = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"deck_hero", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int deck_hero
        {
            get { return _deck_hero; }
            set { _deck_hero = value; }
        }

        /// <summary>
        /// deck_cards is a list, so order and duplicates are kept. Three entries with the same id
        /// decode to three list items.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _deck_cards = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(5, Name = @"deck_cards", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> deck_cards
        {
            get { return _deck_cards; }
        }

        private int _deck_skill = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"deck_skill", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int deck_skill
        {
            get { return _deck_skill; }
            set { _deck_skill = value; }
        }

        /// <summary>
        /// stage_list is written element by element under field 7. An empty list writes nothing and
        /// reads back empty.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _stage_list = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(7, Name = @"stage_list", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> stage_list
        {
            get { return _stage_list; }
        }

        /// <summary>
        /// param_int_flex is a separate list from param_int, field 8 versus field 2. Items in one
        /// never land in the other.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _param_int_flex = new global::System.Collections.Generic.List<int>();
        [global::ProtoBuf.ProtoMember(8, Name = @"param_int_flex", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> param_int_flex
        {
            get { return _param_int_flex; }
        }

        /// <summary>
        /// Unknown-field store for protoSpecialPVE.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

    [global::ProtoBuf.ProtoContract(Name = @"protoKeyValue")]
    [global::System.Serializable]
    public partial class protoKeyValue : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// protoKeyValue: key is required, value optional. A pair with value 0 is written as its
        /// key alone; for example, key 5 writes 0x08 0x05 and reads back with value 0.
        /// </summary>
        private int _key;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"key", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int key
        {
            get { return _key; }
            set { _key = value; }
        }

        /// <summary>
        /// The property named value shadows nothing here, because the setter's value keyword is the
        /// assigned argument. Inside the setter, value refers to the incoming int.
        /// </summary>
        private int _value = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"value", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int value
        {
            get { return _value; }
            set { _value = value; }
        }

        /// <summary>
        /// Unknown-field store for protoKeyValue.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}

#pragma warning restore CS1591, CS0612, CS3021, IDE1006
