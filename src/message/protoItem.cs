/*
 * A protobuf-net message of three required ints, reward_type, reward_subtype and reward_amount,
 * numbered 1 to 3. Because they are required, all three are written even when zero, so the encoded
 * form always carries each of them.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoItem")]
    [global::System.Serializable]
    public partial class protoItem : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Each of the three uses TwosComplement, so a negative value takes ten bytes on the wire.
        /// </summary>
        private int _reward_type;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"reward_type", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_type
        {
            get { return _reward_type; }
            set { _reward_type = value; }
        }

        private int _reward_subtype;
        [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"reward_subtype", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_subtype
        {
            get { return _reward_subtype; }
            set { _reward_subtype = value; }
        }

        private int _reward_amount;
        [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name = @"reward_amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int reward_amount
        {
            get { return _reward_amount; }
            set { _reward_amount = value; }
        }

        /// <summary>
        /// Kept for fields outside numbers 1 to 3.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
