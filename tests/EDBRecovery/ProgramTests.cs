using Microsoft.CSharp;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests.EDBRecovery
{
    /// <summary>
    /// Runs EDB_Recovery's Program.Main in a process of its own: a small host, built here under the exe name the test
    /// gives, with the test's config as its exe config (under Mono the program reads that one), writes back the windows
    /// and alerts the program showed (WindowCatcher). The program's single-instance check counts the processes of that
    /// exe name only, so a name of the test's own keeps other programs on the machine out of it.
    /// </summary>
    public static class ProgramRunner
    {
        // By path, beside the tests: a host named EDB_Recovery.exe would be found first for the assembly's name.
        public static string ExePath => Path.Combine(Path.GetDirectoryName(typeof(ProgramRunner).Assembly.Location), "EDB_Recovery.exe");

        private const string HOST = @"static class Host
        {
            static void Main(string[] p_Args)
            {
                System.IO.File.WriteAllLines(typeof(Host).Assembly.Location + "".windows"", Tests.TestHelpers.WindowCatcher.Run(
                    () => System.AppDomain.CurrentDomain.ExecuteAssembly(Tests.EDBRecovery.ProgramRunner.ExePath, p_Args)));
            }
        }";

        public static List<string> Run(string p_strExe, string p_strConfig, params string[] p_Args)
        {
            // The host's assembly keeps its own name, whatever the exe file is named (e.g. EDB_Recovery.exe).
            string l_strHost = Path.Combine(Path.GetDirectoryName(p_strExe), "Host.exe");
            CompilerResults l_Result = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(
                new[] { "System.dll", "System.Windows.Forms.dll", typeof(ProgramRunner).Assembly.Location }, l_strHost) { GenerateExecutable = true }, HOST);
            if (l_Result.Errors.HasErrors)
                throw new InvalidOperationException(string.Join("; ", l_Result.Output.Cast<string>()));
            File.Move(l_strHost, p_strExe);
            File.WriteAllText(p_strExe + ".config", p_strConfig);
            Process l_Process = StartProcess(p_strExe, p_Args);
            if (!l_Process.WaitForExit(90000))
            {
                l_Process.Kill();
                throw new TimeoutException(p_strExe + " " + string.Join(" ", p_Args));
            }
            return new List<string>(File.ReadAllLines(p_strExe + ".windows"));
        }

        public static Process StartProcess(string p_strExe, params string[] p_Args)
        {
            ProcessStartInfo l_Info = new ProcessStartInfo("mono", "\"" + p_strExe + "\" " + string.Join(" ", p_Args)) { UseShellExecute = false };
            l_Info.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(ExePath);
            return Process.Start(l_Info);
        }
    }

    public class EDBRecoveryProgramTests : IDisposable
    {
        private const string TITLE = "PrinoVex Exchange EDB Viewer Pro";
        private const string LICENCE_ERROR = "MessageBoxForm: " + TITLE + " | Error occurs while license validation.";

        // The test's hosts and their configs.
        private readonly string m_strFolder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "edb_" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(m_strFolder, true);
        }

        /// <summary>Runs Program.Main under a name of this test only, with a config of its own: the Language, no Product Id.</summary>
        private List<string> Start(string p_strLanguage, params string[] p_Args)
        {
            return ProgramRunner.Run(Path.Combine(m_strFolder, Path.GetFileName(m_strFolder) + ".exe"),
                "<configuration><appSettings><add key=\"Language\" value=\"" + p_strLanguage + "\" /></appSettings></configuration>", p_Args);
        }

        [Fact]
        public void DemoStart_ShowsSplashThenTheViewerInDemoMode()
        {
            List<string> l_Windows = Start("english", "DEMO", "100");

            Assert.Equal(2, l_Windows.Count);
            Assert.Equal("Splash: ", l_Windows[0]);
            Assert.StartsWith("Form1: ", l_Windows[1]);
            Assert.EndsWith("- DEMO", l_Windows[1]);
        }

        [Fact]
        public void LanguageSetting_PicksTheAlertLanguage()
        {
            Assert.Equal(new[] { "MessageBoxForm: " + TITLE + " | Une erreur se produit lors de la validation de la licence." }, Start("french", "TRIAL", "100"));
        }

        [Fact]
        public void SecondInstance_ShowsTheAlreadyRunningAlert()
        {
            // The real start stays in its licence alert; a second start of the program, with the shipped config, finds it.
            Process l_First = ProgramRunner.StartProcess(ProgramRunner.ExePath, "FULL", "100");
            try
            {
                Assert.Equal(new[] { "MessageBoxForm: " + TITLE + " | Another instance of the application is already running." },
                    ProgramRunner.Run(Path.Combine(m_strFolder, "EDB_Recovery.exe"), File.ReadAllText(ProgramRunner.ExePath + ".config"), "FULL", "100"));
                Assert.False(l_First.HasExited);
            }
            finally
            {
                if (!l_First.HasExited)
                    l_First.Kill();
            }
        }

        [Fact]
        public void ShippedConfig_FullStartEndsInTheLicenceErrorAndKeepsTheSettings()
        {
            // The shipped config names the product: the start asks the licence-token check, which refuses, and no viewer opens.
            string l_strExe = Path.Combine(m_strFolder, Path.GetFileName(m_strFolder) + ".exe");
            Assert.Equal(new[] { LICENCE_ERROR }, ProgramRunner.Run(l_strExe, File.ReadAllText(ProgramRunner.ExePath + ".config"), "FULL", "100"));
            // Reading the settings under Mono (where they are not protected) leaves the config whole.
            string l_strConfig = File.ReadAllText(l_strExe + ".config");
            Assert.Contains("<add key=\"Language\" value=\"english\" />", l_strConfig);
            Assert.Contains("<add key=\"Product Id\" value=", l_strConfig);
        }
    }
}
