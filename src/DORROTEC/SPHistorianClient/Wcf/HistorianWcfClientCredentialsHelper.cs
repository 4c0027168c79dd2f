using System.IdentityModel.Selectors;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Security;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Configures WCF service certificate checks for <see cref="HistorianClientOptions.AllowUntrustedServerCertificate"/>.
/// Certificate and revocation checks are skipped only when the caller opts in; normal validation remains otherwise.
/// </summary>
internal static class HistorianWcfClientCredentialsHelper
{
    /// <summary>
    /// Applies service-certificate trust settings to the factory when untrusted server certificates are explicitly allowed.
    /// </summary>
    public static void Configure<TChannel>(ChannelFactory<TChannel> factory, HistorianClientOptions options)
    {
        ArgumentNullException.ThrowIfNull(factory);
        ArgumentNullException.ThrowIfNull(options);
        if (!options.AllowUntrustedServerCertificate)
        {
            return;
        }

        factory.Credentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
        {
            CertificateValidationMode = X509CertificateValidationMode.Custom,
            CustomCertificateValidator = AcceptAnyCertificateValidator.Instance,
            RevocationMode = X509RevocationMode.NoCheck
        };
    }

    private sealed class AcceptAnyCertificateValidator : X509CertificateValidator
    {
        public static readonly AcceptAnyCertificateValidator Instance = new();

        public override void Validate(X509Certificate2 certificate)
        {
        }
    }
}
