/*
 * A protobuf-net message. Fields not declared on the class are kept in extensionObject and written
 * back out when it is serialized again.
 */
namespace message
{

    [global::ProtoBuf.ProtoContract(Name = @"protoDuelDetail")]
    [global::System.Serializable]
    public partial class protoDuelDetail : global::ProtoBuf.IExtensible
    {

        private global::ProtoBuf.IExtension extensionObject;
        global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
        { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
    }

}
