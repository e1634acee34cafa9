/*
 * Carries a required 64-bit uid, an optional text body and an optional long received_time as one
 * protobuf-net message, keeping unknown fields for re-serialization.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoMessage")]
    [global::System.Serializable]
    public partial class protoMessage : global::ProtoBuf.IExtensible
    {

        private long _uid;
        /// <summary>
        /// IsRequired makes protobuf-net write uid even when it is zero, unlike the optional fields
        /// below, which are skipped at their default.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"uid", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long uid
        {
            get { return _uid; }
            set { _uid = value; }
        }

        private string _body = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"body", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string body
        {
            get { return _body; }
            set { _body = value; }
        }

        /// <summary>
        /// A long in TwosComplement is still one varint, so values up to 127 take a single byte
        /// after the key 0x18.
        /// </summary>
        private long _received_time = default(long);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"received_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long received_time
        {
            get { return _received_time; }
            set { _received_time = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
