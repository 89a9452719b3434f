using System;

namespace Microsoft.WindowsAppSDK
{
    internal class Release
    {
        internal const ushort Major = 1;
        internal const ushort Minor = 8;
        internal const ushort Patch = 101;
        internal const uint MajorMinor = 0x00010008;
        internal const string Channel = "stable";
        internal const string VersionTag = "";
        internal const string VersionShortTag = "";
        internal const string FormattedVersionTag = "";
        internal const string FormattedVersionShortTag = "";
    }
}
namespace Microsoft.WindowsAppSDK.Runtime
{
    internal class Identity
    {
        internal const string Publisher = "CN=Microsoft Corporation, O=Microsoft Corporation, L=Redmond, S=Washington, C=US";
        internal const string PublisherId = "8wekyb3d8bbwe";
    }

    internal class Version
    {
        internal const ushort Major = 8000;
        internal const ushort Minor = 0731;
        internal const ushort Build = 1532;
        internal const ushort Revision = 0;
        internal const ulong UInt64 = (((ulong)Major) << 48) | (((ulong)Minor) << 32) | (((ulong)Build) << 16) | ((ulong)Revision);
        internal const string DotQuadString = "8000.731.1532.0";
    }
}
namespace Microsoft.WindowsAppSDK.Runtime.Packages
{
    internal class Framework
    {
        internal const string PackageFamilyName = "Microsoft.WindowsAppRuntime.1.8_8wekyb3d8bbwe";
    }
    internal class Main
    {
        internal const string PackageFamilyName = "MicrosoftCorporationII.WinAppRuntime.Main.1.8_8wekyb3d8bbwe";
    }
    internal class Singleton
    {
        internal const string PackageFamilyName = "MicrosoftCorporationII.WinAppRuntime.Singleton_8wekyb3d8bbwe";
    }
    namespace DDLM
    {
        internal class X86
        {
            internal const string PackageFamilyName = "Microsoft.WinAppRuntime.DDLM.8000.731.1532.0-x8_8wekyb3d8bbwe";
        }
        internal class X64
        {
            internal const string PackageFamilyName = "Microsoft.WinAppRuntime.DDLM.8000.731.1532.0-x6_8wekyb3d8bbwe";
        }
        internal class Arm64
        {
            internal const string PackageFamilyName = "Microsoft.WinAppRuntime.DDLM.8000.731.1532.0-a6_8wekyb3d8bbwe";
        }
    }
}
#if WINAPPSDK_RUNTIME_MODULE_INITIALIZER
namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.Common
{
    internal class AutoInitialize
    {
        [ModuleInitializer()]
        internal static void InitializeWindowsAppSDK()
        {
            WindowsAppRuntime.DeploymentManagerCS.AutoInitialize.AccessWindowsAppSDK();
        }
    }
}
#endif

#if WINAPPSDK_RUNTIME_MODULE_INITIALIZER
namespace Microsoft.Windows.ApplicationModel.WindowsAppRuntime.DeploymentManagerCS
{
    internal class AutoInitialize
    {
        internal static void AccessWindowsAppSDK()
        {
            var res = WindowsAppRuntime.DeploymentManager.Initialize(Options);
            if (!res.Status.Equals(DeploymentStatus.Ok))
            {
                System.Environment.Exit(res.ExtendedError.HResult);
                System.Environment.FailFast("WindowsAppRuntime.DeploymentManager.Initialize error 0x{hr:X}");
            }
        }
        internal static DeploymentInitializeOptions Options
        {
            get
            {
                var options = new DeploymentInitializeOptions();
                options.OnErrorShowUI = true;
                return options;
            }
        }
    }
}
#endif
