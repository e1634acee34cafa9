/*
 * Pairs an optional name string with an optional loop count for protobuf-net. An empty name or a
 * zero loop equals its declared default and is left out when writing, and fields with unrecognised
 * tags survive in the extension object.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoSysBroadcast")]
    [global::System.Serializable]
    public partial class protoSysBroadcast : global::ProtoBuf.IExtensible
    {

        private string _name = string.Empty;
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        private int _loop = default(int);
        /// <summary>
        /// Tag 2 as a varint: a loop of 5 is written as 0x10 0x05.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"loop", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int loop
        {
            get { return _loop; }
            set { _loop = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
