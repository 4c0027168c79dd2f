/*
 * Prepares a ChannelFactory's client credentials from HistorianClientOptions before the factory is
 * used to open channels. Configure always applies the optional Windows user credential first, and
 * only then looks at the certificate opt-in.
 */
using System.IdentityModel.Selectors;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Security;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Configures WCF service certificate checks for <see cref="HistorianClientOptions.AllowUntrustedServerCertificate"/>.
/// Certificate and revocation checks are skipped only when the caller opts in; normal validation remains otherwise.
/// A configured UserName becomes the Windows transport credential; without one the ambient credentials apply.
/// </summary>
internal static class HistorianWcfClientCredentialsHelper
{
    /// <summary>
    /// Applies the configured UserName as the Windows transport credential, and service-certificate trust settings
    /// when untrusted server certificates are explicitly allowed.
    /// </summary>
    public static void Configure<TChannel>(ChannelFactory<TChannel> factory, HistorianClientOptions options)
    {
        ArgumentNullException.ThrowIfNull(factory);
        ArgumentNullException.ThrowIfNull(options);
        ApplyWindowsCredential(factory, options);
        // Without the opt-in, whatever certificate authentication the factory already has is left
        // untouched.
        if (!options.AllowUntrustedServerCertificate)
        {
            return;
        }

        // A new authentication object replaces the whole setting. Custom mode sends every server
        // certificate to the validator, whose empty Validate never throws.
        factory.Credentials.ServiceCertificate.SslCertificateAuthentication = new X509ServiceCertificateAuthentication
        {
            CertificateValidationMode = X509CertificateValidationMode.Custom,
            CustomCertificateValidator = AcceptAnyCertificateValidator.Instance,
            RevocationMode = X509RevocationMode.NoCheck
        };
    }

    private static void ApplyWindowsCredential<TChannel>(ChannelFactory<TChannel> factory, HistorianClientOptions options)
    {
        // A blank or whitespace-only name leaves any credential already on the factory in place.
        if (string.IsNullOrWhiteSpace(options.UserName))
        {
            return;
        }

        var credential = new NetworkCredential();
        // "PLANT\op1" splits into Domain "PLANT" and UserName "op1". A leading or trailing
        // backslash keeps the whole string as the user name with no domain.
        var slash = options.UserName.IndexOf('\\');
        // Only the first backslash splits: "PLANT\op1\x" gives Domain "PLANT" and UserName
        // "op1\x".
        if (slash > 0 && slash < options.UserName.Length - 1)
        {
            credential.Domain = options.UserName[..slash];
            credential.UserName = options.UserName[(slash + 1)..];
        }
        else
        {
            credential.UserName = options.UserName;
        }

        // The password is applied even when it is null or empty; only a blank user name skips
        // the explicit credential.
        credential.Password = options.Password;
        factory.Credentials.Windows.ClientCredential = credential;
    }

    private sealed class AcceptAnyCertificateValidator : X509CertificateValidator
    {
        /// <summary>
        /// One shared instance is enough because the validator keeps no state.
        /// </summary>
        public static readonly AcceptAnyCertificateValidator Instance = new();

        public override void Validate(X509Certificate2 certificate)
        {
        }
    }
}
