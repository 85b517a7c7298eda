// Stand-in for the NuGet System.Threading.Tasks.Extensions 4.2.0.1 under Mono only: Mono's own
// mscorlib already holds ValueTask, and the NuGet copy defines a second ValueTask that EF Core
// cannot mix with the one Mono's System.Data returns. This facade forwards every type to mscorlib.
// The build (Directory.Build.targets) compiles it with mcs over the NuGet copy on non-Windows hosts.
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyVersion("4.2.0.1")]
[assembly: TypeForwardedTo(typeof(System.Threading.Tasks.ValueTask))]
[assembly: TypeForwardedTo(typeof(System.Threading.Tasks.ValueTask<>))]
[assembly: TypeForwardedTo(typeof(System.Threading.Tasks.Sources.ValueTaskSourceOnCompletedFlags))]
[assembly: TypeForwardedTo(typeof(System.Threading.Tasks.Sources.ValueTaskSourceStatus))]
[assembly: TypeForwardedTo(typeof(System.Threading.Tasks.Sources.IValueTaskSource))]
[assembly: TypeForwardedTo(typeof(System.Threading.Tasks.Sources.IValueTaskSource<>))]
[assembly: TypeForwardedTo(typeof(AsyncMethodBuilderAttribute))]
[assembly: TypeForwardedTo(typeof(AsyncValueTaskMethodBuilder))]
[assembly: TypeForwardedTo(typeof(AsyncValueTaskMethodBuilder<>))]
[assembly: TypeForwardedTo(typeof(ConfiguredValueTaskAwaitable))]
[assembly: TypeForwardedTo(typeof(ConfiguredValueTaskAwaitable<>))]
[assembly: TypeForwardedTo(typeof(ValueTaskAwaiter))]
[assembly: TypeForwardedTo(typeof(ValueTaskAwaiter<>))]
