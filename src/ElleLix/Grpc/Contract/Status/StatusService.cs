#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ElleLix.Grpc.Contract.Status {

  #region Messages
  /// <summary>
  /// Message whose five fields are numbered 1 to 5. Field numbers up to 15 fit in a single tag
  /// byte, which is why every size term below adds exactly 1 for the tag.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class SendInfoRequest : pb::IMessage<SendInfoRequest>
      , pb::IBufferMessage
      , pb::IDeepCloneable<SendInfoRequest>
      , global::System.IEquatable<SendInfoRequest>
  {
    /// <summary>
    /// One shared parser per type, holding a factory that creates a fresh empty message for each
    /// parse.
    /// </summary>
    private static readonly pb::MessageParser<SendInfoRequest> _parser = new pb::MessageParser<SendInfoRequest>(() => new SendInfoRequest());
    /// <summary>
    /// Holds fields whose tags this type does not recognise. They are written back on
    /// serialization, so a round trip keeps data added by a newer schema. It stays null until such
    /// a field is read or merged.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SendInfoRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Looks up the descriptor by position in the file's message list. This index must match the
      // order in which the schema declares this message, or reflection and JSON formatting will
      // describe the wrong type.
      get { return global::ElleLix.Grpc.Contract.Status.StatusServiceReflection.Descriptor.MessageTypes[4]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SendInfoRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SendInfoRequest(SendInfoRequest other) : this() {
      // Strings and ByteString are immutable, so sharing the references still gives an independent
      // copy. Only the unknown-field set needs an explicit clone.
      strHandle_ = other.strHandle_;
      strPipeName_ = other.strPipeName_;
      uiOption_ = other.uiOption_;
      btReqBuff_ = other.btReqBuff_;
      strInfoID_ = other.strInfoID_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SendInfoRequest Clone() {
      return new SendInfoRequest(this);
    }

    /// <summary>Field number for the "strHandle" field.</summary>
    public const int StrHandleFieldNumber = 1;
    /// <summary>
    /// Starts at the proto3 default "" rather than null, so Length checks elsewhere never need a
    /// null guard.
    /// </summary>
    private string strHandle_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string StrHandle {
      get { return strHandle_; }
      set {
        // Null is rejected with an exception here, which keeps the non-null invariant that Equals,
        // GetHashCode and the size and write logic rely on.
        strHandle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "strPipeName" field.</summary>
    public const int StrPipeNameFieldNumber = 2;
    private string strPipeName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string StrPipeName {
      get { return strPipeName_; }
      set {
        strPipeName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "uiOption" field.</summary>
    public const int UiOptionFieldNumber = 3;
    /// <summary>
    /// Zero is both the default and the "absent" value, so an explicit 0 is never sent on the wire.
    /// </summary>
    private uint uiOption_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint UiOption {
      get { return uiOption_; }
      set {
        uiOption_ = value;
      }
    }

    /// <summary>Field number for the "btReqBuff" field.</summary>
    public const int BtReqBuffFieldNumber = 4;
    /// <summary>
    /// An empty ByteString counts as absent: it is not written and it is skipped by MergeFrom.
    /// </summary>
    private pb::ByteString btReqBuff_ = pb::ByteString.Empty;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString BtReqBuff {
      get { return btReqBuff_; }
      set {
        btReqBuff_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "strInfoID" field.</summary>
    public const int StrInfoIDFieldNumber = 5;
    private string strInfoID_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string StrInfoID {
      get { return strInfoID_; }
      set {
        strInfoID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      // Anything that is not a SendInfoRequest becomes null through the cast and so compares
      // unequal.
      return Equals(other as SendInfoRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SendInfoRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Strings are compared by value, ordinally. The ByteString comparison below compares
      // contents, not references.
      if (StrHandle != other.StrHandle) return false;
      if (StrPipeName != other.StrPipeName) return false;
      if (UiOption != other.UiOption) return false;
      if (BtReqBuff != other.BtReqBuff) return false;
      if (StrInfoID != other.StrInfoID) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      // XORs in only the fields that hold non-default values. A message with every field at its
      // default and no unknown fields therefore hashes to 1, which stays consistent with Equals.
      int hash = 1;
      if (StrHandle.Length != 0) hash ^= StrHandle.GetHashCode();
      if (StrPipeName.Length != 0) hash ^= StrPipeName.GetHashCode();
      if (UiOption != 0) hash ^= UiOption.GetHashCode();
      if (BtReqBuff.Length != 0) hash ^= BtReqBuff.GetHashCode();
      if (StrInfoID.Length != 0) hash ^= StrInfoID.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      // Produces diagnostic JSON. The DebuggerDisplay attribute on the class shows this same text
      // in the debugger.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands off to the buffer-based writer, which ends up in InternalWriteTo below.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (StrHandle.Length != 0) {
        // Tag 10 is (field 1 << 3) | wire type 2 (length-delimited), followed by the UTF-8 length
        // and bytes.
        output.WriteRawTag(10);
        output.WriteString(StrHandle);
      }
      if (StrPipeName.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(StrPipeName);
      }
      if (UiOption != 0) {
        // Tag 24 is (3 << 3) | wire type 0, a varint. For example, UiOption 300 is written as 24,
        // 0xAC, 0x02.
        output.WriteRawTag(24);
        output.WriteUInt32(UiOption);
      }
      if (BtReqBuff.Length != 0) {
        // Tag 34 is (4 << 3) | 2, followed by a length-prefixed byte block.
        output.WriteRawTag(34);
        output.WriteBytes(BtReqBuff);
      }
      if (StrInfoID.Length != 0) {
        // Tag 42 is (5 << 3) | 2. Fields are emitted in field-number order, and any unknown fields
        // follow them.
        output.WriteRawTag(42);
        output.WriteString(StrInfoID);
      }
      // Writes the preserved unknown fields back in their raw form.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (StrHandle.Length != 0) {
        // Each term counts the tag byte plus the length prefix and payload. For example, StrHandle
        // "abc" costs 1 + (1 + 3) = 5 bytes.
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StrHandle);
      }
      if (StrPipeName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StrPipeName);
      }
      if (UiOption != 0) {
        // A varint uses 1 byte per 7 bits, so UiOption 300 costs 1 + 2 = 3 bytes.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(UiOption);
      }
      if (BtReqBuff.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(BtReqBuff);
      }
      if (StrInfoID.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StrInfoID);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SendInfoRequest other) {
      // Merging a null source is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only non-default source values overwrite. So a merge can set a field but can never clear
      // it back to "" or 0.
      if (other.StrHandle.Length != 0) {
        StrHandle = other.StrHandle;
      }
      if (other.StrPipeName.Length != 0) {
        StrPipeName = other.StrPipeName;
      }
      if (other.UiOption != 0) {
        UiOption = other.UiOption;
      }
      if (other.BtReqBuff.Length != 0) {
        BtReqBuff = other.BtReqBuff;
      }
      if (other.StrInfoID.Length != 0) {
        StrInfoID = other.StrInfoID;
      }
      // Combines both unknown-field sets and may create the set here if this message had none.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Goes through ReadRawMessage, which calls InternalMergeFrom. Existing values are kept
      // unless the stream supplies them.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input, which ends the loop. If a scalar field repeats
      // in the stream, the last value read wins.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          // Unrecognised tags are stored in the unknown-field set instead of being dropped. This
          // includes a known field number arriving with an unexpected wire type, such as field 1
          // as a varint with tag 8.
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            StrHandle = input.ReadString();
            break;
          }
          case 18: {
            StrPipeName = input.ReadString();
            break;
          }
          case 24: {
            UiOption = input.ReadUInt32();
            break;
          }
          case 34: {
            BtReqBuff = input.ReadBytes();
            break;
          }
          case 42: {
            StrInfoID = input.ReadString();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Response message. Field 1 is a nested Status message, field 2 is the info ID string and field
  /// 3 is the response bytes.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class SendInfoResponse : pb::IMessage<SendInfoResponse>
      , pb::IBufferMessage
      , pb::IDeepCloneable<SendInfoResponse>
      , global::System.IEquatable<SendInfoResponse>
  {
    private static readonly pb::MessageParser<SendInfoResponse> _parser = new pb::MessageParser<SendInfoResponse>(() => new SendInfoResponse());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<SendInfoResponse> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor index 5 must match this message's position in the schema's declaration order.
      get { return global::ElleLix.Grpc.Contract.Status.StatusServiceReflection.Descriptor.MessageTypes[5]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SendInfoResponse() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SendInfoResponse(SendInfoResponse other) : this() {
      // The nested Status is deep-cloned, so changes to the copy's status do not affect the
      // original. A null status stays null.
      status_ = other.status_ != null ? other.status_.Clone() : null;
      strInfoID_ = other.strInfoID_;
      btRespBuff_ = other.btRespBuff_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public SendInfoResponse Clone() {
      return new SendInfoResponse(this);
    }

    /// <summary>Field number for the "status" field.</summary>
    public const int StatusFieldNumber = 1;
    /// <summary>
    /// Unlike the scalar fields, this message field has no default instance: null means absent, and
    /// the setter accepts null.
    /// </summary>
    private global::ElleLix.Grpc.Contract.RequestStatus.Status status_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public global::ElleLix.Grpc.Contract.RequestStatus.Status Status {
      get { return status_; }
      set {
        status_ = value;
      }
    }

    /// <summary>Field number for the "strInfoID" field.</summary>
    public const int StrInfoIDFieldNumber = 2;
    private string strInfoID_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string StrInfoID {
      get { return strInfoID_; }
      set {
        strInfoID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "btRespBuff" field.</summary>
    public const int BtRespBuffFieldNumber = 3;
    private pb::ByteString btRespBuff_ = pb::ByteString.Empty;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public pb::ByteString BtRespBuff {
      get { return btRespBuff_; }
      set {
        btRespBuff_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as SendInfoResponse);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(SendInfoResponse other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // object.Equals handles the case where one or both statuses are null before it compares
      // their contents.
      if (!object.Equals(Status, other.Status)) return false;
      if (StrInfoID != other.StrInfoID) return false;
      if (BtRespBuff != other.BtRespBuff) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      // An absent status adds nothing to the hash, which matches Equals treating two null statuses
      // as equal.
      if (status_ != null) hash ^= Status.GetHashCode();
      if (StrInfoID.Length != 0) hash ^= StrInfoID.GetHashCode();
      if (BtRespBuff.Length != 0) hash ^= BtRespBuff.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (status_ != null) {
        // Tag 10 is (1 << 3) | 2. The nested message is written with a length prefix taken from
        // its own CalculateSize.
        output.WriteRawTag(10);
        output.WriteMessage(Status);
      }
      if (StrInfoID.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(StrInfoID);
      }
      if (BtRespBuff.Length != 0) {
        // Tag 26 is (3 << 3) | 2, the length-delimited byte block for field 3.
        output.WriteRawTag(26);
        output.WriteBytes(BtRespBuff);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (status_ != null) {
        // ComputeMessageSize includes the length-prefix varint as well as the nested message's own
        // size.
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Status);
      }
      if (StrInfoID.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StrInfoID);
      }
      if (BtRespBuff.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeBytesSize(BtRespBuff);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(SendInfoResponse other) {
      if (other == null) {
        return;
      }
      // The nested status is merged field by field rather than replaced. An empty Status is
      // created first when this side has none, so the source's set values land on it.
      if (other.status_ != null) {
        if (status_ == null) {
          Status = new global::ElleLix.Grpc.Contract.RequestStatus.Status();
        }
        Status.MergeFrom(other.Status);
      }
      if (other.StrInfoID.Length != 0) {
        StrInfoID = other.StrInfoID;
      }
      if (other.BtRespBuff.Length != 0) {
        BtRespBuff = other.BtRespBuff;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            // When field 1 appears more than once, each occurrence is merged into the same Status
            // instance instead of replacing it.
            if (status_ == null) {
              Status = new global::ElleLix.Grpc.Contract.RequestStatus.Status();
            }
            input.ReadMessage(Status);
            break;
          }
          case 18: {
            StrInfoID = input.ReadString();
            break;
          }
          case 26: {
            BtRespBuff = input.ReadBytes();
            break;
          }
        }
      }
    }

  }

  /// <summary>
  /// Request message with a handle (field 1), an info ID (field 2) and an unsigned offset (field
  /// 3), laid out like the fields of SendInfoRequest.
  /// </summary>
  [global::System.Diagnostics.DebuggerDisplayAttribute("{ToString(),nq}")]
  public sealed class RequestInfoRequest : pb::IMessage<RequestInfoRequest>
      , pb::IBufferMessage
      , pb::IDeepCloneable<RequestInfoRequest>
      , global::System.IEquatable<RequestInfoRequest>
  {
    private static readonly pb::MessageParser<RequestInfoRequest> _parser = new pb::MessageParser<RequestInfoRequest>(() => new RequestInfoRequest());
    private pb::UnknownFieldSet _unknownFields;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pb::MessageParser<RequestInfoRequest> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Descriptor index 6 must match this message's position in the schema's declaration order.
      get { return global::ElleLix.Grpc.Contract.Status.StatusServiceReflection.Descriptor.MessageTypes[6]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RequestInfoRequest() {
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RequestInfoRequest(RequestInfoRequest other) : this() {
      strHandle_ = other.strHandle_;
      strInfoID_ = other.strInfoID_;
      // The offset is a value type and is copied directly. The strings are immutable and are
      // shared.
      uiOffset_ = other.uiOffset_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public RequestInfoRequest Clone() {
      return new RequestInfoRequest(this);
    }

    /// <summary>Field number for the "strHandle" field.</summary>
    public const int StrHandleFieldNumber = 1;
    private string strHandle_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string StrHandle {
      get { return strHandle_; }
      set {
        strHandle_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "strInfoID" field.</summary>
    public const int StrInfoIDFieldNumber = 2;
    private string strInfoID_ = "";
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public string StrInfoID {
      get { return strInfoID_; }
      set {
        strInfoID_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "uiOffset" field.</summary>
    public const int UiOffsetFieldNumber = 3;
    /// <summary>
    /// An offset of 0 is indistinguishable from an unset offset, both on the wire and in MergeFrom.
    /// </summary>
    private uint uiOffset_;
    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public uint UiOffset {
      get { return uiOffset_; }
      set {
        uiOffset_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override bool Equals(object other) {
      return Equals(other as RequestInfoRequest);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public bool Equals(RequestInfoRequest other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (StrHandle != other.StrHandle) return false;
      if (StrInfoID != other.StrInfoID) return false;
      // Compares the offsets numerically and then compares the preserved unknown fields, so two
      // messages that differ only in unknown data are unequal.
      if (UiOffset != other.UiOffset) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (StrHandle.Length != 0) hash ^= StrHandle.GetHashCode();
      if (StrInfoID.Length != 0) hash ^= StrInfoID.GetHashCode();
      // A zero offset adds nothing to the hash, in line with it being treated as absent.
      if (UiOffset != 0) hash ^= UiOffset.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (StrHandle.Length != 0) {
        output.WriteRawTag(10);
        output.WriteString(StrHandle);
      }
      if (StrInfoID.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(StrInfoID);
      }
      if (UiOffset != 0) {
        // Tag 24 is (3 << 3) | 0. An offset of 127 takes one varint byte and 128 takes two.
        output.WriteRawTag(24);
        output.WriteUInt32(UiOffset);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (StrHandle.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StrHandle);
      }
      if (StrInfoID.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(StrInfoID);
      }
      if (UiOffset != 0) {
        // For example, UiOffset 128 costs 1 tag byte + 2 varint bytes = 3.
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(UiOffset);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(RequestInfoRequest other) {
      if (other == null) {
        return;
      }
      if (other.StrHandle.Length != 0) {
        StrHandle = other.StrHandle;
      }
      if (other.StrInfoID.Length != 0) {
        StrInfoID = other.StrInfoID;
      }
      // A source offset of 0 never resets a non-zero offset already held here.
      if (other.UiOffset != 0) {
        UiOffset = other.UiOffset;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCode]
    [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // Reads tags until the end of the input. An unrecognised tag falls into the default branch
      // and is kept as an unknown field.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 10: {
            StrHandle = input.ReadString();
            break;
          }
          case 18: {
            StrInfoID = input.ReadString();
            break;
          }
          // Tag 24 is field 3 as a varint. The same field number sent as length-delimited (tag 26)
          // would go to the unknown fields instead.
          case 24: {
            UiOffset = input.ReadUInt32();
            break;
          }
        }
      }
    }

  }

  #endregion

}

#endregion Designer generated code
