/*
 * A protobuf-net message of four fields, and uid is the only required one. The ProtoMember
 * numbers, not the property names, identify fields on the wire, so they must match the peer's
 * schema. Unrecognised fields go to extensionObject.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoFriendApply")]
    [global::System.Serializable]
    public partial class protoFriendApply : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Required, so it is written even when zero. The TwosComplement format encodes a negative
        /// value in ten bytes.
        /// </summary>
        private long _uid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        /// <summary>
        /// Starts empty. An empty name equals the DefaultValue, so it is left out of the output.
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

        private long _apply_time = default(long);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"apply_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long apply_time
        {
            get { return _apply_time; }
            set { _apply_time = value; }
        }

        /// <summary>
        /// Stays null until the serializer asks for it with createIfMissing true, for example on
        /// reading an unknown field.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
