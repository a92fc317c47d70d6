// Stand-in: namespace-only declarations for CodeStage.AntiCheat, CodeStage.AntiCheat.ObscuredTypes and
// UnityStandardAssets.CrossPlatformInput, which the scripts import but do not use.
namespace CodeStage.AntiCheat.ObscuredTypes { }
namespace UnityStandardAssets.CrossPlatformInput { }
