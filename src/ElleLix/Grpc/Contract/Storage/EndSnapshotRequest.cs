/*
 * Defines a protobuf message with six fields: two 32-bit unsigned ids, a 64-bit unsigned value, a
 * 32-bit size, a byte payload and a flag. The message can be copied, compared, hashed and
 * serialized to and from the protobuf wire format. Parsing starts from a fresh instance made by
 * the static parser, and InternalMergeFrom fills it tag by tag. InternalWriteTo and CalculateSize
 * walk the same fields in the same order, skipping any field at its default value. Fields this
 * code does not recognize are kept in a shared unknown-field set, so they survive a parse and
 * rewrite round trip.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace ElleLix.Grpc.Contract.Storage {

  #region Messages
    public sealed class EndSnapshotRequest : pb::IMessage<EndSnapshotRequest>
        , pb::IBufferMessage
    {
        /// <summary>
        /// The factory lambda gives each parse its own empty instance, so parsed messages never
        /// share state.
        /// </summary>
        private static readonly pb::MessageParser<EndSnapshotRequest> _parser = new pb::MessageParser<EndSnapshotRequest>(() => new EndSnapshotRequest());
        /// <summary>
        /// Stays null until an unrecognized tag is read or merged in; every member that touches it
        /// checks for null or uses the null-tolerant UnknownFieldSet helpers.
        /// </summary>
        private pb::UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pb::MessageParser<EndSnapshotRequest> Parser { get { return _parser; } }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public static pbr::MessageDescriptor Descriptor {
          // Picks the message at index 30 in the generated file descriptor's list of message
          // types; this index has to match the message's position in the schema the reflection
          // class was built from.
          get { return global::ElleLix.Grpc.Contract.Storage.StorageServiceReflection.Descriptor.MessageTypes[30]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        pbr::MessageDescriptor pb::IMessage.Descriptor {
          get { return Descriptor; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EndSnapshotRequest() {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EndSnapshotRequest(EndSnapshotRequest other) : this() {
          handle_ = other.handle_;
          snapshotQueryId_ = other.snapshotQueryId_;
          blockStartTime_ = other.blockStartTime_;
          snapshotInfoSize_ = other.snapshotInfoSize_;
          snapshotInfo_ = other.snapshotInfo_;
          isDeleteSnapshot_ = other.isDeleteSnapshot_;
          _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public EndSnapshotRequest Clone() {
          return new EndSnapshotRequest(this);
        }

        /// <summary>Field number for the "handle" field.</summary>
        public const int HandleFieldNumber = 1;
        private uint handle_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint Handle {
          get { return handle_; }
          set {
            handle_ = value;
          }
        }

        /// <summary>Field number for the "snapshotQueryId" field.</summary>
        public const int SnapshotQueryIdFieldNumber = 2;
        private uint snapshotQueryId_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint SnapshotQueryId {
          get { return snapshotQueryId_; }
          set {
            snapshotQueryId_ = value;
          }
        }

        /// <summary>Field number for the "blockStartTime" field.</summary>
        public const int BlockStartTimeFieldNumber = 3;
        private ulong blockStartTime_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public ulong BlockStartTime {
          get { return blockStartTime_; }
          set {
            blockStartTime_ = value;
          }
        }

        /// <summary>Field number for the "snapshotInfoSize" field.</summary>
        public const int SnapshotInfoSizeFieldNumber = 4;
        private uint snapshotInfoSize_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public uint SnapshotInfoSize {
          get { return snapshotInfoSize_; }
          set {
            snapshotInfoSize_ = value;
          }
        }

        /// <summary>Field number for the "snapshotInfo" field.</summary>
        public const int SnapshotInfoFieldNumber = 5;
        /// <summary>
        /// Starts as Empty rather than null, so the Length checks in hashing, writing, sizing and
        /// merging never see a null.
        /// </summary>
        private pb::ByteString snapshotInfo_ = pb::ByteString.Empty;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public pb::ByteString SnapshotInfo {
          get { return snapshotInfo_; }
          set {
            // A null value throws ArgumentNullException, which keeps the never-null rule the other
            // members depend on.
            snapshotInfo_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
          }
        }

        /// <summary>Field number for the "is_delete_snapshot" field.</summary>
        public const int IsDeleteSnapshotFieldNumber = 6;
        private bool isDeleteSnapshot_;
        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool IsDeleteSnapshot {
          get { return isDeleteSnapshot_; }
          set {
            isDeleteSnapshot_ = value;
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override bool Equals(object other) {
          return Equals(other as EndSnapshotRequest);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public bool Equals(EndSnapshotRequest other) {
          if (ReferenceEquals(other, null)) {
            return false;
          }
          if (ReferenceEquals(other, this)) {
            return true;
          }
          if (Handle != other.Handle) return false;
          if (SnapshotQueryId != other.SnapshotQueryId) return false;
          if (BlockStartTime != other.BlockStartTime) return false;
          if (SnapshotInfoSize != other.SnapshotInfoSize) return false;
          if (SnapshotInfo != other.SnapshotInfo) return false;
          if (IsDeleteSnapshot != other.IsDeleteSnapshot) return false;
          return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override int GetHashCode() {
          // Starts from 1 and XORs in only the fields that differ from their default, so a default
          // message hashes to 1. For example, Handle = 5 with every other field at its default
          // gives 1 ^ 5 = 4.
          int hash = 1;
          if (Handle != 0) hash ^= Handle.GetHashCode();
          if (SnapshotQueryId != 0) hash ^= SnapshotQueryId.GetHashCode();
          if (BlockStartTime != 0UL) hash ^= BlockStartTime.GetHashCode();
          if (SnapshotInfoSize != 0) hash ^= SnapshotInfoSize.GetHashCode();
          if (SnapshotInfo.Length != 0) hash ^= SnapshotInfo.GetHashCode();
          if (IsDeleteSnapshot != false) hash ^= IsDeleteSnapshot.GetHashCode();
          if (_unknownFields != null) {
            hash ^= _unknownFields.GetHashCode();
          }
          return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public override string ToString() {
          // Renders the message as JSON text for logs and debugging.
          return pb::JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void WriteTo(pb::CodedOutputStream output) {
          // WriteRawMessage hands the work to InternalWriteTo below through the buffer-based
          // writer.
          output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
          // Follows proto3 rules: zero, false and empty fields are not written. Each tag is the
          // field number shifted left by three, combined with the wire type, so Handle (field 1,
          // varint) gives 8 and SnapshotInfo (field 5, length-delimited) gives 5 << 3 | 2 = 42.
          // Fields are written in ascending field-number order.
          if (Handle != 0) {
            output.WriteRawTag(8);
            output.WriteUInt32(Handle);
          }
          if (SnapshotQueryId != 0) {
            output.WriteRawTag(16);
            output.WriteUInt32(SnapshotQueryId);
          }
          if (BlockStartTime != 0UL) {
            output.WriteRawTag(24);
            output.WriteUInt64(BlockStartTime);
          }
          if (SnapshotInfoSize != 0) {
            output.WriteRawTag(32);
            output.WriteUInt32(SnapshotInfoSize);
          }
          if (SnapshotInfo.Length != 0) {
            output.WriteRawTag(42);
            output.WriteBytes(SnapshotInfo);
          }
          if (IsDeleteSnapshot != false) {
            output.WriteRawTag(48);
            output.WriteBool(IsDeleteSnapshot);
          }
          // Unrecognized fields captured during parsing are written after the known ones, so they
          // are passed on unchanged.
          if (_unknownFields != null) {
            _unknownFields.WriteTo(ref output);
          }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public int CalculateSize() {
          // Has to give exactly the byte count InternalWriteTo produces, field for field. Each tag
          // adds 1 because every field number is below 16, so each tag fits in one varint byte.
          // For example, Handle = 300 takes a two-byte varint, which adds 3.
          int size = 0;
          if (Handle != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Handle);
          }
          if (SnapshotQueryId != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SnapshotQueryId);
          }
          if (BlockStartTime != 0UL) {
            size += 1 + pb::CodedOutputStream.ComputeUInt64Size(BlockStartTime);
          }
          if (SnapshotInfoSize != 0) {
            size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SnapshotInfoSize);
          }
          if (SnapshotInfo.Length != 0) {
            // ComputeBytesSize counts the length prefix as well as the payload bytes.
            size += 1 + pb::CodedOutputStream.ComputeBytesSize(SnapshotInfo);
          }
          if (IsDeleteSnapshot != false) {
            // A true bool is encoded as a single varint byte, so its size is fixed at tag plus
            // one.
            size += 1 + 1;
          }
          if (_unknownFields != null) {
            size += _unknownFields.CalculateSize();
          }
          return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(EndSnapshotRequest other) {
          // A null source is ignored. Only non-default values overwrite this message, so a merge
          // can never reset a field back to zero, false or empty. Unknown fields from both
          // messages are combined.
          if (other == null) {
            return;
          }
          if (other.Handle != 0) {
            Handle = other.Handle;
          }
          if (other.SnapshotQueryId != 0) {
            SnapshotQueryId = other.SnapshotQueryId;
          }
          if (other.BlockStartTime != 0UL) {
            BlockStartTime = other.BlockStartTime;
          }
          if (other.SnapshotInfoSize != 0) {
            SnapshotInfoSize = other.SnapshotInfoSize;
          }
          if (other.SnapshotInfo.Length != 0) {
            SnapshotInfo = other.SnapshotInfo;
          }
          if (other.IsDeleteSnapshot != false) {
            IsDeleteSnapshot = other.IsDeleteSnapshot;
          }
          _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        public void MergeFrom(pb::CodedInputStream input) {
          // Values read from the stream are merged onto the existing fields rather than replacing
          // the whole message, through InternalMergeFrom below.
          input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        [global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
        void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
          uint tag;
          // ReadTag returns 0 at the end of the input, which ends the loop.
          while ((tag = input.ReadTag()) != 0) {
            switch(tag) {
              default:
                // Any tag not matched below is kept in the unknown-field set rather than dropped.
                // This includes a known field number that arrives with an unexpected wire type.
                _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                break;
              case 8: {
                // If a field appears more than once in the input, the last value read wins,
                // because each case simply assigns to the property.
                Handle = input.ReadUInt32();
                break;
              }
              case 16: {
                SnapshotQueryId = input.ReadUInt32();
                break;
              }
              case 24: {
                BlockStartTime = input.ReadUInt64();
                break;
              }
              case 32: {
                SnapshotInfoSize = input.ReadUInt32();
                break;
              }
              case 42: {
                // Assigning through the property means the value goes through the setter's null
                // check.
                SnapshotInfo = input.ReadBytes();
                break;
              }
              case 48: {
                IsDeleteSnapshot = input.ReadBool();
                break;
              }
            }
          }
        }

      }
  #endregion

}

#endregion
