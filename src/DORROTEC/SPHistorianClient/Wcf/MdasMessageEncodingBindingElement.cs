using System.ServiceModel.Channels;

namespace DORROTEC.SPHistorianClient.Wcf;

/// <summary>
/// Message encoding element of the historian bindings. It wraps the binding's own encoding element
/// and hands encoding, message version and reader quotas on to it.
/// </summary>
internal sealed class MdasMessageEncodingBindingElement(MessageEncodingBindingElement inner) : MessageEncodingBindingElement
{
    public override MessageVersion MessageVersion
    {
        get => inner.MessageVersion;
        set => inner.MessageVersion = value;
    }

    public override MessageEncoderFactory CreateMessageEncoderFactory() => inner.CreateMessageEncoderFactory();

    public override BindingElement Clone() => new MdasMessageEncodingBindingElement((MessageEncodingBindingElement)inner.Clone());

    public override T GetProperty<T>(BindingContext context) => inner.GetProperty<T>(context) ?? base.GetProperty<T>(context);

    public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context)
    {
        // The transport finds its encoder among the binding parameters.
        context.BindingParameters.Add(this);
        return context.BuildInnerChannelFactory<TChannel>();
    }
}
