/*
 * A protobuf-net message with a required hero_id, five optional int counters that are omitted when
 * zero, and a repeated skills list. Reading into an existing instance merges. Scalars present in
 * the data overwrite, and skills entries are appended to whatever the list holds.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoHeroInfo")]
    [global::System.Serializable]
    public partial class protoHeroInfo : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Required, so it is written even when zero. The other ints here are optional.
        /// </summary>
        private int _hero_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"hero_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int hero_id
        {
            get { return _hero_id; }
            set { _hero_id = value; }
        }

        private int _hero_level = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"hero_level", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int hero_level
        {
            get { return _hero_level; }
            set { _hero_level = value; }
        }

        private int _hero_exp = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"hero_exp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int hero_exp
        {
            get { return _hero_exp; }
            set { _hero_exp = value; }
        }

        /// <summary>
        /// win_count, lose_count and draw_count are separate fields 4 to 6. Each one reads as zero
        /// when the sender left it out.
        /// </summary>
        private int _win_count = default(int);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"win_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int win_count
        {
            get { return _win_count; }
            set { _win_count = value; }
        }

        private int _lose_count = default(int);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"lose_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int lose_count
        {
            get { return _lose_count; }
            set { _lose_count = value; }
        }

        private int _draw_count = default(int);
        [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"draw_count", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int draw_count
        {
            get { return _draw_count; }
            set { _draw_count = value; }
        }

        /// <summary>
        /// Readonly and created up front, so skills is never null. The serializer adds to this list
        /// rather than replacing it, so reusing an instance for another read keeps the old entries
        /// ahead of the new ones.
        /// </summary>
        private readonly global::System.Collections.Generic.List<int> _skills = new global::System.Collections.Generic.List<int>();
        /// <summary>
        /// There is no IsPacked option, so each skill id is written with its own field-7 tag. An
        /// empty list writes nothing.
        /// </summary>
        [global::ProtoBuf.ProtoMember(7, Name = @"skills", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public global::System.Collections.Generic.List<int> skills
        {
            get { return _skills; }
        }

        /// <summary>
        /// Keeps fields numbered outside 1 to 7 so they are written back out.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
