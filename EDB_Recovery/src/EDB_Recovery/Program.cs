/*
 * Starts the viewer. With exactly two arguments it refuses a second instance, sets demo or full
 * mode from the first argument and accepts only code 100 or 101 as the second, then runs the
 * splash form and Form1 in turn; any other argument count launches Startup.exe from the
 * executable's folder and ends this process. GetMessage gives the two start-up alerts in the
 * language named by the Language app setting and, as it does so, sets ClassResourceManager's
 * default culture. GetSettingValue reads an appSettings key after encryptConfigSection has
 * protected that section in the saved file. The helpers swallow their exceptions and report null
 * or false instead.
 */
using SYSLocalLibrary;
using SysStartUpHelper;
using SysFramework.Tools;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Windows.Forms;

namespace EDB_Recovery
{
    /// <summary>
    /// Holds only static members; besides the logger, its only effects are the static flags it sets
    /// on other classes before the forms start.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Created once for the process; Main and CheckIfAppRunning write their errors to it.
        /// </summary>
        private readonly static Logger.ExceptionLogger m_LogObj = new Logger.ExceptionLogger("");
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)//values[0]=full/demo values[1]=100/101
        {
            // Any exception reaching the catch below is logged and Main then returns normally, so
            // start-up ends without an alert.
            try
            {
                // The first argument is replaced only when there is at least one argument and the
                // Product Id setting is non-empty; otherwise it is used as given. Each
                // GetSettingValue call reopens the config file.
                if (args.Length > 0 && !string.IsNullOrEmpty(GetSettingValue("Product Id")))
                {
                    // Whatever ValidateJwtToken returns becomes the mode tested below, so start-up
                    // goes on only if that value reads DEMO or FULL.
                    args[0] = ValidateParameters.ValidateJwtToken(args[0], GetSettingValue("Product Id"));
                }
                    // Only a count of exactly two starts the viewer; zero, one or three arguments
                    // all go to the Startup.exe branch.
                    if (args.Length == 2)
                {


                    // value1 is the mode and value2 the 100 / 101 code; both are also passed
                    // unchanged to Form1.
                    string value1 = args[0];
                    string value2 = args[1];


                    // The instance check runs before any mode flag is set, so a second launch
                    // shows the alert and ends without touching those flags.
                    if (CheckIfAppRunning() == true)
                    {
                        SysUtil.ShowAlert("PrinoVex Exchange EDB Viewer Pro", GetMessage("application is already running"), Choice.Ok, IconType.Error);
                        return;
                    }
                    // ToUpper makes the mode match regardless of case: "demo", "Demo" and "DEMO"
                    // all take this branch.
                    if (value1.ToUpper() == "DEMO")
                    {

                        // Set before any form is created, since both Run calls come after it.
                        SysFrame.Tools.OutlookComponent.Common.IsDemoVersion = true;
                        // In demo mode 100 and 101 are accepted alike; any other code, e.g. "102",
                        // ends Main at once with no alert.
                        if (value2 == "100" || value2 == "101")
                        {
                           
                        }
                        else
                        {
                            return;
                        }

                    }
                    else if (value1.ToUpper() == "FULL")
                    {

                        SysFrame.Tools.OutlookComponent.Common.IsDemoVersion = false;
                        // In full mode 101 also sets PreActivatedbtn, 100 leaves it as it is, and
                        // any other code ends Main with no alert.
                        if (value2 == "101")
                        {
                            SysFrame.Tools.OutlookComponent.OutlookStyleUIView.PreActivatedbtn = true;
                           
                        }
                        else if (value2 == "100")
                        {

                           
                        }
                        else
                        {

                            return;
                        }


                    }
                    else
                    {
                        // Any first argument other than DEMO or FULL shows the licence-validation
                        // alert and ends Main.
                        SysUtil.ShowAlert("PrinoVex Exchange EDB Viewer Pro", GetMessage("Error occurs while license validation"), Choice.Ok, IconType.Information);
                        return;
                    }


                    // Both calls must come before the first window is created, which is why they
                    // sit here and not after the splash.
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);

                    // Run blocks until the splash form closes; only then is Form1 created and run
                    // in a second message loop on the same thread.
                    Application.Run(new Splash());
                    EDB_Recovery.Form1 frm = new EDB_Recovery.Form1(value1, value2);

                    Application.Run(frm);
                }
                else
                {
                    // The folder is the executable path up to its last backslash, e.g.
                    // C:\App\Viewer.exe gives C:\App.
                    string AppPath = Application.ExecutablePath.Substring(0, Application.ExecutablePath.LastIndexOf(@"\")); ;
                    // Startup.exe is started first and this process is then killed, so nothing
                    // after this runs and the catch below is not reached for the exit.
                    Process.Start(AppPath + @"\Startup.exe");
                    Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception ex)
            {
                // The exception and its stack trace are written as two separate entries.
                m_LogObj.LogError("Program", "Main", ex);
                m_LogObj.LogError("Program", "Main", ex.StackTrace.ToString());
            }
        }
        /// <summary>
        /// Maps a message key to its text in the configured language; each case also sets
        /// ClassResourceManager's default culture, so a call changes that culture for the rest of
        /// the process.
        /// </summary>
        private static string GetMessage(string Message)
        {
            string language = "en-US";
            try
            {
                // A missing Language key gives null, which the switch sends to default; if this
                // read throws, language keeps en-US.
                language = ConfigurationManager.AppSettings.Get("Language");

                // Case labels match exactly and are case-sensitive: "english" and "German" match
                // as written, while "English" or "german" fall to default.
                switch (language)
                {
                    #region english
                    case "english":

                        ClassResourceManager.setLanguage = "en-US";

                        if (Message == "application is already running")
                        {
                            return "Another instance of the application is already running.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Error occurs while license validation.";
                        }

                        break;
                    #endregion
                    #region hungarian

                    case "hungarian":
                        ClassResourceManager.setLanguage = "hu";

                        if (Message == "application is already running")
                        {
                            return "Az alkalmazás egy másik példánya már fut.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Hiba történt a licenc érvényesítése során.";
                        }


                        break;
                    #endregion
                    #region NORWEGIAN

                    case "norwegian":

                        ClassResourceManager.setLanguage = "no";

                        if (Message == "application is already running")
                        {
                            return "En annen forekomst av programmet kjører allerede.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Det oppstår en feil under lisensvalidering.";
                        }

                        break;

                    #endregion
                    #region DANISH

                    case "danish":

                        ClassResourceManager.setLanguage = "da";

                        if (Message == "application is already running")
                        {
                            return "En anden forekomst af applikationen kører allerede.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Der opstår en fejl under licensvalidering.";
                        }

                        break;

                    #endregion
                    #region POLISH

                    case "polish":
                        ClassResourceManager.setLanguage = "pl";

                        if (Message == "application is already running")
                        {
                            return "Inna instancja aplikacji jest już uruchomiona.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Der opstår en fejl under licensvalidering.";
                        }

                        break;
                    #endregion
                    #region portuguese

                    case "portuguese":
                        ClassResourceManager.setLanguage = "pt-PT";

                        if (Message == "application is already running")
                        {
                            return "Outra instância do aplicativo já está em execução.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Ocorreu um erro durante a validação da licença.";
                        }

                        break;
                    #endregion
                    #region french

                    case "french":
                        ClassResourceManager.setLanguage = "fr";

                        if (Message == "application is already running")
                        {
                            return "Une autre instance de l'application est déjà en cours d'exécution.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Une erreur se produit lors de la validation de la licence.";
                        }

                        break;
                    #endregion
                    #region italian

                    case "italian":
                        ClassResourceManager.setLanguage = "it";

                        if (Message == "application is already running")
                        {
                            return "Un'altra istanza dell'applicazione è già in esecuzione.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Si verifica un errore durante la convalida della licenza.";
                        }

                        break;
                    #endregion
                    #region Japanese

                    case "japanese":
                        ClassResourceManager.setLanguage = "ja";

                        if (Message == "application is already running")
                        {
                            return "アプリケーションの別のインスタンスが既に実行されています。";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "ライセンスの検証中にエラーが発生しました。";
                        }

                        break;
                    #endregion
                    #region Russian

                    case "russian":
                        ClassResourceManager.setLanguage = "ru";

                        if (Message == "application is already running")
                        {
                            return "Другой экземпляр приложения уже запущен.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Při ověřování licence dojde k chybě.";
                        }


                        break;
                    #endregion
                    #region Czech

                    case "Czech":
                        ClassResourceManager.setLanguage = "cs";

                        if (Message == "application is already running")
                        {
                            return "Jiná instance aplikace již běží.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Při ověřování licence dojde k chybě.";
                        }

                        break;
                    #endregion
                    #region German

                    case "German":
                        ClassResourceManager.setLanguage = "de";

                        if (Message == "application is already running")
                        {
                            return "Eine andere Instanz der Anwendung wird bereits ausgeführt.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Fehler tritt während der Lizenzvalidierung auf.";
                        }

                        break;
                    #endregion
                    #region Spanish

                    case "Spanish":
                        ClassResourceManager.setLanguage = "es";

                        if (Message == "application is already running")
                        {
                            return "Ya se está ejecutando otra instancia de la aplicación.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Se produce un error durante la validación de la licencia.";
                        }

                        break;
                    #endregion
                    #region Turkish

                    case "Turkish":
                        ClassResourceManager.setLanguage = "tr";

                        if (Message == "application is already running")
                        {
                            return "Uygulamanın başka bir örneği zaten çalışıyor.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Ygtyýarnama tassyklanylanda säwlik ýüze çykýar.";
                        }

                        break;
                    #endregion
                    #region Nederlands

                    case "Nederlands":

                        ClassResourceManager.setLanguage = "nl";

                        if (Message == "application is already running")
                        {
                            return "Er is al een ander exemplaar van de toepassing actief.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Er treedt een fout op tijdens de licentievalidatie.";
                        }

                        break;
                    #endregion
                    #region Chineese

                    case "chinese":
                        ClassResourceManager.setLanguage = "zh";

                        if (Message == "application is already running")
                        {
                            return "该应用程序的另一个实例已在运行。";
                        }
                        if (Message == "Error occurs while license validation")
                        {
                            return "许可证验证时出错。";
                        }

                        break;
                    #endregion
                    #region Deutsch

                    // Deutsch selects the same culture de and the same texts as the German branch.
                    case "Deutsch":
                        ClassResourceManager.setLanguage = "de";

                        if (Message == "application is already running")
                        {
                            return "Eine andere Instanz der Anwendung wird bereits ausgeführt.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Fehler tritt während der Lizenzvalidierung auf.";
                        }

                        break;
                    #endregion
                    #region Italiano

                    // Italiano selects the same culture it and the same texts as the italian
                    // branch.
                    case "Italiano":
                        ClassResourceManager.setLanguage = "it";

                        if (Message == "application is already running")
                        {
                            return "Un'altra istanza dell'applicazione è già in esecuzione.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Si verifica un errore durante la convalida della licenza.";
                        }

                        break;
                    #endregion
                    #region Indonesia

                    case "Indonesia":
                        ClassResourceManager.setLanguage = "id";

                        if (Message == "application is already running")
                        {
                            return "Contoh lain dari aplikasi sudah berjalan.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Terjadi kesalahan saat validasi lisensi.";
                        }

                        break;
                    #endregion
                    #region Dansk

                    // Both spellings share one Danish branch with culture da.
                    case "dansk":
                    case "Dansk":

                        ClassResourceManager.setLanguage = "da";

                        if (Message == "application is already running")
                        {
                            return "En anden forekomst af applikationen kører allerede.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Der opstår en fejl under licensvalidering.";
                        }

                        break;
                    #endregion
                    #region Sweden

                    case "svenska":

                        ClassResourceManager.setLanguage = "sv";

                        if (Message == "application is already running")
                        {
                            return "En annan instans av programmet körs redan.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Ett fel uppstår vid licensvalidering.";
                        }

                        break;

                    #endregion
                    #region Vietnamese

                    case "Vietnamese":

                        ClassResourceManager.setLanguage = "vi";

                        if (Message == "application is already running")
                        {
                            return "Một phiên bản khác của ứng dụng đang chạy.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Xảy ra lỗi trong khi xác thực giấy phép.";
                        }

                        break;
                    #endregion
                    #region Thai

                    case "Thai":

                        ClassResourceManager.setLanguage = "th";

                        if (Message == "application is already running")
                        {
                            return "อินสแตนซ์อื่นของแอปพลิเคชันกำลังทำงานอยู่";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "เกิดข้อผิดพลาดขณะตรวจสอบใบอนุญาต";
                        }


                        break;
                    #endregion
                    // Any name not listed, including null, an empty value or another
                    // capitalisation such as "French", uses en-US and the English texts.
                    default:
                        ClassResourceManager.setLanguage = "en-US";

                        if (Message == "application is already running")
                        {
                            return "Another instance of the application is already running.";
                        }

                        if (Message == "Error occurs while license validation")
                        {
                            return "Error occurs while license validation.";
                        }


                        break;
                }

            }

            catch (Exception ex)
            {
            }
            // Reached when the key matched neither text or the lookup threw; the caller then gets
            // the language value itself, e.g. "french" for an unknown key, or en-US if the setting
            // read failed.
            return language;
        }
        /// <summary>
        /// Returns the value of an appSettings key, or null when the settings are empty, the key is
        /// absent or any step throws.
        /// </summary>
        public static string GetSettingValue(string keyName)
        {
            string Value = null;
            try
            {
                // The section is protected in the saved file first and then opened; neither
                // helper's result is checked, so a failure there still lets the read go on.
                encryptConfigSection("appSettings");
                decryptConfigSection("appSettings");

                // Reopened from the file so this copy reflects any save made by
                // encryptConfigSection.
                Configuration config = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                ConfigurationSection section = config.GetSection("appSettings");

                KeyValueConfigurationCollection settings = null;
                settings = config.AppSettings.Settings;

                // An empty settings collection leaves Value null without looking at the key.
                if (settings.Count != 0)
                {
                    if (section.SectionInformation.IsProtected)
                        section.SectionInformation.UnprotectSection();

                    // For a missing key the indexer returns null, so reading Value throws into the
                    // empty catch and the method returns null.
                    Value = settings[keyName].Value;
                }
            }
            catch (Exception Ex)
            {
            }
            finally
            {

            }
            return Value;
        }
        /// <summary>
        /// Protects the named section with the DPAPI provider and saves the whole file; an already
        /// protected section is left alone. Returns false on any exception, including a section
        /// that GetSection cannot find and returns as null.
        /// </summary>
        public static bool encryptConfigSection(string p_strSectName)
        {
            try
            {
                Configuration objConfig = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                ConfigurationSection objSection = objConfig.GetSection(p_strSectName);

                // Mono has no DPAPI: its failing Save would empty the .config, so the section stays plain there.
                if (!objSection.SectionInformation.IsProtected && Type.GetType("Mono.Runtime") == null)
                {
                    // DataProtectionConfigurationProvider uses Windows DPAPI, which ties the saved
                    // section to keys on this machine.
                    objSection.SectionInformation.ProtectSection("DataProtectionConfigurationProvider");
                    // ForceSave together with ConfigurationSaveMode.Full makes Save write the
                    // section even though none of its settings changed.
                    objSection.SectionInformation.ForceSave = true;
                    objConfig.Save(ConfigurationSaveMode.Full);
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;

        }
        /// <summary>
        /// Opens the section and unprotects it in memory only; nothing is saved, so the file keeps
        /// its protected form. Returns true unless opening the config or section throws.
        /// </summary>
        public static bool decryptConfigSection(string p_strSectName)
        {
            try
            {
                Configuration objConfig = ConfigurationManager.OpenExeConfiguration(Application.ExecutablePath);
                ConfigurationSection objSection = objConfig.GetSection(p_strSectName);

                if (objSection.SectionInformation.IsProtected)
                    objSection.SectionInformation.UnprotectSection();

                KeyValueConfigurationCollection settings = null;
                settings = objConfig.AppSettings.Settings;
            }
            catch (Exception ex)
            {
                return false;
            }
            return true;

        }
        /// <summary>
        /// True when more than one process matches this one's name; the count includes the current
        /// process, so one other instance gives two matches and true.
        /// </summary>
        private static bool CheckIfAppRunning()
        {
            bool isFound = false;
            try
            {
                string proName = Process.GetCurrentProcess().ProcessName;
                // Mono names another instance after the runtime (mono-sgen): it is found by the exe on its command line.
                Process[] processes = Type.GetType("Mono.Runtime") == null ? Process.GetProcessesByName(proName)
                    : Array.FindAll(Process.GetProcesses(), p =>
                    {
                        // /proc/<pid>/cmdline holds the arguments separated by NUL bytes; with
                        // proName App, an argument such as /opt/app/App.exe matches by its file
                        // name.
                        try { return p.ProcessName == proName || p.ProcessName.StartsWith("mono") && Array.Exists(System.IO.File.ReadAllText("/proc/" + p.Id + "/cmdline").Split('\0'), a => System.IO.Path.GetFileName(a) == proName + ".exe"); }
                        catch (Exception) { return false; } // the process has ended meanwhile
                    });
                // A length of 1 is this process alone; the threshold has to stay above one or the
                // app would always find itself.
                if (processes.Length > 1)
                    isFound = true;
            }
            catch (Exception ex)
            {
                // On an exception the error is logged and false is returned, so Main goes on
                // starting.
                m_LogObj.LogError("Program", "CheckIfAppRunning", ex);
            }
            return isFound;
        }
    }
}
