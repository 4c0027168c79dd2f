#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ElleLix.Grpc.Contract.Retrieval {

  /// <summary>
  /// The class is static only, and its whole job is to produce Descriptor. The CLR runs its type
  /// initializer the first time any member is touched, and the runtime guards that initializer, so
  /// concurrent first readers all see one fully built descriptor. If the initializer throws, for
  /// example on a malformed base64 string or on bytes that do not match the registered classes, the
  /// class is left unusable. Every later access then fails with TypeInitializationException instead
  /// of retrying.
  /// </summary>
  public static class RetrievalServiceReflection {

    #region Descriptor
    /// <summary>
    /// Returns the file-level descriptor, from which a caller can walk the message types, their
    /// fields and any services, in the order recorded in the descriptor bytes. Reading it costs
    /// nothing beyond a field load after the first call, because all the work happens in the static
    /// constructor. The value never changes afterward, because the backing field is assigned only
    /// there.
    /// </summary>
    public static pbr::FileDescriptor Descriptor {
      // No lazy check is needed here. By the time this getter body runs, the static constructor
      // has finished and descriptor holds the built value. If type initialization failed, this
      // line is never reached.
      get { return descriptor; }
    }
    /// <summary>
    /// This field is written once, inside the static constructor, and read only through Descriptor.
    /// It is not declared readonly, but nothing here assigns it anywhere else.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// The order of steps in this constructor matters. The bytes must be decoded before
    /// FromGeneratedCode can parse them. Evaluating StatusReflection.Descriptor in the dependency
    /// array forces that type's initializer to run first, so the Status message is already built
    /// when the fields named Status in the lists below are resolved. If the dependency chain ever
    /// looped back to this class, that access would observe descriptor still null.
    /// </summary>
    static RetrievalServiceReflection() {
      // Concatenating the fragments produces one base64 text, and Convert.FromBase64String turns
      // it into the serialized file descriptor that FromGeneratedCode parses. Editing any fragment
      // by hand changes the schema seen at run time. A stray character makes FromBase64String
      // throw FormatException. Valid base64 that no longer matches the classes registered below
      // fails later, when fields are bound to properties. Treat the fragments as one opaque value,
      // changed only together with the message classes and their property lists.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChZSZXRyaWV2YWxTZXJ2aWNlLnByb3RvGgxTdGF0dXMucHJvdG8iJQojR2V0",
            "UmV0cmlldmFsSW50ZXJmYWNlVmVyc2lvblJlcXVlc3QiSgokR2V0UmV0cmll",
            "dmFsSW50ZXJmYWNlVmVyc2lvblJlc3BvbnNlEg8KB3VpRXJyb3IYASABKA0S",
            "EQoJdWlWZXJzaW9uGAIgASgNIloKEVN0YXJ0UXVlcnlSZXF1ZXN0EhAKCHVp",
            "SGFuZGxlGAEgASgNEhoKEnVpUXVlcnlSZXF1ZXN0VHlwZRgCIAEoDRIXCg9i",
            "dFJlcXVlc3RCdWZmZXIYAyABKAwiXgoSU3RhcnRRdWVyeVJlc3BvbnNlEhcK",
            "BnN0YXR1cxgBIAEoCzIHLlN0YXR1cxIVCg11aVF1ZXJ5SGFuZGxlGAIgASgN",
            "EhgKEGJ0UmVzcG9uc2VCdWZmZXIYAyABKAwiSgofR2V0TmV4dFF1ZXJ5UmVz",
            "dWx0QnVmZmVyUmVxdWVzdBIQCgh1aUhhbmRsZRgBIAEoDRIVCg11aVF1ZXJ5",
            "SGFuZGxlGAIgASgNIlIKIEdldE5leHRRdWVyeVJlc3VsdEJ1ZmZlclJlc3Bv",
            "bnNlEhcKBnN0YXR1cxgBIAEoCzIHLlN0YXR1cxIVCg1idFF1ZXJ5UmVzdWx0",
            "GAIgASgMIjoKD0VuZFF1ZXJ5UmVxdWVzdBIQCgh1aUhhbmRsZRgBIAEoDRIV",
            "Cg11aVF1ZXJ5SGFuZGxlGAIgASgNIisKEEVuZFF1ZXJ5UmVzcG9uc2USFwoG",
            "c3RhdHVzGAEgASgLMgcuU3RhdHVzIlgKJ0dldFNoYXJkVGFnaWRzQnlUYWdu",
            "YW1lQW5kU291cmNlUmVxdWVzdBIRCglzdHJIYW5kbGUYASABKAkSGgoSYnRU",
            "YWduYW1lQW5kU291cmNlGAIgASgMIloKKEdldFNoYXJkVGFnaWRzQnlUYWdu",
            "YW1lQW5kU291cmNlUmVzcG9uc2USFwoGc3RhdHVzGAEgASgLMgcuU3RhdHVz",
            "EhUKDWJ0U2hhcmRUYWdpZHMYAiABKAwiVwoaR2V0VGFnSW5mb3NGcm9tTmFt",
            "ZVJlcXVlc3QSEQoJc3RySGFuZGxlGAEgASgJEhIKCmJ0VGFnTmFtZXMYAiAB",
            "KAwSEgoKdWlTZXF1ZW5jZRgDIAEoDSJeChtHZXRUYWdJbmZvc0Zyb21OYW1l",
            "UmVzcG9uc2USFwoGc3RhdHVzGAEgASgLMgcuU3RhdHVzEhIKCmJ0VGFnSW5m",
            "b3MYAiABKAwSEgoKdWlTZXF1ZW5jZRgDIAEoDSJkCidHZXRUYWdFeHRlbmRl",
            "ZFByb3BlcnRpZXNGcm9tTmFtZVJlcXVlc3QSEQoJc3RySGFuZGxlGAEgASgJ",
            "EhIKCmJ0VGFnTmFtZXMYAiABKAwSEgoKdWlTZXF1ZW5jZRgDIAEoDSJnCihH",
            "ZXRUYWdFeHRlbmRlZFByb3BlcnRpZXNGcm9tTmFtZVJlc3BvbnNlEhcKBnN0",
            "YXR1cxgBIAEoCzIHLlN0YXR1cxIOCgZidFRlcHMYAiABKAwSEgoKdWlTZXF1",
            "ZW5jZRgDIAEoDSJqChhFeGVjdXRlU3FsQ29tbWFuZFJlcXVlc3QSEQoJc3Ry",
            "SGFuZGxlGAEgASgJEhIKClN0ckNvbW1hbmQYAiABKAkSEAoIdWlPcHRpb24Y",
            "AyABKA0SFQoNdWlRdWVyeUhhbmRsZRgEIAEoDSJeChlFeGVjdXRlU3FsQ29t",
            "bWFuZFJlc3BvbnNlEhcKBnN0YXR1cxgBIAEoCzIHLlN0YXR1cxIRCglpUmV0",
            "VmFsdWUYAiABKAUSFQoNdWlRdWVyeUhhbmRsZRgDIAEoDSJwChZTdGFydEV2",
            "ZW50UXVlcnlSZXF1ZXN0EhAKCHVpSGFuZGxlGAEgASgNEhoKEnVpUXVlcnlS",
            "ZXF1ZXN0VHlwZRgCIAEoDRIRCglidFJlcXVlc3QYAyABKAwSFQoNdWlRdWVy",
            "eUhhbmRsZRgEIAEoDSJcChdTdGFydEV2ZW50UXVlcnlSZXNwb25zZRIXCgZz",
            "dGF0dXMYASABKAsyBy5TdGF0dXMSFQoNdWlRdWVyeUhhbmRsZRgCIAEoDRIR",
            "CglidFJlc29uc2UYAyABKAwiTwokR2V0TmV4dEV2ZW50UXVlcnlSZXN1bHRC",
            "dWZmZXJSZXF1ZXN0EhAKCHVpSGFuZGxlGAEgASgNEhUKDXVpUXVlcnlIYW5k",
            "bGUYAiABKA0iUgolR2V0TmV4dEV2ZW50UXVlcnlSZXN1bHRCdWZmZXJSZXNw",
            "b25zZRIXCgZzdGF0dXMYASABKAsyBy5TdGF0dXMSEAoIYnRSZXN1bHQYAiAB",
            "KAwiPwoURW5kRXZlbnRRdWVyeVJlcXVlc3QSEAoIdWlIYW5kbGUYASABKA0S",
            "FQoNdWlRdWVyeUhhbmRsZRgCIAEoDSIwChVFbmRFdmVudFF1ZXJ5UmVzcG9u",
            "c2USFwoGc3RhdHVzGAEgASgLMgcuU3RhdHVzIjwKFFN0YXJ0VGFnUXVlcnlS",
            "ZXF1ZXN0EhEKCXN0ckhhbmRsZRgBIAEoCRIRCglidFJlcXVlc3QYAiABKAwi",
            "RAoVU3RhcnRUYWdRdWVyeVJlc3BvbnNlEhcKBnN0YXR1cxgBIAEoCzIHLlN0",
            "YXR1cxISCgpidFJlc3BvbnNlGAIgASgMIk4KD1F1ZXJ5VGFnUmVxdWVzdBIR",
            "CglzdHJIYW5kbGUYASABKAkSFQoNdWlRdWVyeUhhbmRsZRgCIAEoDRIRCgli",
            "dFJlcXVlc3QYAyABKAwiPgoQUXVlcnlUYWdSZXNwb25zZRIXCgZzdGF0dXMY",
            "ASABKAsyBy5TdGF0dXMSEQoJYnRSZXNvbnNlGAIgASgMIj4KEkVuZFRhZ1F1",
            "ZXJ5UmVxdWVzdBIRCglzdHJIYW5kbGUYASABKAkSFQoNdWlRdWVyeUhhbmRs",
            "ZRgCIAEoDSIuChNFbmRUYWdRdWVyeVJlc3BvbnNlEhcKBnN0YXR1cxgBIAEo",
            "CzIHLlN0YXR1cyJlCihHZXRUYWdMb2NhbGl6ZWRQcm9wZXJ0aWVzRnJvbU5h",
            "bWVSZXF1ZXN0EhEKCXN0ckhhbmRsZRgBIAEoCRISCgpidFRhZ05hbWVzGAIg",
            "ASgMEhIKCnVpU2VxdWVuY2UYAyABKA0ibQopR2V0VGFnTG9jYWxpemVkUHJv",
            "cGVydGllc0Zyb21OYW1lUmVzcG9uc2USFwoGc3RhdHVzGAEgASgLMgcuU3Rh",
            "dHVzEhIKCnVpU2VxdWVuY2UYAiABKA0SEwoLYnRPdXRCdWZmZXIYAyABKAwy",
            "9QkKEFJldHJpZXZhbFNlcnZpY2USawocR2V0UmV0cmlldmFsSW50ZXJmYWNl",
            "VmVyc2lvbhIkLkdldFJldHJpZXZhbEludGVyZmFjZVZlcnNpb25SZXF1ZXN0",
            "GiUuR2V0UmV0cmlldmFsSW50ZXJmYWNlVmVyc2lvblJlc3BvbnNlEjUKClN0",
            "YXJ0UXVlcnkSEi5TdGFydFF1ZXJ5UmVxdWVzdBoTLlN0YXJ0UXVlcnlSZXNw",
            "b25zZRJfChhHZXROZXh0UXVlcnlSZXN1bHRCdWZmZXISIC5HZXROZXh0UXVl",
            "cnlSZXN1bHRCdWZmZXJSZXF1ZXN0GiEuR2V0TmV4dFF1ZXJ5UmVzdWx0QnVm",
            "ZmVyUmVzcG9uc2USLwoIRW5kUXVlcnkSEC5FbmRRdWVyeVJlcXVlc3QaES5F",
            "bmRRdWVyeVJlc3BvbnNlEncKIEdldFNoYXJkVGFnaWRzQnlUYWduYW1lQW5k",
            "U291cmNlEiguR2V0U2hhcmRUYWdpZHNCeVRhZ25hbWVBbmRTb3VyY2VSZXF1",
            "ZXN0GikuR2V0U2hhcmRUYWdpZHNCeVRhZ25hbWVBbmRTb3VyY2VSZXNwb25z",
            "ZRJQChNHZXRUYWdJbmZvc0Zyb21OYW1lEhsuR2V0VGFnSW5mb3NGcm9tTmFt",
            "ZVJlcXVlc3QaHC5HZXRUYWdJbmZvc0Zyb21OYW1lUmVzcG9uc2USdwogR2V0",
            "VGFnRXh0ZW5kZWRQcm9wZXJ0aWVzRnJvbU5hbWUSKC5HZXRUYWdFeHRlbmRl",
            "ZFByb3BlcnRpZXNGcm9tTmFtZVJlcXVlc3QaKS5HZXRUYWdFeHRlbmRlZFBy",
            "b3BlcnRpZXNGcm9tTmFtZVJlc3BvbnNlEkoKEUV4ZWN1dGVTcWxDb21tYW5k",
            "EhkuRXhlY3V0ZVNxbENvbW1hbmRSZXF1ZXN0GhouRXhlY3V0ZVNxbENvbW1h",
            "bmRSZXNwb25zZRJECg9TdGFydEV2ZW50UXVlcnkSFy5TdGFydEV2ZW50UXVl",
            "cnlSZXF1ZXN0GhguU3RhcnRFdmVudFF1ZXJ5UmVzcG9uc2USbgodR2V0TmV4",
            "dEV2ZW50UXVlcnlSZXN1bHRCdWZmZXISJS5HZXROZXh0RXZlbnRRdWVyeVJl",
            "c3VsdEJ1ZmZlclJlcXVlc3QaJi5HZXROZXh0RXZlbnRRdWVyeVJlc3VsdEJ1",
            "ZmZlclJlc3BvbnNlEj4KDUVuZEV2ZW50UXVlcnkSFS5FbmRFdmVudFF1ZXJ5",
            "UmVxdWVzdBoWLkVuZEV2ZW50UXVlcnlSZXNwb25zZRI+Cg1TdGFydFRhZ1F1",
            "ZXJ5EhUuU3RhcnRUYWdRdWVyeVJlcXVlc3QaFi5TdGFydFRhZ1F1ZXJ5UmVz",
            "cG9uc2USLwoIUXVlcnlUYWcSEC5RdWVyeVRhZ1JlcXVlc3QaES5RdWVyeVRh",
            "Z1Jlc3BvbnNlEjgKC0VuZFRhZ1F1ZXJ5EhMuRW5kVGFnUXVlcnlSZXF1ZXN0",
            "GhQuRW5kVGFnUXVlcnlSZXNwb25zZRJ6CiFHZXRUYWdMb2NhbGl6ZWRQcm9w",
            "ZXJ0aWVzRnJvbU5hbWUSKS5HZXRUYWdMb2NhbGl6ZWRQcm9wZXJ0aWVzRnJv",
            "bU5hbWVSZXF1ZXN0GiouR2V0VGFnTG9jYWxpemVkUHJvcGVydGllc0Zyb21O",
            "YW1lUmVzcG9uc2VCJKoCIUFyY2hlc3RyQS5HcnBjLkNvbnRyYWN0LlJldHJp",
            "ZXZhbGIGcHJvdG8z"));
      // This call parses the bytes, resolves type references against the single dependency, and
      // pairs each GeneratedClrTypeInfo with a message type by position. The list must therefore
      // follow the descriptor's message order, and each property-name array must follow that
      // message's field order. The outer nulls mean no top-level enums or extensions. In each
      // entry, the trailing nulls mean no oneofs, nested enums, extensions or nested messages. The
      // first entry's null property list means that request has no fields. All responses except
      // GetRetrievalInterfaceVersionResponse begin with Status.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { global::ElleLix.Grpc.Contract.RequestStatus.StatusReflection.Descriptor, },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
              new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetRetrievalInterfaceVersionRequest), global::ElleLix.Grpc.Contract.Retrieval.GetRetrievalInterfaceVersionRequest.Parser, null, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetRetrievalInterfaceVersionResponse), global::ElleLix.Grpc.Contract.Retrieval.GetRetrievalInterfaceVersionResponse.Parser, new[]{ "UiError", "UiVersion" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.StartQueryRequest), global::ElleLix.Grpc.Contract.Retrieval.StartQueryRequest.Parser, new[]{ "UiHandle", "UiQueryRequestType", "BtRequestBuffer" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.StartQueryResponse), global::ElleLix.Grpc.Contract.Retrieval.StartQueryResponse.Parser, new[]{ "Status", "UiQueryHandle", "BtResponseBuffer" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetNextQueryResultBufferRequest), global::ElleLix.Grpc.Contract.Retrieval.GetNextQueryResultBufferRequest.Parser, new[]{ "UiHandle", "UiQueryHandle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetNextQueryResultBufferResponse), global::ElleLix.Grpc.Contract.Retrieval.GetNextQueryResultBufferResponse.Parser, new[]{ "Status", "BtQueryResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.EndQueryRequest), global::ElleLix.Grpc.Contract.Retrieval.EndQueryRequest.Parser, new[]{ "UiHandle", "UiQueryHandle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.EndQueryResponse), global::ElleLix.Grpc.Contract.Retrieval.EndQueryResponse.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetShardTagidsByTagnameAndSourceRequest), global::ElleLix.Grpc.Contract.Retrieval.GetShardTagidsByTagnameAndSourceRequest.Parser, new[]{ "StrHandle", "BtTagnameAndSource" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetShardTagidsByTagnameAndSourceResponse), global::ElleLix.Grpc.Contract.Retrieval.GetShardTagidsByTagnameAndSourceResponse.Parser, new[]{ "Status", "BtShardTagids" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetTagInfosFromNameRequest), global::ElleLix.Grpc.Contract.Retrieval.GetTagInfosFromNameRequest.Parser, new[]{ "StrHandle", "BtTagNames", "UiSequence" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetTagInfosFromNameResponse), global::ElleLix.Grpc.Contract.Retrieval.GetTagInfosFromNameResponse.Parser, new[]{ "Status", "BtTagInfos", "UiSequence" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetTagExtendedPropertiesFromNameRequest), global::ElleLix.Grpc.Contract.Retrieval.GetTagExtendedPropertiesFromNameRequest.Parser, new[]{ "StrHandle", "BtTagNames", "UiSequence" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetTagExtendedPropertiesFromNameResponse), global::ElleLix.Grpc.Contract.Retrieval.GetTagExtendedPropertiesFromNameResponse.Parser, new[]{ "Status", "BtTeps", "UiSequence" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.ExecuteSqlCommandRequest), global::ElleLix.Grpc.Contract.Retrieval.ExecuteSqlCommandRequest.Parser, new[]{ "StrHandle", "StrCommand", "UiOption", "UiQueryHandle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.ExecuteSqlCommandResponse), global::ElleLix.Grpc.Contract.Retrieval.ExecuteSqlCommandResponse.Parser, new[]{ "Status", "IRetValue", "UiQueryHandle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.StartEventQueryRequest), global::ElleLix.Grpc.Contract.Retrieval.StartEventQueryRequest.Parser, new[]{ "UiHandle", "UiQueryRequestType", "BtRequest", "UiQueryHandle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.StartEventQueryResponse), global::ElleLix.Grpc.Contract.Retrieval.StartEventQueryResponse.Parser, new[]{ "Status", "UiQueryHandle", "BtResonse" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetNextEventQueryResultBufferRequest), global::ElleLix.Grpc.Contract.Retrieval.GetNextEventQueryResultBufferRequest.Parser, new[]{ "UiHandle", "UiQueryHandle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetNextEventQueryResultBufferResponse), global::ElleLix.Grpc.Contract.Retrieval.GetNextEventQueryResultBufferResponse.Parser, new[]{ "Status", "BtResult" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.EndEventQueryRequest), global::ElleLix.Grpc.Contract.Retrieval.EndEventQueryRequest.Parser, new[]{ "UiHandle", "UiQueryHandle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.EndEventQueryResponse), global::ElleLix.Grpc.Contract.Retrieval.EndEventQueryResponse.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.StartTagQueryRequest), global::ElleLix.Grpc.Contract.Retrieval.StartTagQueryRequest.Parser, new[]{ "StrHandle", "BtRequest" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.StartTagQueryResponse), global::ElleLix.Grpc.Contract.Retrieval.StartTagQueryResponse.Parser, new[]{ "Status", "BtResponse" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.QueryTagRequest), global::ElleLix.Grpc.Contract.Retrieval.QueryTagRequest.Parser, new[]{ "StrHandle", "UiQueryHandle", "BtRequest" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.QueryTagResponse), global::ElleLix.Grpc.Contract.Retrieval.QueryTagResponse.Parser, new[]{ "Status", "BtResonse" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.EndTagQueryRequest), global::ElleLix.Grpc.Contract.Retrieval.EndTagQueryRequest.Parser, new[]{ "StrHandle", "UiQueryHandle" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.EndTagQueryResponse), global::ElleLix.Grpc.Contract.Retrieval.EndTagQueryResponse.Parser, new[]{ "Status" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetTagLocalizedPropertiesFromNameRequest), global::ElleLix.Grpc.Contract.Retrieval.GetTagLocalizedPropertiesFromNameRequest.Parser, new[]{ "StrHandle", "BtTagNames", "UiSequence" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::ElleLix.Grpc.Contract.Retrieval.GetTagLocalizedPropertiesFromNameResponse), global::ElleLix.Grpc.Contract.Retrieval.GetTagLocalizedPropertiesFromNameResponse.Parser, new[]{ "Status", "UiSequence", "BtOutBuffer" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
