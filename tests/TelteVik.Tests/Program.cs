using System.Runtime.CompilerServices;
using TelteVik;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelteVik.Tests
{
    // Starts the program as the runtime does, with its home (desktop, config folder) in a temporary folder,
    // and gives what its console printed, split into the screens it printed after each command.
    static class Program
    {
        public static string Home;

        [ModuleInitializer]
        internal static void PointHomeAtATemporaryFolder()
        {
            Home = Directory.CreateTempSubdirectory("teltevik").FullName;
            // A module initializer runs before any test, so the folder paths in Constants are read
            // under this home.
            Environment.SetEnvironmentVariable("HOME", Home);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Home, ".config"));
        }

        public static string[] Run(params string[] lines)
        {
            var output = new StringWriter();
            // A trailing newline ends the last command. After it ReadLine gives null, which Main
            // treats as quit.
            Console.SetIn(new StringReader(string.Join("\n", lines) + "\n"));
            Console.SetOut(output);
            typeof(ViewController).Assembly.EntryPoint.Invoke(null, new object[] { new string[0] });
            return output.ToString().Split("> ");
        }
    }
}
