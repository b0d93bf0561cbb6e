// Stand-in: the native sftool engine, the objects behind the settings store (NativeConfigurationSubsystem) and its callbacks.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Garnovia.Native {

internal class NativeConfigurationSubsystem {
  internal static NativeConfigurationSubsystem Instance;

  public ConfigurationSubsystemCallbacks callbacks;
}

internal class ConfigurationSubsystemCallbacks : NativeStruct {
  public Delegate SetupConfigurationDefaultsFunc;
  public Delegate UseIdlePreventionFunc;
  public Delegate FreeIdlePreventionFunc;
  public Delegate UseNetworkFunc;
  public Delegate FreeNetworkFunc;
  public Delegate HaveNetworkConnectivityFunc;
}

}
