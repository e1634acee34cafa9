/*
 * Serializes a required uid and an optional time_stamp with protobuf-net; uid is always written,
 * and time_stamp only when it is not zero.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoSysInfo")]
    [global::System.Serializable]
    public partial class protoSysInfo : global::ProtoBuf.IExtensible
    {

        private long _uid;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        private long _time_stamp = default(long);
        /// <summary>
        /// The key byte is 0x10 (tag 2, varint). A negative stamp takes ten bytes because
        /// TwosComplement does not zigzag-encode.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"time_stamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long time_stamp
        {
            get { return _time_stamp; }
            set { _time_stamp = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
