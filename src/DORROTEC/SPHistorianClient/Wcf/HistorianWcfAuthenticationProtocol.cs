/*
 * Frames and unframes tokens for the ValidateClientCredential exchange and can adjust an NTLM
 * negotiate token before it is sent. A wrapped token is one first-round flag byte, then a
 * little-endian uint32 length, then the token bytes. A response is a continue flag byte followed
 * by the server token. The readers return null instead of throwing on malformed buffers.
 */
using System.Buffers.Binary;

namespace DORROTEC.SPHistorianClient.Wcf;

internal sealed record ValidateClientCredentialToken(bool IsFirstRound, byte[] Token);

internal sealed record ValidateClientCredentialResponse(bool Continue, byte[] Token);

internal static class HistorianWcfAuthenticationProtocol
{
    private const uint NativeNtlmNegotiateVersionFlag = 0x02000000;

    public static byte[] WrapValidateClientCredentialToken(bool isFirstRound, ReadOnlySpan<byte> token)
    {
        // For example, a 3-byte first-round token gives 01 03 00 00 00 followed by the 3 bytes, 8
        // bytes in all.
        var buffer = new byte[checked(5 + token.Length)];
        buffer[0] = isFirstRound ? (byte)1 : (byte)0;
        BinaryPrimitives.WriteUInt32LittleEndian(buffer.AsSpan(1, 4), checked((uint)token.Length));
        token.CopyTo(buffer.AsSpan(5));
        return buffer;
    }

    //
    // Sets the NTLMSSP negotiate-version flag 0x02000000 on a Type 1 (negotiate)
    // message; the rest of the token is left untouched.
    //
    public static bool TryApplyNativeNtlmNegotiateVersionFlag(Span<byte> token)
    {
        var signature = "NTLMSSP\0"u8;
        // The token must have the 8-byte signature, a message type of 1 at offset 8 and room for
        // the flags at offset 12. Any other token returns false and is left unchanged.
        if (token.Length < 16 ||
            !token[..signature.Length].SequenceEqual(signature) ||
            BinaryPrimitives.ReadUInt32LittleEndian(token.Slice(8, 4)) != 1)
        {
            return false;
        }

        var negotiateFlags = BinaryPrimitives.ReadUInt32LittleEndian(token.Slice(12, 4));
        BinaryPrimitives.WriteUInt32LittleEndian(
            token.Slice(12, 4),
            negotiateFlags | NativeNtlmNegotiateVersionFlag);
        return true;
    }

    public static ValidateClientCredentialToken? TryReadWrappedValidateClientCredentialToken(ReadOnlySpan<byte> buffer)
    {
        if (buffer.Length < 5)
        {
            return null;
        }

        var length = BinaryPrimitives.ReadUInt32LittleEndian(buffer.Slice(1, 4));
        // The declared length must exactly match the bytes after the 5-byte header, so extra or
        // missing bytes yield null.
        if (length > int.MaxValue || buffer.Length != 5 + length)
        {
            return null;
        }

        return new ValidateClientCredentialToken(
            buffer[0] != 0,
            buffer[5..].ToArray());
    }

    public static ValidateClientCredentialResponse? TryReadValidateClientCredentialResponse(ReadOnlySpan<byte> buffer)
    {
        if (buffer.Length == 0)
        {
            return null;
        }

        // A one-byte response yields an empty token.
        return new ValidateClientCredentialResponse(buffer[0] != 0, buffer[1..].ToArray());
    }
}
