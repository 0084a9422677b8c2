using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Tests.TestHelpers;
using Xunit;

namespace Tests.EDBRecovery
{
    /// <summary>
    /// Runs EDB_Recovery's Program.Main in an AppDomain of its own, whose config file holds the given Language setting,
    /// and gives the windows and alerts it showed; or starts the program as a process.
    /// </summary>
    public class ProgramRunner : MarshalByRefObject
    {
        public static string ExePath => typeof(EDB_Recovery.Splash).Assembly.Location;

        public List<string> RunMain(string[] p_Args)
        {
            // Under Mono, Application.ExecutablePath stays the test runner's here: the program only reads that exe's config.
            return WindowCatcher.Run(() => AppDomain.CurrentDomain.ExecuteAssembly(ExePath, p_Args));
        }

        public static List<string> Start(string p_strLanguage, params string[] p_Args)
        {
            string l_strConfig = Path.GetTempFileName();
            File.WriteAllText(l_strConfig, "<configuration><appSettings><add key=\"Language\" value=\"" + p_strLanguage + "\" /></appSettings></configuration>");
            AppDomain l_Domain = AppDomain.CreateDomain("EDB_Recovery", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = l_strConfig });
            try
            {
                return ((ProgramRunner)l_Domain.CreateInstanceAndUnwrap(typeof(ProgramRunner).Assembly.FullName, typeof(ProgramRunner).FullName)).RunMain(p_Args);
            }
            finally
            {
                AppDomain.Unload(l_Domain);
                File.Delete(l_strConfig);
            }
        }

        public static Process StartProcess(string p_strExe, params string[] p_Args)
        {
            ProcessStartInfo l_Info = new ProcessStartInfo("mono", "\"" + p_strExe + "\" " + string.Join(" ", p_Args)) { UseShellExecute = false };
            l_Info.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(ExePath);
            return Process.Start(l_Info);
        }
    }

    public class EDBRecoveryProgramTests
    {
        private const string TITLE = "PrinoVex Exchange EDB Viewer Pro";

        [Fact]
        public void DemoStart_ShowsSplashThenTheViewerInDemoMode()
        {
            List<string> l_Windows = ProgramRunner.Start("english", "DEMO", "100");

            Assert.Equal(2, l_Windows.Count);
            Assert.Equal("Splash: ", l_Windows[0]);
            Assert.StartsWith("Form1: ", l_Windows[1]);
            Assert.EndsWith("- DEMO", l_Windows[1]);
        }

        [Fact]
        public void UnknownLicenceMode_ShowsTheLicenceErrorAndExits()
        {
            Assert.Equal(new[] { "MessageBoxForm: " + TITLE + " | Error occurs while license validation." }, ProgramRunner.Start("english", "TRIAL", "100"));
        }

        [Fact]
        public void LanguageSetting_PicksTheAlertLanguage()
        {
            Assert.Equal(new[] { "MessageBoxForm: " + TITLE + " | Une erreur se produit lors de la validation de la licence." }, ProgramRunner.Start("french", "TRIAL", "100"));
        }

        [Fact]
        public void SecondInstance_ShowsTheAlreadyRunningAlert()
        {
            // The second instance asks for an unknown demo code: past the instance check it would end at once,
            // so it still runs only while it shows the "already running" alert.
            Process l_First = ProgramRunner.StartProcess(ProgramRunner.ExePath, "DEMO", "100");
            Process l_Second = ProgramRunner.StartProcess(ProgramRunner.ExePath, "DEMO", "999");
            try
            {
                Assert.False(l_Second.WaitForExit(5000));
                Assert.False(l_First.HasExited);
            }
            finally
            {
                foreach (Process l_Process in new[] { l_First, l_Second })
                    if (!l_Process.HasExited)
                        l_Process.Kill();
            }
        }

        [Fact]
        public void StartUnderMono_KeepsTheConfigSettings()
        {
            // A copy of the program with its shipped config; one argument reads the settings (protecting them) and ends.
            string l_strFolder = Path.Combine(Path.GetTempPath(), "edb_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(l_strFolder);
            string l_strExe = Path.Combine(l_strFolder, "EDB_Recovery.exe");
            File.Copy(ProgramRunner.ExePath, l_strExe);
            File.Copy(Path.Combine(Path.GetDirectoryName(ProgramRunner.ExePath), "../../../005_EDBRecovery/App.config"), l_strExe + ".config");
            try
            {
                Process l_Process = ProgramRunner.StartProcess(l_strExe, "DEMO");
                Assert.True(l_Process.WaitForExit(30000));
                Assert.Contains("<add key=\"Language\" value=\"english\" />", File.ReadAllText(l_strExe + ".config"));
            }
            finally
            {
                Directory.Delete(l_strFolder, true);
            }
        }
    }
}
