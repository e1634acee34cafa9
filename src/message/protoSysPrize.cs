/*
 * Describes a prize message for protobuf-net: a required id, optional integer and string fields at
 * tags 2 to 7, and a repeated protoItem list at tag 8. Scalar fields equal to their DefaultValue
 * are skipped when writing, while id is always written. The items list exists from construction
 * and is never replaced, so callers add to it rather than assign it, and reading a message appends
 * the decoded entries to it.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoSysPrize")]
    [global::System.Serializable]
    public partial class protoSysPrize : global::ProtoBuf.IExtensible
    {

        private long _id;
        /// <summary>
        /// Required, so even a zero id is written, as key 0x08 followed by 0x00.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public long id
        {
            get { return _id; }
            set { _id = value; }
        }

        private int _type = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int type
        {
            get { return _type; }
            set { _type = value; }
        }

        private int _subtype = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"subtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int subtype
        {
            get { return _subtype; }
            set { _subtype = value; }
        }

        private string _title = string.Empty;
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _body = string.Empty;
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"body", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string body
        {
            get { return _body; }
            set { _body = value; }
        }

        private int _param_1 = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"param_1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int param_1
        {
            get { return _param_1; }
            set { _param_1 = value; }
        }

        private int _param_2 = default(int);
        [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"param_2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int param_2
        {
            get { return _param_2; }
            set { _param_2 = value; }
        }

        /// <summary>
        /// The list is readonly and has no setter, so protobuf-net fills the existing list on read.
        /// Deserializing into an instance that already holds items adds to them instead of
        /// replacing them.
        /// </summary>
        private readonly global::System.Collections.Generic.List<protoItem> _items = new global::System.Collections.Generic.List<protoItem>();
        /// <summary>
        /// There is no IsRequired or default here. Each element is written as its own
        /// length-delimited entry under tag 8, and an empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(8, Name = @"items", DataFormat = global::ProtoBuf.DataFormat.Default)]
        public global::System.Collections.Generic.List<protoItem> items
        {
            get { return _items; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
