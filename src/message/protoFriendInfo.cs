/*
 * A protobuf-net message of eight fields, keyed on the wire by their ProtoMember numbers 1 to 8,
 * and only uid is required. Every optional int and string here defaults to zero or empty, and such
 * values are omitted when writing. A new object with only uid set therefore serializes to that
 * single field.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoFriendInfo")]
    [global::System.Serializable]
    public partial class protoFriendInfo : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Required, so it is always written, including a zero uid.
        /// </summary>
        private long _uid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        /// <summary>
        /// Initialized to empty rather than null, so reading code sees an empty name when the field
        /// is absent from the data.
        /// </summary>
        private string _user_name = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"user_name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string user_name
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        private int _avatar = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"avatar", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int avatar
        {
            get { return _avatar; }
            set { _avatar = value; }
        }

        private int _vip_level = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"vip_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int vip_level
        {
            get { return _vip_level; }
            set { _vip_level = value; }
        }

        /// <summary>
        /// A plain int with no named values here. A default of zero is not sent, so the receiver
        /// sees zero whether it was set to zero or never set.
        /// </summary>
        private int _status = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"status", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int status
        {
            get { return _status; }
            set { _status = value; }
        }

        private int _ladder_grade = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"ladder_grade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ladder_grade
        {
            get { return _ladder_grade; }
            set { _ladder_grade = value; }
        }

        /// <summary>
        /// Fields 7 and 8 follow the same optional, default-zero rule. A negative value costs ten
        /// bytes under TwosComplement.
        /// </summary>
        private int _friend_card_id = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"friend_card_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int friend_card_id
        {
            get { return _friend_card_id; }
            set { _friend_card_id = value; }
        }

        private int _friend_card_used = default(int);
        [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"friend_card_used", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int friend_card_used
        {
            get { return _friend_card_used; }
            set { _friend_card_used = value; }
        }

        /// <summary>
        /// A lazily created store for fields numbered outside 1 to 8, kept so they are written back
        /// on re-serialization.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
