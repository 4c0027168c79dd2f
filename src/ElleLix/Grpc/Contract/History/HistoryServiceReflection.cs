#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ElleLix.Grpc.Contract.History {

  /// <summary>Holder for reflection information generated from HistoryService.proto</summary>
  public static partial class HistoryServiceReflection {

    #region Descriptor
    /// <summary>File descriptor for HistoryService.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // The getter has no lazy check of its own. C# runs the static constructor before any static
      // member is first used, so a caller never sees the field before it is assigned. If the
      // constructor throws, every later access fails with a TypeInitializationException instead of
      // returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// In the code shown, this field is written only by the static constructor, which the runtime
    /// runs once. The value is therefore fixed for the life of the process even though the field is
    /// not marked readonly.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The runtime calls this once per process, before Descriptor is first read, and it is
    /// thread-safe. The order matters: the bytes must be decoded before FromGeneratedCode can parse
    /// them. The status contract's Descriptor is read while the arguments are evaluated, so its own
    /// static constructor runs first and its descriptor exists before this one links to it.
    /// </summary>
    static HistoryServiceReflection() {
      // The fragments are joined into one Base64 string and decoded into the raw serialized
      // descriptor. The split across many literals only keeps the source lines short. Any change
      // to the text must keep it valid Base64 and a valid serialized descriptor. Otherwise Convert
      // throws a FormatException here, or the protobuf runtime rejects the bytes in the next step,
      // and either way the whole type becomes unusable.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChRIaXN0b3J5U2VydmljZS5wcm90bxoMU3RhdHVzLnByb3RvIjQKEUNyZWF0",
            "ZVRhZ1Jlc3BvbnNlEhAKCGJTdWNjZXNzGAEgASgIEg0KBXRhZ2lkGAIgASgM",
            "IhwKGkdldEludGVyZmFjZVZlcnNpb25SZXF1ZXN0IkEKG0dldEludGVyZmFj",
            "ZVZlcnNpb25SZXNwb25zZRIPCgd1aUVycm9yGAEgASgNEhEKCXVpVmVyc2lv",
            "bhgCIAEoDSI0ChVPcGVuQ29ubmVjdGlvblJlcXVlc3QSGwoTYnRDb25uZWN0",
            "aW9uUmVxdWVzdBgBIAEoDCJPChZPcGVuQ29ubmVjdGlvblJlc3BvbnNlEhcK",
            "BnN0YXR1cxgBIAEoCzIHLlN0YXR1cxIcChRidENvbm5lY3Rpb25SZXNwb25z",
            "ZRgCIAEoDCIrChZDbG9zZUNvbm5lY3Rpb25SZXF1ZXN0EhEKCXN0ckhhbmRs",
            "ZRgBIAEoCSIyChdDbG9zZUNvbm5lY3Rpb25SZXNwb25zZRIXCgZzdGF0dXMY",
            "ASABKAsyBy5TdGF0dXMiRgoZVXBkYXRlQ2xpZW50U3RhdHVzUmVxdWVzdBIR",
            "CglzdHJIYW5kbGUYASABKAkSFgoOYnRDbGllbnRTdGF0dXMYAiABKAwiTQoa",
            "VXBkYXRlQ2xpZW50U3RhdHVzUmVzcG9uc2USFwoGc3RhdHVzGAEgASgLMgcu",
            "U3RhdHVzEhYKDmJ0U2VydmVyU3RhdHVzGAIgASgMIjwKE1JlZ2lzdGVyVGFn",
            "c1JlcXVlc3QSEQoJc3RySGFuZGxlGAEgASgJEhIKCmJ0VGFnSW5mb3MYAiAB",
            "KAwiRAoUUmVnaXN0ZXJUYWdzUmVzcG9uc2USFwoGc3RhdHVzGAEgASgLMgcu",
            "U3RhdHVzEhMKC2J0VGFnU3RhdHVzGAIgASgMIlAKEUVuc3VyZVRhZ3NSZXF1",
            "ZXN0EhEKCXN0ckhhbmRsZRgBIAEoCRISCgpidFRhZ0luZm9zGAIgASgMEhQK",
            "DGVsZW1lbnRDb3VudBgDIAEoDSJCChJFbnN1cmVUYWdzUmVzcG9uc2USFwoG",
            "c3RhdHVzGAEgASgLMgcuU3RhdHVzEhMKC2J0VGFnU3RhdHVzGAIgASgMIj0K",
            "FkFkZFN0cmVhbVZhbHVlc1JlcXVlc3QSEQoJc3RySGFuZGxlGAEgASgJEhAK",
            "CGJ0VmFsdWVzGAIgASgMIjIKF0FkZFN0cmVhbVZhbHVlc1Jlc3BvbnNlEhcK",
            "BnN0YXR1cxgBIAEoCzIHLlN0YXR1cyLfAgoTVGFnRXh0ZW5kZWRQcm9wZXJ0",
            "eRIUCgxQcm9wZXJ0eU5hbWUYASABKAkSPgoEdHlwZRgCIAEoDjIwLlRhZ0V4",
            "dGVuZGVkUHJvcGVydHkuVGFnRXh0ZW5kZWRQcm9wZXJ0eURhdGFUeXBlEg0K",
            "BXZhbHVlGAMgASgMEhEKCUZhY2V0YWJsZRgEIAEoCBISCgpTZWFyY2hhYmxl",
            "GAUgASgIEhsKE1N1YnN0cmluZ1NlYXJjaGFibGUYBiABKAgingEKG1RhZ0V4",
            "dGVuZGVkUHJvcGVydHlEYXRhVHlwZRIKCgZTdHJpbmcQABIJCgVJbnQxNhAB",
            "EgkKBUludDMyEAISCQoFSW50NjQQAxIKCgZEb3VibGUQBBILCgdCb29sZWFu",
            "EAUSEgoORGF0ZVRpbWVPZmZzZXQQBhIICgRHdWlkEAcSDQoJR2VvZ3JhcGh5",
            "EAgSDAoIR2VvbWV0cnkQCSJgChhUYWdFeHRlbmRlZFByb3BlcnR5R3JvdXAS",
            "DwoHdGFnbmFtZRgBIAEoCRIzChVUYWdFeHRlbmRlZFByb3BlcnRpZXMYAiAD",
            "KAsyFC5UYWdFeHRlbmRlZFByb3BlcnR5InAKHUFkZFRhZ0V4dGVuZGVkUHJv",
            "cGVydHlSZXF1ZXN0EhEKCXN0ckhhbmRsZRgBIAEoCRI8ChlUYWdFeHRlbmRl",
            "ZFByb3BlcnR5R3JvdXBzGAIgAygLMhkuVGFnRXh0ZW5kZWRQcm9wZXJ0eUdy",
            "b3VwIjkKHkFkZFRhZ0V4dGVuZGVkUHJvcGVydHlSZXNwb25zZRIXCgZzdGF0",
            "dXMYASABKAsyBy5TdGF0dXMiOAoSRXhjaGFuZ2VLZXlSZXF1ZXN0EhEKCXN0",
            "ckhhbmRsZRgBIAEoCRIPCgdidElucHV0GAIgASgMIkAKE0V4Y2hhbmdlS2V5",
            "UmVzcG9uc2USFwoGc3RhdHVzGAEgASgLMgcuU3RhdHVzEhAKCGJ0T3V0cHV0",
            "GAIgASgMIjUKD1N0YXJ0Sm9iUmVxdWVzdBIRCglzdHJIYW5kbGUYASABKAkS",
            "DwoHYnRJbnB1dBgCIAEoDCI9ChBTdGFydEpvYlJlc3BvbnNlEhcKBnN0YXR1",
            "cxgBIAEoCzIHLlN0YXR1cxIQCghzdHJKb2JpZBgCIAEoCSI6ChNHZXRKb2JT",
            "dGF0dXNSZXF1ZXN0EhEKCXN0ckhhbmRsZRgBIAEoCRIQCghzdHJKb2JpZBgC",
            "IAEoCSJEChRHZXRKb2JTdGF0dXNSZXNwb25zZRIXCgZzdGF0dXMYASABKAsy",
            "By5TdGF0dXMSEwoLYnRKb2JTdGF0dXMYAiABKAwiRAofQWRkVGFnRXh0ZW5k",
            "ZWRQcm9wZXJ0aWVzUmVxdWVzdBIRCglzdHJIYW5kbGUYASABKAkSDgoGYnRU",
            "ZXBzGAIgASgMIjsKIEFkZFRhZ0V4dGVuZGVkUHJvcGVydGllc1Jlc3BvbnNl",
            "EhcKBnN0YXR1cxgBIAEoCzIHLlN0YXR1cyJICiJEZWxldGVUYWdFeHRlbmRl",
            "ZFByb3BlcnRpZXNSZXF1ZXN0EhEKCXN0ckhhbmRsZRgBIAEoCRIPCgdidElu",
            "cHV0GAIgASgMIj4KI0RlbGV0ZVRhZ0V4dGVuZGVkUHJvcGVydGllc1Jlc3Bv",
            "bnNlEhcKBnN0YXR1cxgBIAEoCzIHLlN0YXR1cyI5ChFEZWxldGVUYWdzUmVx",
            "dWVzdBIQCgh1aUhhbmRsZRgBIAEoDRISCgpidFRhZ25hbWVzGAIgASgMIkgK",
            "EkRlbGV0ZVRhZ3NSZXNwb25zZRIXCgZzdGF0dXMYASABKAsyBy5TdGF0dXMS",
            "GQoRYnREZWxldGVUYWdTdGF0dXMYAiABKAwiRgogQWRkVGFnTG9jYWxpemVk",
            "UHJvcGVydGllc1JlcXVlc3QSEQoJc3RySGFuZGxlGAEgASgJEg8KB2J0SW5w",
            "dXQYAiABKAwiPAohQWRkVGFnTG9jYWxpemVkUHJvcGVydGllc1Jlc3BvbnNl",
            "EhcKBnN0YXR1cxgBIAEoCzIHLlN0YXR1cyJJCiNEZWxldGVUYWdMb2NhbGl6",
            "ZWRQcm9wZXJ0aWVzUmVxdWVzdBIRCglzdHJIYW5kbGUYASABKAkSDwoHYnRJ",
            "bnB1dBgCIAEoDCI/CiREZWxldGVUYWdMb2NhbGl6ZWRQcm9wZXJ0aWVzUmVz",
            "cG9uc2USFwoGc3RhdHVzGAEgASgLMgcuU3RhdHVzMtAJCg5IaXN0b3J5U2Vy",
            "dmljZRJQChNHZXRJbnRlcmZhY2VWZXJzaW9uEhsuR2V0SW50ZXJmYWNlVmVy",
            "c2lvblJlcXVlc3QaHC5HZXRJbnRlcmZhY2VWZXJzaW9uUmVzcG9uc2USOAoL",
            "RXhjaGFuZ2VLZXkSEy5FeGNoYW5nZUtleVJlcXVlc3QaFC5FeGNoYW5nZUtl",
            "eVJlc3BvbnNlEkEKDk9wZW5Db25uZWN0aW9uEhYuT3BlbkNvbm5lY3Rpb25S",
            "ZXF1ZXN0GhcuT3BlbkNvbm5lY3Rpb25SZXNwb25zZRJECg9DbG9zZUNvbm5l",
            "Y3Rpb24SFy5DbG9zZUNvbm5lY3Rpb25SZXF1ZXN0GhguQ2xvc2VDb25uZWN0",
            "aW9uUmVzcG9uc2USTQoSVXBkYXRlQ2xpZW50U3RhdHVzEhouVXBkYXRlQ2xp",
            "ZW50U3RhdHVzUmVxdWVzdBobLlVwZGF0ZUNsaWVudFN0YXR1c1Jlc3BvbnNl",
            "EjsKDFJlZ2lzdGVyVGFncxIULlJlZ2lzdGVyVGFnc1JlcXVlc3QaFS5SZWdp",
            "c3RlclRhZ3NSZXNwb25zZRI1CgpFbnN1cmVUYWdzEhIuRW5zdXJlVGFnc1Jl",
            "cXVlc3QaEy5FbnN1cmVUYWdzUmVzcG9uc2USRAoPQWRkU3RyZWFtVmFsdWVz",
            "EhcuQWRkU3RyZWFtVmFsdWVzUmVxdWVzdBoYLkFkZFN0cmVhbVZhbHVlc1Jl",
            "c3BvbnNlEl8KHEFkZFRhZ0V4dGVuZGVkUHJvcGVydHlHcm91cHMSHi5BZGRU",
            "YWdFeHRlbmRlZFByb3BlcnR5UmVxdWVzdBofLkFkZFRhZ0V4dGVuZGVkUHJv",
            "cGVydHlSZXNwb25zZRJfChhBZGRUYWdFeHRlbmRlZFByb3BlcnRpZXMSIC5B",
            "ZGRUYWdFeHRlbmRlZFByb3BlcnRpZXNSZXF1ZXN0GiEuQWRkVGFnRXh0ZW5k",
            "ZWRQcm9wZXJ0aWVzUmVzcG9uc2USLwoIU3RhcnRKb2ISEC5TdGFydEpvYlJl",
            "cXVlc3QaES5TdGFydEpvYlJlc3BvbnNlEjsKDEdldEpvYlN0YXR1cxIULkdl",
            "dEpvYlN0YXR1c1JlcXVlc3QaFS5HZXRKb2JTdGF0dXNSZXNwb25zZRJoChtE",
            "ZWxldGVUYWdFeHRlbmRlZFByb3BlcnRpZXMSIy5EZWxldGVUYWdFeHRlbmRl",
            "ZFByb3BlcnRpZXNSZXF1ZXN0GiQuRGVsZXRlVGFnRXh0ZW5kZWRQcm9wZXJ0",
            "aWVzUmVzcG9uc2USNQoKRGVsZXRlVGFncxISLkRlbGV0ZVRhZ3NSZXF1ZXN0",
            "GhMuRGVsZXRlVGFnc1Jlc3BvbnNlEmIKGUFkZFRhZ0xvY2FsaXplZFByb3Bl",
            "cnRpZXMSIS5BZGRUYWdMb2NhbGl6ZWRQcm9wZXJ0aWVzUmVxdWVzdBoiLkFk",
            "ZFRhZ0xvY2FsaXplZFByb3BlcnRpZXNSZXNwb25zZRJrChxEZWxldGVUYWdM",
            "b2NhbGl6ZWRQcm9wZXJ0aWVzEiQuRGVsZXRlVGFnTG9jYWxpemVkUHJvcGVy",
            "dGllc1JlcXVlc3QaJS5EZWxldGVUYWdMb2NhbGl6ZWRQcm9wZXJ0aWVzUmVz",
            "cG9uc2VCIqoCH0FyY2hlc3RyQS5HcnBjLkNvbnRyYWN0Lkhpc3RvcnliBnBy",
            "b3RvMw=="));
      // FromGeneratedCode parses the bytes and resolves references to other files through the
      // dependency array, which here holds only the status contract's descriptor. It then pairs
      // each message in the descriptor with the matching entry in the type-info array, by
      // position. The entries must therefore stay in the same order as the messages in the
      // serialized descriptor. Within an entry, the property-name array lists C# properties in the
      // order the fields are declared. For example, OpenConnectionResponse maps its first field to
      // Status and its second to BtConnectionResponse. GetInterfaceVersionRequest passes null
      // because it has no fields. TagExtendedProperty is the only entry that supplies a nested
      // enum type, TagExtendedPropertyDataType, placed in the enum slot. The two leading nulls of
      // the outer type info mean that this descriptor binds no file-level enums and no extensions.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::ElleLix.Grpc.Contract.RequestStatus.StatusReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.CreateTagResponse), global::ElleLix.Grpc.Contract.History.CreateTagResponse.Parser, new[]{ "BSuccess", "Tagid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.GetInterfaceVersionRequest), global::ElleLix.Grpc.Contract.History.GetInterfaceVersionRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.GetInterfaceVersionResponse), global::ElleLix.Grpc.Contract.History.GetInterfaceVersionResponse.Parser, new[]{ "UiError", "UiVersion" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.OpenConnectionRequest), global::ElleLix.Grpc.Contract.History.OpenConnectionRequest.Parser, new[]{ "BtConnectionRequest" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.OpenConnectionResponse), global::ElleLix.Grpc.Contract.History.OpenConnectionResponse.Parser, new[]{ "Status", "BtConnectionResponse" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.CloseConnectionRequest), global::ElleLix.Grpc.Contract.History.CloseConnectionRequest.Parser, new[]{ "StrHandle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.CloseConnectionResponse), global::ElleLix.Grpc.Contract.History.CloseConnectionResponse.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.UpdateClientStatusRequest), global::ElleLix.Grpc.Contract.History.UpdateClientStatusRequest.Parser, new[]{ "StrHandle", "BtClientStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.UpdateClientStatusResponse), global::ElleLix.Grpc.Contract.History.UpdateClientStatusResponse.Parser, new[]{ "Status", "BtServerStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.RegisterTagsRequest), global::ElleLix.Grpc.Contract.History.RegisterTagsRequest.Parser, new[]{ "StrHandle", "BtTagInfos" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.RegisterTagsResponse), global::ElleLix.Grpc.Contract.History.RegisterTagsResponse.Parser, new[]{ "Status", "BtTagStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.EnsureTagsRequest), global::ElleLix.Grpc.Contract.History.EnsureTagsRequest.Parser, new[]{ "StrHandle", "BtTagInfos", "ElementCount" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.EnsureTagsResponse), global::ElleLix.Grpc.Contract.History.EnsureTagsResponse.Parser, new[]{ "Status", "BtTagStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.AddStreamValuesRequest), global::ElleLix.Grpc.Contract.History.AddStreamValuesRequest.Parser, new[]{ "StrHandle", "BtValues" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.AddStreamValuesResponse), global::ElleLix.Grpc.Contract.History.AddStreamValuesResponse.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.TagExtendedProperty), global::ElleLix.Grpc.Contract.History.TagExtendedProperty.Parser, new[]{ "PropertyName", "Type", "Value", "Facetable", "Searchable", "SubstringSearchable" }, null, new[]{ typeof(global::ElleLix.Grpc.Contract.History.TagExtendedProperty.Types.TagExtendedPropertyDataType) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.TagExtendedPropertyGroup), global::ElleLix.Grpc.Contract.History.TagExtendedPropertyGroup.Parser, new[]{ "Tagname", "TagExtendedProperties" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.AddTagExtendedPropertyRequest), global::ElleLix.Grpc.Contract.History.AddTagExtendedPropertyRequest.Parser, new[]{ "StrHandle", "TagExtendedPropertyGroups" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.AddTagExtendedPropertyResponse), global::ElleLix.Grpc.Contract.History.AddTagExtendedPropertyResponse.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.ExchangeKeyRequest), global::ElleLix.Grpc.Contract.History.ExchangeKeyRequest.Parser, new[]{ "StrHandle", "BtInput" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.ExchangeKeyResponse), global::ElleLix.Grpc.Contract.History.ExchangeKeyResponse.Parser, new[]{ "Status", "BtOutput" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.StartJobRequest), global::ElleLix.Grpc.Contract.History.StartJobRequest.Parser, new[]{ "StrHandle", "BtInput" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.StartJobResponse), global::ElleLix.Grpc.Contract.History.StartJobResponse.Parser, new[]{ "Status", "StrJobid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.GetJobStatusRequest), global::ElleLix.Grpc.Contract.History.GetJobStatusRequest.Parser, new[]{ "StrHandle", "StrJobid" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.GetJobStatusResponse), global::ElleLix.Grpc.Contract.History.GetJobStatusResponse.Parser, new[]{ "Status", "BtJobStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.AddTagExtendedPropertiesRequest), global::ElleLix.Grpc.Contract.History.AddTagExtendedPropertiesRequest.Parser, new[]{ "StrHandle", "BtTeps" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.AddTagExtendedPropertiesResponse), global::ElleLix.Grpc.Contract.History.AddTagExtendedPropertiesResponse.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.DeleteTagExtendedPropertiesRequest), global::ElleLix.Grpc.Contract.History.DeleteTagExtendedPropertiesRequest.Parser, new[]{ "StrHandle", "BtInput" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.DeleteTagExtendedPropertiesResponse), global::ElleLix.Grpc.Contract.History.DeleteTagExtendedPropertiesResponse.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.DeleteTagsRequest), global::ElleLix.Grpc.Contract.History.DeleteTagsRequest.Parser, new[]{ "UiHandle", "BtTagnames" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.DeleteTagsResponse), global::ElleLix.Grpc.Contract.History.DeleteTagsResponse.Parser, new[]{ "Status", "BtDeleteTagStatus" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.AddTagLocalizedPropertiesRequest), global::ElleLix.Grpc.Contract.History.AddTagLocalizedPropertiesRequest.Parser, new[]{ "StrHandle", "BtInput" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.AddTagLocalizedPropertiesResponse), global::ElleLix.Grpc.Contract.History.AddTagLocalizedPropertiesResponse.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.DeleteTagLocalizedPropertiesRequest), global::ElleLix.Grpc.Contract.History.DeleteTagLocalizedPropertiesRequest.Parser, new[]{ "StrHandle", "BtInput" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.History.DeleteTagLocalizedPropertiesResponse), global::ElleLix.Grpc.Contract.History.DeleteTagLocalizedPropertiesResponse.Parser, new[]{ "Status" }, null, null, null, null)
          }));
    }
    #endregion

  }

}

#endregion Designer generated code
