/*
 * Holds a title, a body and a loop count as one protobuf-net message under tags 1 to 3. Both
 * strings start empty and, like a zero loop, are omitted on write because they equal their
 * DefaultValue.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoSysNotice")]
    [global::System.Serializable]
    public partial class protoSysNotice : global::ProtoBuf.IExtensible
    {

        private string _title = string.Empty;
        /// <summary>
        /// Strings use DataFormat.Default, so they are written length-prefixed as UTF-8 under key
        /// 0x0A.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"title", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string title
        {
            get { return _title; }
            set { _title = value; }
        }

        private string _body = string.Empty;
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"body", DataFormat = global::ProtoBuf.DataFormat.Default)]
        [global::System.ComponentModel.DefaultValue("")]
        public string body
        {
            get { return _body; }
            set { _body = value; }
        }

        private int _loop = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"loop", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int loop
        {
            get { return _loop; }
            set { _loop = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// Fields with other tags that arrive are kept here, so writing the object back does not
        /// drop them.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
