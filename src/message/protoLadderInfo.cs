/*
 * Holds six integer ladder fields that protobuf-net reads and writes as one message. Each property
 * is a plain get/set over its backing field. The ProtoMember number identifies the field on the
 * wire; the property name does not. A field left at zero matches its DefaultValue and is skipped
 * when writing, so a reader finds no entry and keeps zero. Fields with numbers not listed here are
 * kept in the extension object and written back out on the next serialization.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoLadderInfo")]
    [global::System.Serializable]
    public partial class protoLadderInfo : global::ProtoBuf.IExtensible
    {

        private int _ladder_version = default(int);
        /// <summary>
        /// This is tag 1. Changing a ProtoMember number breaks exchange with peers that still use
        /// the old number, but renaming the property does not.
        /// </summary>
        [global::ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"ladder_version", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ladder_version
        {
            get { return _ladder_version; }
            set { _ladder_version = value; }
        }

        private int _ladder_grade = default(int);
        /// <summary>
        /// TwosComplement writes a plain varint of the value: a grade of 3 under tag 2 becomes the
        /// bytes 0x10 0x03, while any negative number takes ten bytes.
        /// </summary>
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"ladder_grade", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ladder_grade
        {
            get { return _ladder_grade; }
            set { _ladder_grade = value; }
        }

        private int _ladder_level = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"ladder_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ladder_level
        {
            get { return _ladder_level; }
            set { _ladder_level = value; }
        }

        private int _cwins = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"cwins", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int cwins
        {
            get { return _cwins; }
            set { _cwins = value; }
        }

        private int _score = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"score", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int score
        {
            get { return _score; }
            set { _score = value; }
        }

        private int _ladder_rank = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"ladder_rank", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int ladder_rank
        {
            get { return _ladder_rank; }
            set { _ladder_rank = value; }
        }

        private global::ProtoBuf.IExtension extensionObject;
        /// <summary>
        /// The store for unknown fields is created only when createIfMissing is true; otherwise a
        /// message that carried none keeps it null.
        /// </summary>
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
