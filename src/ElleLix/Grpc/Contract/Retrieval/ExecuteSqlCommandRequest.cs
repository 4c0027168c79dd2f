/*
 * A protobuf message for the retrieval service contract, carrying two strings and two unsigned
 * integers plus any unrecognised fields read from the wire. Writing goes through WriteTo into
 * InternalWriteTo, and CalculateSize gives the matching byte count. Parsing goes through Parser or
 * MergeFrom(CodedInputStream) into InternalMergeFrom. Fields holding their default (empty string
 * or zero) are skipped when writing, hashing and merging from another message, so on the wire they
 * look the same as fields that were never set.
 */
using System;
using System.Diagnostics;
using Google.Protobuf;
using Google.Protobuf.Reflection;

namespace ElleLix.Grpc.Contract.Retrieval
{
	public sealed class ExecuteSqlCommandRequest : IMessage<ExecuteSqlCommandRequest>, IMessage, IEquatable<ExecuteSqlCommandRequest>, IDeepCloneable<ExecuteSqlCommandRequest>, IBufferMessage
	{
		/// <summary>
		/// Collects fields whose tags InternalMergeFrom does not match, so they are written back
		/// out unchanged; stays null until such a field is read.
		/// </summary>
		private UnknownFieldSet _unknownFields;

		/// <summary>
		/// A wire tag is (field number &lt;&lt; 3) | wire type, so field 1 as length-delimited
		/// (type 2) gives 10, the literal used in InternalWriteTo and InternalMergeFrom; changing a
		/// number here also means changing those literals.
		/// </summary>
		public const int StrHandleFieldNumber = 1;

		public const int StrCommandFieldNumber = 2;

		/// <summary>
		/// Field 3 as a varint (type 0) gives tag 3 &lt;&lt; 3 = 24.
		/// </summary>
		public const int UiOptionFieldNumber = 3;

		private uint uiOption_;

		public const int UiQueryHandleFieldNumber = 4;

		private uint uiQueryHandle_;

		/// <summary>
		/// The factory makes an empty instance, which the parser then fills through MergeFrom.
		/// </summary>
		private static readonly MessageParser<ExecuteSqlCommandRequest> _parser = new MessageParser<ExecuteSqlCommandRequest>(() => new ExecuteSqlCommandRequest());

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static MessageParser<ExecuteSqlCommandRequest> Parser => _parser;

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public static MessageDescriptor Descriptor => RetrievalServiceReflection.Descriptor.MessageTypes[14];

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		MessageDescriptor IMessage.Descriptor => Descriptor;

		/// <summary>
		/// Both strings start empty, and the setters reject null, so the Length checks elsewhere
		/// never meet a null.
		/// </summary>
		private string strHandle_ = "";

		private string strCommand_ = "";

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public ExecuteSqlCommandRequest()
		{
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public ExecuteSqlCommandRequest(ExecuteSqlCommandRequest other)
			: this()
		{
			strHandle_ = other.strHandle_;
			strCommand_ = other.strCommand_;
			uiOption_ = other.uiOption_;
			uiQueryHandle_ = other.uiQueryHandle_;
			// Strings are immutable and the integers are values, so plain assignment is enough;
			// only the unknown-field set is cloned, so the copy does not share it.
			_unknownFields = UnknownFieldSet.Clone(other._unknownFields);
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public ExecuteSqlCommandRequest Clone()
		{
			return new ExecuteSqlCommandRequest(this);
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public string StrHandle
		{
			get
			{
				return strHandle_;
			}
			set
			{
				// A null value throws ArgumentNullException; assign an empty string to clear the
				// field.
				strHandle_ = ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public string StrCommand
		{
			get
			{
				return strCommand_;
			}
			set
			{
				strCommand_ = ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public uint UiOption
		{
			get
			{
				return uiOption_;
			}
			set
			{
				uiOption_ = value;
			}
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public uint UiQueryHandle
		{
			get
			{
				return uiQueryHandle_;
			}
			set
			{
				uiQueryHandle_ = value;
			}
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override bool Equals(object other)
		{
			return Equals(other as ExecuteSqlCommandRequest);
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public bool Equals(ExecuteSqlCommandRequest other)
		{
			if (other == null)
			{
				return false;
			}
			if (other == this)
			{
				return true;
			}
			if (StrHandle != other.StrHandle)
			{
				return false;
			}
			if (StrCommand != other.StrCommand)
			{
				return false;
			}
			if (UiOption != other.UiOption)
			{
				return false;
			}
			if (UiQueryHandle != other.UiQueryHandle)
			{
				return false;
			}
			// object.Equals treats two null sets as equal, so messages without unknown fields
			// compare equal here.
			return object.Equals(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override int GetHashCode()
		{
			// XOR of the hashes of non-default fields only; a field at its default adds nothing,
			// which keeps the hash consistent with Equals.
			int num = 1;
			if (StrHandle.Length != 0)
			{
				num ^= StrHandle.GetHashCode();
			}
			if (StrCommand.Length != 0)
			{
				num ^= StrCommand.GetHashCode();
			}
			if (UiOption != 0)
			{
				num ^= UiOption.GetHashCode();
			}
			if (UiQueryHandle != 0)
			{
				num ^= UiQueryHandle.GetHashCode();
			}
			if (_unknownFields != null)
			{
				num ^= _unknownFields.GetHashCode();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public override string ToString()
		{
			return JsonFormatter.ToDiagnosticString(this);
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void WriteTo(CodedOutputStream output)
		{
			// WriteRawMessage calls back into InternalWriteTo through IBufferMessage.
			output.WriteRawMessage(this);
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void IBufferMessage.InternalWriteTo(ref WriteContext output)
		{
			if (StrHandle.Length != 0)
			{
				output.WriteRawTag(10);
				output.WriteString(StrHandle);
			}
			if (StrCommand.Length != 0)
			{
				output.WriteRawTag(18);
				output.WriteString(StrCommand);
			}
			// A zero is not written at all; a reader leaves the field at its default 0, which
			// gives the same value.
			if (UiOption != 0)
			{
				output.WriteRawTag(24);
				output.WriteUInt32(UiOption);
			}
			if (UiQueryHandle != 0)
			{
				output.WriteRawTag(32);
				output.WriteUInt32(UiQueryHandle);
			}
			if (_unknownFields != null)
			{
				_unknownFields.WriteTo(ref output);
			}
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public int CalculateSize()
		{
			int num = 0;
			if (StrHandle.Length != 0)
			{
				// The 1 is the single tag byte, since field numbers below 16 fit in one byte;
				// ComputeStringSize adds the length prefix and the UTF-8 bytes, so "abc" costs 1 +
				// 1 + 3 = 5.
				num += 1 + CodedOutputStream.ComputeStringSize(StrHandle);
			}
			if (StrCommand.Length != 0)
			{
				num += 1 + CodedOutputStream.ComputeStringSize(StrCommand);
			}
			if (UiOption != 0)
			{
				num += 1 + CodedOutputStream.ComputeUInt32Size(UiOption);
			}
			if (UiQueryHandle != 0)
			{
				num += 1 + CodedOutputStream.ComputeUInt32Size(UiQueryHandle);
			}
			if (_unknownFields != null)
			{
				num += _unknownFields.CalculateSize();
			}
			return num;
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(ExecuteSqlCommandRequest other)
		{
			if (other == null)
			{
				return;
			}
			// Only non-default values overwrite, so merging can never reset a field here to empty
			// or zero.
			if (other.StrHandle.Length != 0)
			{
				StrHandle = other.StrHandle;
			}
			if (other.StrCommand.Length != 0)
			{
				StrCommand = other.StrCommand;
			}
			if (other.UiOption != 0)
			{
				UiOption = other.UiOption;
			}
			if (other.UiQueryHandle != 0)
			{
				UiQueryHandle = other.UiQueryHandle;
			}
			_unknownFields = UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		public void MergeFrom(CodedInputStream input)
		{
			input.ReadRawMessage(this);
		}

		[DebuggerNonUserCode]
		[global::System.CodeDom.Compiler.GeneratedCode("protoc", null)]
		void IBufferMessage.InternalMergeFrom(ref ParseContext input)
		{
			uint num;
			// ReadTag returns 0 at the end of the input, which ends the loop.
			while ((num = input.ReadTag()) != 0)
			{
				switch (num)
				{
				default:
					// Any other tag is kept, including a known field number sent with another wire
					// type.
					_unknownFields = UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
					break;
				case 10u:
					// If a field appears more than once, each read overwrites the last, so the
					// final value wins.
					StrHandle = input.ReadString();
					break;
				case 18u:
					StrCommand = input.ReadString();
					break;
				case 24u:
					UiOption = input.ReadUInt32();
					break;
				case 32u:
					UiQueryHandle = input.ReadUInt32();
					break;
				}
			}
		}
	}
}
