/*
 * A protobuf-net message with a required card_id and four optional counters and times. Optional
 * members equal to their DefaultValue of zero are not written, and a reader leaves a missing one
 * at zero, so zero and absent cannot be told apart.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoFriendCardInfo")]
    [global::System.Serializable]
    public partial class protoFriendCardInfo : global::ProtoBuf.IExtensible
    {

        /// <summary>
        /// Required, so it is written even when it is zero, unlike the optional members below.
        /// </summary>
        private int _card_id;
        [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"card_id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        public int card_id
        {
            get { return _card_id; }
            set { _card_id = value; }
        }

        private int _card_point = default(int);
        [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"card_point", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int card_point
        {
            get { return _card_point; }
            set { _card_point = value; }
        }

        /// <summary>
        /// This is field 3 of the wire form. Renumbering it would make the peer read it as a
        /// different field, or not at all.
        /// </summary>
        private int _card_point_today = default(int);
        [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"card_point_today", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(int))]
        public int card_point_today
        {
            get { return _card_point_today; }
            set { _card_point_today = value; }
        }

        /// <summary>
        /// A long with TwosComplement, so values past the int range survive. A zero here cannot be
        /// told apart from an unset time.
        /// </summary>
        private long _next_available_reset_time = default(long);
        [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"next_available_reset_time", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long next_available_reset_time
        {
            get { return _next_available_reset_time; }
            set { _next_available_reset_time = value; }
        }

        private long _server_time_stamp = default(long);
        [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"server_time_stamp", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
        [global::System.ComponentModel.DefaultValue(default(long))]
        public long server_time_stamp
        {
            get { return _server_time_stamp; }
            set { _server_time_stamp = value; }
        }

        /// <summary>
        /// Holds fields whose numbers this class does not declare, so they survive a read and write
        /// round trip.
        /// </summary>
        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
