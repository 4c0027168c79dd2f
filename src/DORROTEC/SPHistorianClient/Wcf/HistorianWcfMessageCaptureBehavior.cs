using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using System.Text.Json;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Diagnostic-only WCF endpoint behavior used for SDK wire parity probes.
/// It observes the exact bytes produced by the AVEVA SDK WCF client runtime and is inert unless
/// <see cref="CapturePathEnvVar"/> is set.
/// </summary>
internal sealed class HistorianWcfMessageCaptureBehavior : IEndpointBehavior
{
    /// <summary>Environment variable that enables JSONL SDK WCF message body capture.</summary>
    public const string CapturePathEnvVar = "AVEVA_HISTORIAN_SDK_WIRE_CAPTURE";

    /// <summary>Gets a value indicating whether SDK WCF message capture is enabled in this process.</summary>
    public static bool IsEnabled =>
        !string.IsNullOrWhiteSpace(Environment.GetEnvironmentVariable(CapturePathEnvVar));

    /// <inheritdoc />
    public void Validate(ServiceEndpoint endpoint)
    {
    }

    /// <inheritdoc />
    public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
    {
    }

    /// <inheritdoc />
    public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
    {
    }

    /// <inheritdoc />
    public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
    {
        // Each client runtime this behavior is applied to gets its own inspector, so every
        // outgoing request and incoming reply on the endpoint passes through capture.
        clientRuntime.ClientMessageInspectors.Add(new MessageCaptureInspector());
    }

    private sealed class MessageCaptureInspector : IClientMessageInspector
    {
        /// <summary>
        /// One lock is shared by all inspector instances, so concurrent channels never interleave
        /// partial lines in the capture file.
        /// </summary>
        private static readonly object Lock = new();

        /// <inheritdoc />
        public object? BeforeSendRequest(ref Message request, IClientChannel channel)
        {
            CaptureMessage("SDK.WriteMessage.Body", ref request);
            // No correlation state is needed because the reply is captured on its own.
            return null;
        }

        /// <inheritdoc />
        public void AfterReceiveReply(ref Message reply, object? correlationState)
        {
            CaptureMessage("SDK.ReadMessage.Body", ref reply);
        }

        private static void CaptureMessage(string phase, ref Message message)
        {
            // The variable is read on every message, so capture can be switched on or off while
            // the process runs without rebuilding channels.
            string? path = Environment.GetEnvironmentVariable(CapturePathEnvVar);
            if (string.IsNullOrWhiteSpace(path) || message.IsEmpty)
            {
                return;
            }

            try
            {
                // A message can be read only once, so it is buffered here; one copy is consumed by
                // the encoder and a fresh one replaces the caller's message.
                MessageBuffer buffer = message.CreateBufferedCopy(int.MaxValue);
                // The caller's message is replaced before the encoder runs, so a failing re-encode
                // never leaves the channel an already-read message to send or return.
                message = buffer.CreateMessage();
                Message serializableCopy = buffer.CreateMessage();
                using MemoryStream stream = new();
                // The body is re-encoded with the binary message encoder, so the recorded bytes
                // follow that encoding rather than whatever the binding sends.
                BinaryMessageEncodingBindingElement encoding = new();
                encoding.CreateMessageEncoderFactory()
                    .Encoder
                    .WriteMessage(serializableCopy, stream);
                byte[] bodyBytes = stream.ToArray();
                string action = message.Headers.Action ?? "<no-action>";
                var record = new
                {
                    timestamp = DateTimeOffset.UtcNow.ToString("O"),
                    phase,
                    action,
                    byte_length = bodyBytes.Length,
                    base64 = Convert.ToBase64String(bodyBytes)
                };
                // Parent directories are created on demand; a bare file name yields an empty
                // directory and skips creation.
                string fullPath = Path.GetFullPath(path);
                string? directory = Path.GetDirectoryName(fullPath);
                if (!string.IsNullOrEmpty(directory))
                {
                    Directory.CreateDirectory(directory);
                }

                lock (Lock)
                {
                    // Each record is one JSON line, e.g.
                    // {"phase":"SDK.WriteMessage.Body","byte_length":3,"base64":"AQID",...}.
                    File.AppendAllText(path, JsonSerializer.Serialize(record) + Environment.NewLine);
                }
            }
            catch
            {
                // Diagnostic wire capture must never alter client behavior.
            }
        }
    }
}
