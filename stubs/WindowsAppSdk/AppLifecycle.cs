// Stand-in for the Windows App SDK's app lifecycle and WinRT's activation and input types: only the
// members the app calls. A start with a URI argument (e.g. "ms-calculator:") is a protocol activation.
namespace Microsoft.Windows.AppLifecycle
{
    public enum ExtendedActivationKind
    {
        Launch,
        Protocol,
    }

    public class AppActivationArguments(ExtendedActivationKind kind, object? data)
    {
        public ExtendedActivationKind Kind { get; } = kind;
        public object? Data { get; } = data;
    }

    public class AppInstance
    {
        /// <summary>
        /// The start arguments; the host's command-line arguments unless a host sets others.
        /// </summary>
        public static string[] Arguments { get; set; } = Environment.GetCommandLineArgs().Skip(1).ToArray();

        public static AppInstance GetCurrent() => new();

        public AppActivationArguments GetActivatedEventArgs()
        {
            var uri = Arguments.Select(a => Uri.TryCreate(a, UriKind.Absolute, out var u) ? u : null).FirstOrDefault(u => u != null);
            return uri == null
                ? new(ExtendedActivationKind.Launch, null)
                : new(ExtendedActivationKind.Protocol, new global::Windows.ApplicationModel.Activation.ProtocolActivatedEventArgs(uri));
        }
    }
}

namespace Windows.ApplicationModel.Activation
{
    public class ProtocolActivatedEventArgs(Uri uri)
    {
        public Uri Uri { get; } = uri;
    }
}

namespace Windows.Devices.Input
{
    public enum PointerDeviceType
    {
        Touch,
        Pen,
        Mouse,
    }

    /// <summary>
    /// The host has a mouse and no touch screen.
    /// </summary>
    public class PointerDevice
    {
        public PointerDeviceType PointerDeviceType { get; private init; }

        public static IReadOnlyList<PointerDevice> GetPointerDevices() => [new PointerDevice { PointerDeviceType = PointerDeviceType.Mouse }];
    }
}
