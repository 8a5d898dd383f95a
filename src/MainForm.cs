/*
 * Moves a TSI-4000 executable from a local path, a device IP address or a user:password@host?path
 * URL onto one device or a redundant A/B pair over SFTP. Field events call UpdateApplyEnableState,
 * which enables Apply for usable fields and, once connectEnabled is set, checks five library
 * packages and the licence footer of the executable already on each device. ProcessExecutable
 * copies the source into a per-serial temp file, appends a 48-byte encrypted footer, installs
 * missing libraries, uploads, then reads the result back and compares. Static flags share
 * connection state, per-device results and the last field values, so Leave handlers redo work only
 * after a change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Net;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Linq;

using Renci.SshNet;
using Renci.SshNet.Common;



namespace TSI_4000_Executable_Installer
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Static handle to the single form instance, set first in the constructor, so that static
        /// helpers such as connect and ConnectError can read the timeout box and untick
        /// Connect_checkBox.
        /// </summary>
        static private MainForm mainForm;
        /// <summary>
        /// Connection timeout in seconds; connect falls back to it when the timeout box is empty or
        /// its value rounds down to zero seconds, and Dialog_Closing saves it as 5000 ms when the
        /// box is empty.
        /// </summary>
        static double defaultTimeout = 5.0;
        /// <summary>
        /// Master switch for network work: while false, the upload, download, delete, permission,
        /// rename, install and library-check helpers return without connecting, and
        /// UpdateApplyEnableState stops after the field checks.
        /// </summary>
        static bool connectEnabled = false;
        /// <summary>
        /// True only while Connect_checkBox_CheckedChanged replays the Leave handlers; they pass it
        /// on as the initializing flag so the licence and Apply checks that RefreshForm has just
        /// done are not repeated.
        /// </summary>
        static bool connectEnableInProgress = false;
        /// <summary>
        /// Remote directory and file name pair; Path keeps its trailing slash because callers form
        /// the full remote name by plain concatenation, e.g. /root/TSIRUN/ plus TSI40V1.
        /// </summary>
        public class PathAndFile
        {
            public string Path;
            public string File;

            public PathAndFile(string path, string file)
            {
                Path = path;
                File = file;
            }
        }
        /// <summary>
        /// Where the device runs the executable. The static default name is already set here
        /// because static field initializers run before any instance field initializer.
        /// </summary>
        public PathAndFile ExecutableRemoteRunPath = new PathAndFile("/root/TSIRUN/", defaultExecutableName);
        /// <summary>
        /// Staging location used when Overwrite Executable is off, so the running copy under
        /// /root/TSIRUN/ is left in place until the device swaps it.
        /// </summary>
        public PathAndFile ExecutableRemoteCopyPath = new PathAndFile("/root/", defaultExecutableCopyName);

        /// <summary>
        /// Base name for per-device temp files: the temp copy for serial 12345 is TSI40V112345,
        /// while a directory source resolves to TSI40V1-12345 inside that directory.
        /// </summary>
        static public string defaultExecutableName = "TSI40V1";
        static public string defaultExecutableCopyName = "TSI40V1.NEW";
        /// <summary>
        /// With the serial appended, Precheck holds the run-path executable downloaded before
        /// upload, Readback the run-path copy read back after upload, and NEW.Readback the staging
        /// copy read back; CleanUpTempFiles deletes them all.
        /// </summary>
        static public string defaultExecutablePrecheck = "TSI40V1.Precheck";
        static public string defaultExecutableReadback = "TSI40V1.Readback";
        static public string defaultExecutableCopyReadback = "TSI40V1.NEW.Readback";
        /// <summary>
        /// Temp copy name used when the serial number is empty; such a copy never receives a
        /// licence footer.
        /// </summary>
        static public string defaultExecutableTempName = "TSI40V1.tmp";
        static public string defaultUser = "root";
        /// <summary>
        /// SSH password for root on the devices, read from the application settings when the type
        /// is first used.
        /// </summary>
        static public string defaultPassword = Properties.Settings.Default.DevicePassword;
        /// <summary>
        /// The device's serial number is read from /home/TSILOG/serial_no.txt and downloaded to a
        /// local file of the same name, shared by both devices.
        /// </summary>
        static public string SerialNoFile = "serial_no.txt";
        static public string SerialNoPath = "/home/TSILOG/";
        /// <summary>
        /// Each library is a pair: the .deb package looked up in the program folder, and the file
        /// whose presence on the device counts as installed; InstallLibrary uploads and installs
        /// the package only when that file is missing.
        /// </summary>
        public string redisDebian = "tsi-libhiredis-0.13.deb";
        public string redisLibrary = "/usr/local/lib/libhiredis.so";
        public string eventDebian = "libevent-2.0-5_2.0.16-stable-1ubuntu0.2_amd64.deb";
        public string eventLibrary = "/usr/lib/libevent-2.0.so.5";
        public string uwscDebian = "tsi-libuwsc-1.0.deb";
        public string uwscLibrary = "/usr/local/lib/libuwsc.so.3.3.5";
        public string rosskeysDebian = "tsi-librosskeys-1.0.deb";
        public string rosskeysLibrary = "/usr/local/lib/librosskeys.a";
        public string websocketsDebian = "tsi-libwebsockets-1.0.19.deb";
        public string websocketsLibrary = "/usr/local/lib/libwebsockets.so.19";
        /// <summary>
        /// Stored form of the application password; getPw reduces it in place to its even-indexed
        /// characters before PromptForPassword compares the typed text against it.
        /// </summary>
        public string password = "APP_PASSWORD_PLACEHOLDER";
        /// <summary>
        /// Setup file searched by GetPwOverride; a line reading exactly PrivateUse skips the
        /// password prompt.
        /// </summary>
        public string executableSetupFile = "ExecutableInstallerSetup.txt";
        public string documentPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal); // Local document folder for the application
        public string userPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Gardadex Video"); // Local application folder for the user profile
        /// <summary>
        /// Folder of the running assembly; the .deb packages must sit here, and it doubles as the
        /// temp folder when it is writable.
        /// </summary>
        public string currentPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
        public string programFilesPath = Environment.GetFolderPath(Environment.SpecialFolder.System);

        public string userTempPath; // writable local temp folder for user
        // Register the log file
        static bool newLog = true;
        /// <summary>
        /// Last values seen by the Leave handlers; a Leave that finds the text unchanged skips
        /// cleanup and full revalidation, and only retries the licence check if that has not yet
        /// succeeded.
        /// </summary>
        static string SerialNumberA_TextBox_Copy = "";
        static string SerialNumberB_TextBox_Copy = "";
        static string TSI4000A_TextBox_Copy = "";
        static string TSI4000B_TextBox_Copy = "";
        static string Executable_Path_Copy = "";
        /// <summary>
        /// Per-device results of the last library check; each Remote*Lib_Found checkbox combines
        /// the A flag with the B flag, the B flag only counting while redundancy is on.
        /// </summary>
        static bool remoteRedisALibOk = false;
        static bool remoteRedisBLibOk = false;
        static bool remoteEventALibOk = false;
        static bool remoteEventBLibOk = false;
        static bool remoteUwscALibOk = false;
        static bool remoteUwscBLibOk = false;
        static bool remoteRosskeysALibOk = false;
        static bool remoteRosskeysBLibOk = false;
        static bool remoteWebsocketsALibOk = false;
        static bool remoteWebsocketsBLibOk = false;
        /// <summary>
        /// Set once UpdateApplyEnableState has checked a device's libraries, so later edits of
        /// other fields do not repeat the SFTP checks unless that device's field changed or a
        /// refresh is requested.
        /// </summary>
        static bool remoteLibsAChecked = false;
        static bool remoteLibsBChecked = false;
        /// <summary>
        /// True after the executable on the device's run path was downloaded and its licence
        /// evaluated; Leave handlers retry while false, and RefreshForm clears them.
        /// </summary>
        static bool originalExecutableALicenseChecked = false;
        static bool originalExecutableBLicenseChecked = false;
        /// <summary>
        /// Whether the executable found on each device carried a footer for its serial;
        /// OriginalExecutableFoundLicensed_Checkbox shows A combined with B when redundancy is on.
        /// </summary>
        static bool originalRemoteExecutableLicense_A_Found = false;
        static bool originalRemoteExecutableLicense_B_Found = false;
        /// <summary>
        /// Passed as the conditional argument of WriteEncryptedFile so a temp copy whose footer
        /// already matches the serial does not get a second one.
        /// </summary>
        static bool conditional = true;
        static string PreviousResultText = "";
        /// <summary>
        /// passwordOverride is set by GetPwOverride and short-circuits PromptForPassword;
        /// passwordPassed records the outcome of the prompt.
        /// </summary>
        public static bool passwordOverride = false;
        public static bool passwordPassed = false;

        /// <summary>
        /// Classifies a location string typed by the user. The constructor splits on ':', '@' and
        /// '?': exactly four pieces mean a user:password@host?path URL, four dot-separated numbers
        /// mean a device IP address with default credentials, and anything else is a local path
        /// resolved through GetLocalExecutablePath.
        /// </summary>
        public class fileLocation
        {
            public enum fileLocationType
            {
                LocalPath,
                RemoteIPAddress,
                RemoteURL
            }
            public string          Name; //  source local path : destniation URL
            /// <summary>
            /// RemotePath and RemoteFile are only filled for RemoteURL; for RemoteIPAddress the
            /// user and password are the defaults and callers take the remote path from
            /// ExecutableRemoteRunPath or ExecutableRemoteCopyPath.
            /// </summary>
            public string          RemoteUser;
            public string          RemotePassword;
            public string          RemoteIpAddress;
            public string          RemotePath;
            public string          RemoteFile;

            public fileLocationType Type;
            public fileLocation(string name, string serialNumber)
            {   // separate username, password, ipaddress
                Name = name;
                string[] words = Regex.Split(name, "[:@?]", RegexOptions.Singleline);
                if (words.Count() == 4)
                {
                    RemoteUser = words[0];
                    RemotePassword = words[1];
                    RemoteIpAddress = words[2];
                    // The path piece goes through splitPath, which supplies TSI40V1 as the file
                    // name when the piece ends in '/'.
                    splitPath(words[3], out RemotePath, out RemoteFile);
                    Type = fileLocationType.RemoteURL;
                }
                else if (ValidIPv4String(Name))
                {
                    Name = name;
                    RemoteUser = defaultUser;
                    RemotePassword = defaultPassword;
                    RemoteIpAddress = Name;
                    Type = fileLocationType.RemoteIPAddress;
                }
                else
                {
                    // A local directory becomes a per-serial file name inside it; any other local
                    // path is kept as typed.
                    Name = GetLocalExecutablePath(serialNumber, name);
                    Type = fileLocationType.LocalPath;
                }
            }
        }
        /// <summary>
        /// True only for an existing file, not a directory. The syntax check comes first so strings
        /// such as IP addresses never reach File.GetAttributes, and any exception, e.g. from a
        /// missing path, yields false.
        /// </summary>
        public static bool existingLocalFile(string filePath)
        {
            try
            {
                if (!validLocalFileOrPath(filePath))
                {
                    return false;
                }
                if ((File.GetAttributes(filePath) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    return false;
                }
                FileInfo localFile = new FileInfo(filePath);
                return localFile.Exists;
            }
            catch
            {
                return false;
            }
        }

        static string key256 = String.Format("{0}",
         "KEY256PLACEHOLDERKEY256PLACEHOLD");
        static string IV256 = String.Format("{0}",
         "IV256PLACEHOLDERIV256PLACEHOLDER");
        /// <summary>
        /// key128 and IV128, converted with Encoding.ASCII, are the key and IV for every licence
        /// footer and override key, so changing them makes ValidateExecutableLicense reject footers
        /// already written, including those on devices.
        /// </summary>
        static string key128 = String.Format("{0}",
         "KEY128PLACEHOLDR");
        static string IV128 = String.Format("{0}",
         "IV128PLACEHOLDER");

        /// <summary>
        /// Order matters: mainForm is set before anything can reach the static helpers, the user
        /// folder exists before it may become the temp folder, and getPw reduces the password
        /// before PromptForPassword compares against it. A failed prompt ends the process.
        /// </summary>
        public MainForm()
        {
            mainForm = this;
            InitializeComponent();
            if (!Directory.Exists(userPath))
            {
                Directory.CreateDirectory(userPath);
            }
            // Temp files and debug.log go to the program folder when FolderPermissionCheck reports
            // it writable, otherwise to the user folder.
            if (FolderPermissionCheck.HasWritePermission(currentPath))
                userTempPath = currentPath; 
            else
                userTempPath = userPath;
            getPw();
            GetPwOverride();
            if (!PromptForPassword())
            {
                System.Windows.Forms.MessageBox.Show("Incorrect password", "Password Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                System.Environment.Exit(0);
            }
            // The saved settings are not loaded yet at this point, so UpdateApplyEnableState
            // normally stops at ValidateTextFields, which leaves its missing-field message in the
            // result box.
            GetLocalLibraryStatus();
            UpdateApplyEnableState(false, false);
        }

        bool FileExists(string fn)
         {
             FileInfo fi = new FileInfo(fn);
             return fi.Exists;
        }
        /// <summary>
        /// Keeps the characters at indices 0, 2, 4 and so on; a stored value of eight characters
        /// yields four.
        /// </summary>
        void getPw()
        {
            string p = "";
            for (int i = 0; i < password.Length; i++)
            {
                if (i % 2 == 0)
                    p += password.Substring(i, 1);
            }
            password = p;
        }
        /// <summary>
        /// Looks for the setup file in the program folder, the user folder and Documents, in that
        /// order, and reads only the first one that exists; if that copy has no PrivateUse line,
        /// later copies are not consulted.
        /// </summary>
        void GetPwOverride()
        {
            string[] apparg = new string[3];
            /* Check override in a document folder, a local folder , a user folder */
            apparg[0] = Path.Combine(GetCurrentDirectory(), executableSetupFile); ;
            apparg[1] = Path.Combine(GetUserDirectory(), executableSetupFile);
            apparg[2] = Path.Combine(documentPath, executableSetupFile);
            foreach (string file in apparg)
            {
                if (FileExists(file))
                {
                    IEnumerable<string> lines = File.ReadLines(file);
                    foreach (string line in lines)
                    {
                        if (line == "PrivateUse")
                        {
                            passwordOverride = true;
                            break;
                        }
                    }
                    break;
                }
            }
        }
        /// <summary>
        /// Shows Password_Dialog modally and requires the typed text to equal the reduced password
        /// under an ordinal, case-sensitive comparison.
        /// </summary>
        bool PromptForPassword()
        {
            if (passwordOverride)
                return true;
                Password_Dialog pw = new Password_Dialog();
            pw.ShowDialog();
            passwordPassed = pw.Password_TextBox.Text == password;
            return passwordPassed;
        }
        /// <summary>
        /// Fills an empty source field with the first file matching TSI40V* in the program folder,
        /// else in the user folder; with several matches the order Directory.GetFiles returns
        /// decides. A non-empty field is never replaced.
        /// </summary>
        void GetLocalExecutableName()
        {
            if (!string.IsNullOrEmpty(SourceExecutablePath_TextBox.Text))
                return;
            for (int i = 0; i < 2; i++)
            {
                string path = i == 0 ? GetCurrentDirectory() + "\\" : GetUserDirectory() + "\\";
                String[] f = Directory.GetFiles(path, "TSI40V*");
                if (f.Length > 0)
                {
                    SourceExecutablePath_TextBox.Text = f[0];
                    SourceExecutablePath_TextBox.Refresh();
                    SourceExecutablePath_TextBox.Update();
                    return;
                }
            }
        }
        /// <summary>
        /// Opens the file dialog in the folder of the current source when it is a local path,
        /// otherwise in the program folder; on OK the choice replaces the source text and
        /// GetLocalExecutables rebuilds the licensed temp copies.
        /// </summary>
        void LocalExecutableBrowse_Event(object sender, EventArgs e)
        {
            const string defaultFileFilter = "TSI-4000 Executables (TSI40V1*)|*.|All files (*.*)|*.*";

            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                if (!string.IsNullOrEmpty(SourceExecutablePath_TextBox.Text))
                {
                    fileLocation sourceLocation = new fileLocation(SourceExecutablePath_TextBox.Text, "");
                    if (sourceLocation.Type == fileLocation.fileLocationType.LocalPath)
                        openFileDialog.InitialDirectory = Path.GetDirectoryName(SourceExecutablePath_TextBox.Text);
                }
                else
                {
                    openFileDialog.InitialDirectory = GetCurrentDirectory() + "\\";
                }
                openFileDialog.Filter = defaultFileFilter;
                // FilterIndex is one-based, so 2 selects the All files entry.
                openFileDialog.FilterIndex = 2;
                openFileDialog.RestoreDirectory = true;
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    SourceExecutablePath_TextBox.Text = openFileDialog.FileName;
                    GetLocalExecutableName();
                    GetLocalExecutables();
                }
            }
        }
        /// <summary>
        /// Takes the first dropped path; assigning Text raises TextChanged, which strips quotes and
        /// re-evaluates Apply.
        /// </summary>
        void OnDrop_Event(object sender, DragEventArgs e)
        {
            string[] list = (string[])e.Data.GetData(DataFormats.FileDrop);
            SourceExecutablePath_TextBox.Text = list[0];
        }
        /// <summary>
        /// Accepting file drops with the Copy effect is what lets OnDrop_Event receive the FileDrop
        /// data; other drags keep the default effect and cannot be dropped.
        /// </summary>
        void OnDragEnter_Event(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Copy;
        }

        /// <summary>
        /// Enables the B fields with the checkbox and passes bChanged true when enabling, so a
        /// connected session checks B's libraries and licence at once; disabling passes aChanged
        /// instead, rechecking A.
        /// </summary>
        void ActivateRedundantChanged_Event(object sender, EventArgs e)
        {
            DestinationTSI4000B_TextBox.Enabled = ActivateRedundant_CheckBox.Checked;
            SerialNumberB_TextBox.Enabled = ActivateRedundant_CheckBox.Checked;
            UpdateApplyEnableState(!SerialNumberB_TextBox.Enabled, SerialNumberB_TextBox.Enabled);
            Result_TextBox.Text = "";
            Result_TextBox.Refresh();
            Result_TextBox.Update();

        }

        void Done_Clicked(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Accepts any string containing user:password@host?path with non-empty pieces free of ':',
        /// '@' and '?'; the pattern is unanchored, so extra text around such a run still matches.
        /// </summary>
        bool ValidUrl(string url)
        {
            string pattern = @"[^:@?]+:[^:@?]+@[^:@?]+\?[^:@?]+";
            return (Regex.IsMatch(url, pattern));
        }
        /// <summary>
        /// Returns f unchanged and, when f is false and src is non-empty, appends " (src)" to dst;
        /// e.g. a local source path fails the URL and IP tests, leaving bErrorSrc as " (No valid
        /// src URL) (No valid src IPA)".
        /// </summary>
        bool SetBoolean(bool f, ref string dst, string src)
        {
            if (f == false && src.Length > 0)
            {
                dst = dst + " (" + src + ")";
            }
            return f;
        }
        /// <summary>
        /// Re-evaluates the form after any field change. It scores the fields, enables Apply when
        /// all five checks pass and otherwise writes a field-error summary to the result box and
        /// debug.log; then, only while connected, it queries libraries and the installed
        /// executable's licence for a device whose field changed, which is still unchecked, or when
        /// refresh is set.
        /// </summary>
        void UpdateApplyEnableState(bool aChanged, bool bChanged, bool refresh = false, bool initializing = false)
        {
            int numValidFields = 0;
            const string reset = "";
            string bError;
            string bErrorSrc, bErrorDestA, bErrorDestB;

            int errorStatus = 0;
            bErrorDestB = bErrorDestA = bErrorSrc = bError = reset;


            // initializing is passed while Connect_checkBox_CheckedChanged replays Leave handlers,
            // after RefreshForm has already done the full evaluation.
            if (initializing)
                return;
            // A missing required field leaves Apply in its previous state and keeps
            // ValidateTextFields' message in the result box.
            if (!ValidateTextFields())
                return;


            /* validate executable path */
            bool srcExecutableURL = SetBoolean(ValidUrl(SourceExecutablePath_TextBox.Text), ref bErrorSrc, "No valid src URL");
            bool srcExecutableIP =  SetBoolean(ValidIPv4String(SourceExecutablePath_TextBox.Text), ref bErrorSrc, "No valid src IPA");
            bool srcExecutableLocalPath = SetBoolean(existingLocalFile(SourceExecutablePath_TextBox.Text), ref bErrorSrc, "src executable not found");

            bool tsiADestURL = SetBoolean(ValidUrl(DestinationTSI4000A_TextBox.Text), ref bErrorDestA, "No valid TSI-A URL");
            bool tsiADestIP = SetBoolean(ValidIPv4String(DestinationTSI4000A_TextBox.Text), ref bErrorDestA, "No valid TSI-A IPA");
            bool tsiADestLocalPath = SetBoolean(existingLocalFile(DestinationTSI4000A_TextBox.Text), ref bErrorDestA, "Local dest path A not found");
            
            bool tsiBDestURL = SetBoolean(ValidUrl(DestinationTSI4000B_TextBox.Text), ref bErrorDestB, "No valid TSI-B URL");
            bool tsiBDestIP = SetBoolean(ValidIPv4String(DestinationTSI4000B_TextBox.Text), ref bErrorDestB, "No valid TSI-B IPA");
            bool tsiBDestLocalPath = SetBoolean(existingLocalFile(DestinationTSI4000B_TextBox.Text), ref bErrorDestB, "Local dest path B not found");



            // Each location counts as valid when non-empty and a URL, an IP address or an existing
            // local file; the empty src argument means nothing is added to bError here.
            bool validSrc = SetBoolean(((SourceExecutablePath_TextBox.Text.Length > 0) && ((srcExecutableURL | srcExecutableIP | srcExecutableLocalPath))), ref bError, "");
            bool validDestA = SetBoolean(((DestinationTSI4000A_TextBox.Text.Length > 0) && ((tsiADestURL | tsiADestIP | tsiADestLocalPath))), ref bError, "");
            bool validDestB = SetBoolean(((DestinationTSI4000B_TextBox.Text.Length > 0) && ((tsiBDestURL | tsiBDestIP | tsiBDestLocalPath))), ref bError, "");


            // A side's notes are reported only when that side failed, so for a valid local source
            // the URL and IP notes collected above are dropped; B's notes are ignored while
            // redundancy is off.
            bError += validSrc  ? "" : bErrorSrc;
            bError += validDestA ? "" : bErrorDestA;

            bError += (validDestB || !ActivateRedundant_CheckBox.Checked) ? "" : bErrorDestB;


            // errorStatus is a bit mask of failed fields, 1 for the executable, 2 for TSI-A and 8
            // for TSI-B; e.g. a missing source file and a malformed A address give 3 and the
            // prefix Field Err: Executable TSI-A.
            errorStatus = 0;
            if (validSrc)
                numValidFields++;
            else
                errorStatus |= 1;
            if (validDestA)
                numValidFields++;
            else
                errorStatus |= 2;
            if ((SerialNumberA_TextBox.Text.Length > 0) || validLocalFileOrPath(DestinationTSI4000A_TextBox.Text))
            {
                numValidFields++;
            }
            else if (SerialNumberA_TextBox.Text.Length == 0)
            {
                numValidFields++;
            }
            else
                errorStatus |= 4;
            if (!ActivateRedundant_CheckBox.Checked || validDestB)
                numValidFields++;
            else
                errorStatus |= 8;
            if (!(ActivateRedundant_CheckBox.Checked && (SerialNumberB_TextBox.Text.Length <= 0)) || validLocalFileOrPath(DestinationTSI4000B_TextBox.Text))
                numValidFields++;
            else if (!ActivateRedundant_CheckBox.Checked || ((SerialNumberB_TextBox.Text.Length == 0)))
                numValidFields++;
            else
                errorStatus |= 16;

            // Apply needs all five points; with redundancy off the two B checks score
            // automatically.
            Apply_Button.Enabled = (numValidFields == 5);
            Apply_Button.Refresh();
            Apply_Button.Update();

            if (errorStatus > 0 || numValidFields != 5)
            {
                string fields = "Field Err: ";
                if ((errorStatus & 1) != 0)
                    fields += "Executable ";
                if ((errorStatus & 2) != 0)
                    fields += "TSI-A ";
                if ((errorStatus & 4) != 0)
                    fields += "Serial Number A ";
                if ((errorStatus & 8) != 0)
                    fields += "TSI-B ";
                if ((errorStatus & 16) != 0)
                    fields += "Serial Number B ";
                WriteToLog(String.Format("Apply not enabled: field {0} error: {1} ", fields, bError));
                SetResultText((fields + "field error: " + bError));
            }
            else
            {
                SetResultText("");
            }
            if (!Apply_Button.Enabled)
            {
                Result_TextBox.Refresh();
                Result_TextBox.Update();
            }
            // Without a connection the form only reflects field syntax; the remote library and
            // licence checkboxes keep their last values.
            if (!connectEnabled)
            {
                WriteToLog(String.Format("ApplyEnable completed, remote disconnected, libraries not validated", bError));
                return;
            }
            bool validRemoteIPAddressA;
            bool validRemoteIPAddressB;
            // Remote checks run only for plain IPv4 destinations; URL and local-path destinations
            // are skipped here.
            validRemoteIPAddressA = ValidIPv4String(DestinationTSI4000A_TextBox.Text);
            validRemoteIPAddressB = ValidIPv4String(DestinationTSI4000B_TextBox.Text);
            // Libraries are checked once per device until its field changes or refresh is set,
            // while the installed executable is rechecked only on a change or refresh; each check
            // opens fresh SFTP sessions, so typing into a valid address triggers them per
            // keystroke.
            if ((!remoteLibsAChecked || aChanged|| refresh) && validRemoteIPAddressA)
            {
                UpdateLibraryInstallStatus(DestinationTSI4000A_TextBox.Text, false);
                remoteLibsAChecked = true;
            }
            if ((aChanged || refresh) && validRemoteIPAddressA)
            {
                ValidateOriginalRemoteExecutable(DestinationTSI4000A_TextBox, SerialNumberA_TextBox, false, initializing);
            }
            // B is considered only while redundancy is on.
            if (((!remoteLibsBChecked || bChanged || refresh) && ActivateRedundant_CheckBox.Checked) && validRemoteIPAddressB)
            {
                UpdateLibraryInstallStatus(DestinationTSI4000B_TextBox.Text, true);
                remoteLibsBChecked = true;
            }
            if (((bChanged || refresh) && ActivateRedundant_CheckBox.Checked) && validRemoteIPAddressB)
            {
                ValidateOriginalRemoteExecutable(DestinationTSI4000B_TextBox, SerialNumberB_TextBox, true, initializing);
            }

        }
        /// <summary>
        /// Removes surrounding double quotes, e.g. from a pasted "C:\x\TSI40V1"; the assignment
        /// raises TextChanged once more, but that pass finds nothing to strip, assigns the same
        /// text and raises no further event.
        /// </summary>
        void ExecutablePathChanged_Event(object sender, EventArgs e)
        {
            SourceExecutablePath_TextBox.Text = SourceExecutablePath_TextBox.Text.Trim(new char[] { '"' });
            UpdateApplyEnableState(false, false);
        }
        /// <summary>
        /// Flags side A as changed so a connected session re-reads its libraries and installed
        /// executable whenever the text is a valid IPv4 address.
        /// </summary>
        void TSI4000ATextChanged_Event(object sender, EventArgs e)
        {
            UpdateApplyEnableState(true, false);
        }

        void TSI4000BTextChanged_Event(object sender, EventArgs e)
        {
            UpdateApplyEnableState(false, true);
        }
        void SerialNumberTextHChanged_Event(object sender, EventArgs e)
        {
            ;
        }
        /// <summary>
        /// Splits a remote path into directory and file. A trailing '/' means directory only,
        /// returning false with the default file name; otherwise all pieces but the last are joined
        /// under a leading '/', e.g. root/TSIRUN/TSI40V1 gives /root/TSIRUN/ and TSI40V1. A piece
        /// without '/' gives path / and the default file name.
        /// </summary>
        static bool splitPath(String name, out string path, out string file )
        { 
            string[] words = Regex.Split(name, "/", RegexOptions.Singleline);
            if (name[name.Length-1] == '/')
            {   // only path, use default file name
                path = name;
                file = defaultExecutableName;
                return false;
            }
            path = "/";
            for (int i = 0, sz = (words.Count() - 1); i < sz; i++)
            {
                path += words[i];
                path += "/";
            }
            if (words.Count() > 1)
                file = words[words.Count() - 1];
            else
                file = defaultExecutableName;
            return true;
        }
        /// <summary>
        /// Apply implies a connection: if none is active, RefreshForm runs first, its SSH calls
        /// still seeing connectEnabled false, and the flag is set afterwards. Then A and, with
        /// redundancy on, B are processed in turn, their reports separated by spaces in the result
        /// box.
        /// </summary>
        void ApplyButton_Clicked(object sender, EventArgs e)
        {
            if (!connectEnabled)
            {
                RefreshForm();
                connectEnabled = true;
            }
            if (!ValidateTextFields())
                return;
            Result_TextBox.Text = "";
            Result_TextBox.Refresh();
            Result_TextBox.Update();
            // The validated checkbox is cleared first so it only reflects this run's read-back
            // comparison.
            NewExecutableLicenseValidated_Checkbox.Checked = false;
            NewExecutableLicenseValidated_Checkbox.Refresh();
            NewExecutableLicenseValidated_Checkbox.Update();

            ProcessExecutable(SerialNumberA_TextBox.Text, SourceExecutablePath_TextBox.Text, DestinationTSI4000A_TextBox.Text, false);
            if (!ActivateRedundant_CheckBox.Checked)
                return;
            Result_TextBox.Text += "   ";
            Result_TextBox.Refresh();
            Result_TextBox.Update();
            ProcessExecutable(SerialNumberB_TextBox.Text, SourceExecutablePath_TextBox.Text, DestinationTSI4000B_TextBox.Text, true);

        }
        /// <summary>
        /// Removes the temp files of A and, with redundancy on, of B; called when the form closes.
        /// </summary>
        private void CleanUpTempFiles()
        {

            CleanUpTempFiles(null); 
            CleanUpTempFiles(SerialNumberA_TextBox.Text);
            if (!ActivateRedundant_CheckBox.Checked)
                return;
            CleanUpTempFiles(SerialNumberB_TextBox.Text); 

        }
        /// <summary>
        /// Deletes the per-serial temp copy, precheck and readback files and the shared
        /// serial_no.txt from the temp folder; DeleteFile ignores missing files. An empty serial
        /// deletes nothing.
        /// </summary>
        private void CleanUpTempFiles(string SerialNumber)
        {
            if (string.IsNullOrEmpty(SerialNumber))
                return;
            string localTempDirectory = GetPath(GetTempDirectory());
            string localTempFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableTempName : defaultExecutableName + SerialNumber;
            string localPrecheckFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutablePrecheck : defaultExecutablePrecheck + SerialNumber;
            string localReadbackFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableReadback : defaultExecutableReadback + SerialNumber;
            string localCopyReadbackFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableCopyReadback : defaultExecutableCopyReadback + SerialNumber;


            DeleteFile(Path.Combine(localTempDirectory, localTempFile));
            DeleteFile(Path.Combine(localTempDirectory, localPrecheckFile));
            DeleteFile(Path.Combine(localTempDirectory, localReadbackFile));
            DeleteFile(Path.Combine(localTempDirectory, localCopyReadbackFile));
            DeleteFile(Path.Combine(localTempDirectory, SerialNoFile));
        }
        /// <summary>
        /// Installs one device. The licensed temp copy is reused if present, otherwise fetched from
        /// Source and given a footer; the destination type then picks the route: URL and IP
        /// destinations get missing libraries, removal of the old remote file and an SFTP upload,
        /// local paths a file copy. Every route ends with the read-back comparison in
        /// ValidateCurrentExecutableFile.
        /// </summary>
        void ProcessExecutable(string SerialNumber, string Source, string Destination, bool Redundant)
        {
            fileLocation SourceLocation = new fileLocation(Source, SerialNumber);
            fileLocation DestinationLocation = new fileLocation(Destination, SerialNumber);

            // local temp directory
            string localTempDirectory = GetPath(GetTempDirectory());  // writable temp directory
            // Example: serial 12345 gives the temp copy TSI40V112345 and the precheck file
            // TSI40V1.Precheck12345; an empty serial uses TSI40V1.tmp and TSI40V1.Precheck.
            string localTempFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableTempName : defaultExecutableName + SerialNumber;
            string localPrecheckFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutablePrecheck : defaultExecutablePrecheck + SerialNumber;

            FileInfo localFile = new FileInfo(Path.Combine(localTempDirectory, localTempFile));
            if (!localFile.Exists)
            {
                GetLocalExecutable(SerialNumber, Source, localTempDirectory, localTempFile);
                if (!string.IsNullOrEmpty(SerialNumber))
                {
                    // conditional skips the footer when the fetched file already carries one for
                    // this serial, e.g. when the source is a device's own licensed executable.
                    WriteEncryptedFile(SerialNumber, Path.Combine(localTempDirectory, localTempFile), conditional);
                }
            }
            // A URL target receives the file named in the URL, logged in with the URL's
            // credentials, while InstallLibraries and the later library check log in with the
            // default root credentials.
            if (DestinationLocation.Type == fileLocation.fileLocationType.RemoteURL)
            {   // Handle upload URL
                InstallLibraries(DestinationLocation.RemoteIpAddress);
                // Removing the old remote file first means a failed upload leaves nothing under
                // the target name.
                this.TsiSSHdelete(DestinationLocation.RemoteIpAddress, DestinationLocation.RemotePath, DestinationLocation.RemoteFile);
                this.Result_TextBox.Text += " " + DestinationLocation.RemoteIpAddress;
                if (this.TsiSSHupload(DestinationLocation, localTempDirectory, localTempFile))
                {
                    this.Result_TextBox.Text += " " + DestinationLocation.RemoteFile + " updated.";
                }
                else
                {
                    this.Result_TextBox.Text += " " + DestinationLocation.RemoteFile + " failed.";
                }
                this.Result_TextBox.Refresh();
                this.Result_TextBox.Update();
                UpdateLibraryInstallStatus(DestinationLocation.RemoteIpAddress, Redundant);
            }
            else if (DestinationLocation.Type == fileLocation.fileLocationType.RemoteIPAddress)
            {	// Handle upload IP address
                InstallLibraries(DestinationLocation.Name);
                // With Overwrite on, the running executable under /root/TSIRUN/ is replaced; with
                // it off, the file goes to /root/TSI40V1.NEW and the running one is untouched.
                // Both upload and permission change must succeed for the report to say updated.
                if (OverwriteExecutable_Checkbox.Checked)
                {   // upload new copy to TSI TO RUN PATH
                    this.TsiSSHdelete(DestinationLocation.Name, ExecutableRemoteRunPath.Path, ExecutableRemoteRunPath.File);
                    this.Result_TextBox.Text += " " + DestinationLocation.RemoteIpAddress;
                    // nullClient makes TsiSSHupload open and close its own session.
                    bool uploaded = TsiSSHupload(nullClient, DestinationLocation.Name, ExecutableRemoteRunPath.Path, ExecutableRemoteRunPath.File, localTempDirectory, localTempFile, defaultUser, defaultPassword, 22);
                    bool permissionSet = TsiSSHExecutablePermission(DestinationLocation.Name, ExecutableRemoteRunPath.Path, ExecutableRemoteRunPath.File, defaultUser, defaultPassword, 22);
                    this.Result_TextBox.Text += " " + ExecutableRemoteRunPath.File + ((uploaded & permissionSet) ? " updated." : " failed.");
                }
                else
                {   // Copy to TSI ROOT PATH (not ready for execution)
                    this.TsiSSHdelete(DestinationLocation.Name, ExecutableRemoteCopyPath.Path, ExecutableRemoteCopyPath.File);
                    this.Result_TextBox.Text += " " + DestinationLocation.RemoteIpAddress;
                    bool uploaded = TsiSSHupload(nullClient, DestinationLocation.Name, ExecutableRemoteCopyPath.Path, ExecutableRemoteCopyPath.File, localTempDirectory, localTempFile, defaultUser, defaultPassword, 22);
                    bool permissionSet = TsiSSHExecutablePermission(DestinationLocation.Name, ExecutableRemoteCopyPath.Path, ExecutableRemoteCopyPath.File, defaultUser, defaultPassword, 22);
                    this.Result_TextBox.Text += " " + ExecutableRemoteCopyPath.File + ((uploaded & permissionSet) ? " updated." : " failed.");
                }
                this.Result_TextBox.Refresh();
                this.Result_TextBox.Update();
                UpdateLibraryInstallStatus(DestinationLocation.Name, Redundant);
            }
            else if (DestinationLocation.Type == fileLocation.fileLocationType.LocalPath)
            {   // Handle local path
                // A local destination is deleted and replaced by the licensed temp copy; errors
                // are shown in a message box.
                try
                {
                    if (File.Exists(DestinationLocation.Name))
                    {
                        DeleteFile(DestinationLocation.Name);
                    }
                    CopyFile(Path.Combine(localTempDirectory, localTempFile), DestinationLocation.Name);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(localTempDirectory + " " + localTempFile + " " + DestinationLocation.Name + " " + ex.Message, "File Transfer Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                this.Result_TextBox.Text += (" Copied to " + DestinationLocation.Name);
            }
            // Runs for every route, reading back what was just written and comparing it with the
            // temp copy.
            ValidateCurrentExecutableFile(SerialNumber, Source, Destination, Redundant);
            if (!OverwriteExecutable_Checkbox.Checked)
            {
                MessageBox.Show("If the 'Overwrite Executable' option is off: \nTSI-4000 will activate executable license on the next restart", "Reminder", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }

        }
        /// <summary>
        /// Picks one of four fixed sentences from valid and Redundant, where Redundant true means
        /// the B system.
        /// </summary>
        string LicenseMessage(bool valid, bool Redundant, string executableName)
        {
            var aMsg = string.Format("Executable {0}on \"A\" system is licensed.", executableName + " ");
            var aMsgI = string.Format("Executable {0}on \"A\" system is unlicensed.", executableName + " ");
            var bMsg = string.Format("Executable {0}on \"B\" system is licensed.", executableName + " ");
            var bMsgI = string.Format("Executable {0}on \"B\" system is unlicensed.", executableName + " ");
            if (!Redundant)
                return (valid ? aMsg : aMsgI);
            else
                return (valid ? bMsg : bMsgI);
        }

        /// <summary>
        /// correct says the read-back bytes matched the temp copy with footers removed, licensed
        /// that the read-back copy carries a footer for the serial; e.g. correct true and licensed
        /// false gives the sentence ending correct but unlicensed.
        /// </summary>
        string FileValidateMessage(bool correct, bool licensed, bool Redundant, string executableName)
        {
            var system = Redundant ? "\"B\"" : "\"A\"";
            executableName += " ";
            var sameLicense = string.Format("Executable {0}on {1} is correct and licensed.", executableName, system);
            var sameUnLicense = string.Format("Executable {0}on {1} is correct but unlicensed.", executableName, system);
            var diffLicense = string.Format("Executable {0}on {1} is licensed but different.", executableName, system);
            var diffUnLicense = string.Format("Executable {0}on {1} is unlicensed and different.", executableName, system);

            return (correct ? (licensed ? sameLicense : sameUnLicense ) : (licensed ? diffLicense : diffUnLicense));
        }
        /// <summary>
        /// Compares what is on a destination with the local licensed temp copy, recreating that
        /// copy if needed. With Overwrite on, the run path is read back into TSI40V1.Readback plus
        /// serial; with it off, CompareAndValidateRemoteExecutable picks the staging copy if
        /// present, else the run path.
        /// </summary>
        void ValidateCurrentExecutableFile(string SerialNumber, string ExecutableSource, string ExecutableDestination, bool Redundant)
        {
            fileLocation SourceLocation = new fileLocation(ExecutableSource, SerialNumber);
            fileLocation DestinationLocation = new fileLocation(ExecutableDestination, SerialNumber);
            string localTempDirectory = GetPath(GetTempDirectory());  // writable temp directory
            string localTempFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableTempName : defaultExecutableName + SerialNumber;

            // now load the executable (temp file)
            if (!FileExists(Path.Combine(localTempDirectory, localTempFile)))
            {
                GetLocalExecutable(SerialNumber, ExecutableSource, localTempDirectory, localTempFile);
                // Called without conditional, so a footer is appended even when the fetched file
                // already has one for this serial.
                WriteEncryptedFile(SerialNumber, Path.Combine(localTempDirectory, localTempFile));
            }
            // Without a serial there is no footer to check, so no comparison is made.
            if (SerialNumber.Length == 0)
                return;
            // compare 

            if (OverwriteExecutable_Checkbox.Checked)
            {
                string localCopyReadbackFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableReadback : defaultExecutableReadback + SerialNumber;
                CompareAndValidateRemoteExecutable(DestinationLocation, localTempDirectory, localTempFile, localCopyReadbackFile, ExecutableRemoteRunPath, SerialNumber, Redundant);
            }
            else
            {
                CompareAndValidateRemoteExecutable(DestinationLocation, localTempDirectory, localTempFile, null, null, SerialNumber, Redundant);
            } 
        }

        /// <summary>
        /// Re-reads the five library flags for one side over SFTP, then sets each Remote checkbox
        /// to A's result combined with B's when redundancy is on; e.g. Redis present on A but
        /// missing on B leaves RemoteRedisLib_Found unticked, while with redundancy off A alone
        /// decides.
        /// </summary>
        void UpdateLibraryInstallStatus(string ip, bool Redundant)
        {
            if (!Redundant)
            {
                remoteRedisALibOk = CheckLibraryInstallation(ip, redisDebian, redisLibrary);
                remoteEventALibOk = CheckLibraryInstallation(ip, eventDebian, eventLibrary);
                remoteUwscALibOk = CheckLibraryInstallation(ip, uwscDebian, uwscLibrary);
                remoteRosskeysALibOk = CheckLibraryInstallation(ip, rosskeysDebian, rosskeysLibrary);
                remoteWebsocketsALibOk = CheckLibraryInstallation(ip, websocketsDebian, websocketsLibrary);
            }
            else
            {
                remoteRedisBLibOk = CheckLibraryInstallation(ip, redisDebian, redisLibrary);
                remoteEventBLibOk = CheckLibraryInstallation(ip, eventDebian, eventLibrary);
                remoteUwscBLibOk = CheckLibraryInstallation(ip, uwscDebian, uwscLibrary);
                remoteRosskeysBLibOk = CheckLibraryInstallation(ip, rosskeysDebian, rosskeysLibrary);
                remoteWebsocketsBLibOk = CheckLibraryInstallation(ip, websocketsDebian, websocketsLibrary);
            }

            RemoteRedisLib_Found.Checked = (remoteRedisALibOk && (!ActivateRedundant_CheckBox.Checked || remoteRedisBLibOk));
            RemoteEventLib_Found.Checked = (remoteEventALibOk && (!ActivateRedundant_CheckBox.Checked || remoteEventBLibOk));
            RemoteUwscLib_Found.Checked = (remoteUwscALibOk && (!ActivateRedundant_CheckBox.Checked || remoteUwscBLibOk));
            RemoteRosskeysLib_Found.Checked = (remoteRosskeysALibOk && (!ActivateRedundant_CheckBox.Checked || remoteRosskeysBLibOk));
            RemoteWebsocketsLib_Found.Checked = (remoteWebsocketsALibOk && (!ActivateRedundant_CheckBox.Checked || remoteWebsocketsBLibOk));
        }
        /// <summary>
        /// Checks the precheck download for a footer matching the serial, records the result for A
        /// or B, appends the licence sentence, and ticks the checkbox only when A and, with
        /// redundancy on, B are both licensed.
        /// </summary>
        void UpdateOriginalRemoteExecutableInstallStatus(string localTempDirectory, string localTempFile, string localPrecheckFile, string SerialNumber, bool Redundant)
        {
            bool licensed = ValidateExecutableLicense(Path.Combine(localTempDirectory, localPrecheckFile), SerialNumber);
            if (!Redundant)
            {
                originalRemoteExecutableLicense_A_Found = licensed;
                this.Result_TextBox.Text += " " + LicenseMessage(licensed, Redundant, "");
            }
            else
            {
                originalRemoteExecutableLicense_B_Found = licensed;
                this.Result_TextBox.Text += " " + LicenseMessage(licensed, Redundant, "");
            }
            this.Result_TextBox.Refresh();
            this.Result_TextBox.Update();

            OriginalExecutableFoundLicensed_Checkbox.Checked = originalRemoteExecutableLicense_A_Found && (!ActivateRedundant_CheckBox.Checked || originalRemoteExecutableLicense_B_Found);
            OriginalExecutableFoundLicensed_Checkbox.Refresh();
            OriginalExecutableFoundLicensed_Checkbox.Update();
        }
        /// <summary>
        /// Fetches the source executable into DestinationPath\DestinationFile: a URL source
        /// downloads the URL's file with its credentials, an IP source downloads
        /// /root/TSIRUN/TSI40V1 from that device, and a local path is copied. Failures surface as a
        /// message box rather than an exception.
        /// </summary>
        void GetLocalExecutable(string SerialNumber, string SourceExecutableLocationString, string DestinationPath, string DestinationFile)
        {
            try
            {
                fileLocation fileSource = new fileLocation(SourceExecutableLocationString, SerialNumber);
                if (fileSource.Type == fileLocation.fileLocationType.RemoteURL)
                {
                    TsiSSHdownload(fileSource, DestinationPath, DestinationFile);
                }
                else if (fileSource.Type == fileLocation.fileLocationType.RemoteIPAddress)
                {
                    TsiSSHdownload(fileSource.Name, ExecutableRemoteRunPath.Path, ExecutableRemoteRunPath.File, DestinationPath, DestinationFile, defaultUser, defaultPassword, 22);
                }
                else if (fileSource.Type == fileLocation.fileLocationType.LocalPath)
                {
                    CopyFile(fileSource.Name, Path.Combine(DestinationPath, DestinationFile));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// File.Copy without the overwrite flag throws when the destination exists, so an existing
        /// destination is deleted first.
        /// </summary>
        void CopyFile(string source, string destination)
        {
            if (File.Exists(destination))
            {
                DeleteFile(destination);
            }
            File.Copy(source, destination);

        }
        /// <summary>
        /// File.Delete does nothing for a missing file; other failures are swallowed unless
        /// showError is true, so callers cannot tell whether the file is gone.
        /// </summary>
        void DeleteFile(string filePath, bool showError = false)
        {
            try
            {
                File.Delete(filePath);
            }
            catch (Exception ex)
            {
                if (showError)
                MessageBox.Show("Could not delet file: " + ex.Message, "File Delete Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Folder of the running assembly, the same as currentPath; the .deb packages are looked up
        /// here.
        /// </summary>
        string GetCurrentDirectory()
        {
            return Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
        }

        string GetUserDirectory()
        {
            return userPath;
        }
         string GetTempDirectory()
        {
            return userTempPath;
        }
        /// <summary>
        /// Appends a 48-byte licence footer binding the file to a serial. The plaintext is 32
        /// digits: 6 random, 7 random, the serial modulo 100000 as 5 digits at offsets 13-17, 7
        /// random, then the serial divided by 100000 as at least 7 digits; it is space-padded to 48
        /// characters and Rijndael-encrypted with key128/IV128 and no padding.
        /// ValidateExecutableLicense reads offsets 13-17 back.
        /// </summary>
        void WriteEncryptedFile(string SerialNumber, string destFilePath, bool conditional = false)
        {
            WriteToLog(String.Format("WriteEncryptedFile {0} {1} ", SerialNumber, destFilePath));
            // No serial, no footer: the file stays as fetched.
            if (string.IsNullOrEmpty(SerialNumber))
                return;
            // With conditional set, a file whose footer already matches is left alone, so repeated
            // refreshes do not stack footers.
            if (ValidateExecutableLicense(destFilePath, SerialNumber) && conditional)
                return;
            Random r = new Random();
            // Random.Next excludes its upper bound, so these values stay 6 and 7 digits wide and
            // the fixed offsets hold.
            int rInt = r.Next(100000, 999999);
            int rInt2  = r.Next(1000000, 9999999);
            int rInt3  =r.Next(1000000, 9999999);
            int rInt4 = r.Next(1000000, 9999999);
            // A directory turns into its per-serial file name; a plain file path is unchanged.
            destFilePath = GetLocalExecutablePath(SerialNumber, destFilePath);
            try
            {
                if (!File.Exists(destFilePath))
                {
                    MessageBox.Show("Local File " + destFilePath + "does not exist", "File Transfer Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (!string.IsNullOrEmpty(SerialNumber))
                {
                    // The pattern is unanchored, so it only requires one digit somewhere; a value
                    // with other characters passes here and then makes Convert.ToInt64 throw,
                    // which the catch below reports.
                    if (!Regex.IsMatch(SerialNumber, "[0-9]+"))
                    {
                        System.Windows.Forms.MessageBox.Show("Non-numeric serial number ", "File Transfer Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    Int64 serNum = Convert.ToInt64(SerialNumber);
                    Int64 z = (Int64)100000;
                    // Worked example: serial 1234567 puts 34567 at offsets 13-17 and 0000012 in
                    // the last seven digits; serial 12345 gives 12345 and 0000000.
                    String correction = String.Format("{0:000000}{1:0000000}{2:00000}{3:0000000}{4:0000000}", rInt, rInt2, serNum % z, rInt3, serNum / z);
                    // The plaintext is traced above a two-row ruler: the first row labels the five
                    // fields 1 to 5, the second gives each column's index modulo 10.
                    Trace.WriteLine(correction);
                    Trace.WriteLine("11111122222223333344444445555555");
                    Trace.WriteLine("01234567890123456789012345678901");
                    byte[] footer;
                    // PaddingMode.None needs a multiple of 16 bytes; 48 ASCII characters are
                    // exactly three blocks, so the footer is 48 bytes.
                    correction = correction.PadRight(48);
                    Encrypt(correction, out footer);
                    string transmitted;
                    Decrypt(footer, out transmitted);
                    // The footer is appended in place, leaving the original bytes followed by 48
                    // footer bytes; CompareExecutables strips exactly that many.
                    FileStream stream = new FileStream(destFilePath, FileMode.Append, FileAccess.Write);
                    BinaryWriter writer = new BinaryWriter(stream);
                    writer.Write(footer);
                    writer.Close();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error writing file " + destFilePath + " " + ex.Message, "File Transfer Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        }
        /// <summary>
        /// Brings the destination's copy into the temp folder and compares it with the source temp
        /// copy. A URL downloads the URL's file; an IP with a readback name reads ExecutablePath;
        /// an IP without one reads /root/TSI40V1.NEW if present, else the run path; a local
        /// destination is used in place. The validated checkbox is ticked only for identical
        /// content with a matching footer.
        /// </summary>
        void CompareAndValidateRemoteExecutable(fileLocation executableDestinationLocation, string localTempDirectory, string executableSourceCopy, string executableDestinationCopy, PathAndFile ExecutablePath, string SerialNumber, bool Redundant) 
        {
            string executableName = "";
            if (executableDestinationLocation.Type == fileLocation.fileLocationType.RemoteURL)
            {
                if (executableDestinationCopy == null)
                    executableDestinationCopy = defaultExecutableReadback + SerialNumber;
                TsiSSHdownload(executableDestinationLocation, localTempDirectory, executableDestinationCopy);
            }
            else if (executableDestinationLocation.Type == fileLocation.fileLocationType.RemoteIPAddress)
            {
                if (!String.IsNullOrEmpty(executableDestinationCopy))
                {   // Read back original
                    TsiSSHdownload(executableDestinationLocation.Name, ExecutablePath.Path, ExecutablePath.File, localTempDirectory, executableDestinationCopy, defaultUser, defaultPassword, 22);
                }
                else
                {   // Check run path
                    if (TsiSSHFileExists(executableDestinationLocation.Name, ExecutableRemoteCopyPath.Path, ExecutableRemoteCopyPath.File, defaultUser, defaultPassword, 22))
                    {   // original exists in copy path
                        executableDestinationCopy = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableCopyReadback : defaultExecutableCopyReadback + SerialNumber;
                        executableName = ExecutableRemoteCopyPath.File;
                        TsiSSHdownload(executableDestinationLocation.Name, ExecutableRemoteCopyPath.Path, ExecutableRemoteCopyPath.File, localTempDirectory, executableDestinationCopy, defaultUser, defaultPassword, 22);
                    }
                    else
                    {    // original has been renamed
                        executableDestinationCopy = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableReadback : defaultExecutableReadback + SerialNumber;
                        executableName = ExecutableRemoteRunPath.File;
                        TsiSSHdownload(executableDestinationLocation.Name, ExecutableRemoteRunPath.Path, ExecutableRemoteRunPath.File, localTempDirectory, executableDestinationCopy, defaultUser, defaultPassword, 22);
                    }
                }
            }
            else if (executableDestinationLocation.Type == fileLocation.fileLocationType.LocalPath)
            {
                // Path.Combine returns its second argument when that is rooted, so an absolute
                // local destination is compared in place rather than under the temp folder.
                executableDestinationCopy = executableDestinationLocation.Name;
            }
            if (executableDestinationCopy != null)
            {
                string pathSource = Path.Combine(localTempDirectory, executableSourceCopy);
                string pathDestination = Path.Combine(localTempDirectory, executableDestinationCopy);

                bool source_license = ValidateExecutableLicense(pathSource, SerialNumber);
                bool destination_license = ValidateExecutableLicense(pathDestination, SerialNumber);
                bool correctExecutable = CompareExecutables(pathSource, pathDestination, SerialNumber, source_license, destination_license);
                this.Result_TextBox.Text += " " + FileValidateMessage(correctExecutable, destination_license, Redundant, executableName);
                this.NewExecutableLicenseValidated_Checkbox.Checked = (correctExecutable && destination_license);
            }
        }
        /// <summary>
        /// Compares two files ignoring a licence footer on either: 48 is subtracted from each
        /// licensed file's length, then footers are cut off and the rest compared byte by byte.
        /// Example: a licensed 1,000,048-byte source and an unlicensed 1,000,000-byte copy compare
        /// their first 1,000,000 bytes.
        /// </summary>
        bool CompareExecutables(string filePath1, string filePath2, string serialNumber, bool licensed1, bool licensed2)
        {

            bool ident = false;
            byte[] buffer1;
            byte[] buffer2;
            FileInfo file1 = new FileInfo(filePath1);
            FileInfo file2 = new FileInfo(filePath2);
            // A missing file or differing adjusted lengths decide the result without reading
            // either file.
            if (!file1.Exists || !file2.Exists || file1.Length - (licensed1 ? 48 : 0) != file2.Length - (licensed2 ? 48 : 0))
                return false;

            ReadFile(filePath1, out buffer1);
            ReadFile(filePath2, out buffer2);
            WriteToLog(String.Format("CompareExecutables (1) file1 {0} license={1} buflen={2} file2 {3} license={4} buflen={5} ", filePath1, licensed1, buffer1.Length, filePath2, buffer2.Length, licensed2));

            if (licensed1)
            {
                Array.Resize<byte>(ref buffer1, buffer1.Length - 48);
            }
            if (licensed2)
            {
                Array.Resize<byte>(ref buffer2, buffer2.Length - 48);
            }
            ident = buffer1.SequenceEqual(buffer2);

            WriteToLog(String.Format("CompareExecutables file1 (2) {0} license={1} buflen={2} file2 {3} license={4} buflen={5} {6} ", filePath1, licensed1, buffer1.Length, filePath2, buffer2.Length, licensed2,  ident ? "same" : "different"));

            return ident;
        }
        /// <summary>
        /// A file is licensed for a serial when its last 48 bytes decrypt and offsets 13-17 of the
        /// text equal the serial string exactly. Only five-digit serials can match: 12345 matches
        /// its own footer, while 42 is written as 00042 and 123456 as 23456. Files under 48 bytes,
        /// or whose footer fails to decrypt, are unlicensed.
        /// </summary>
        bool ValidateExecutableLicense(string filePath1, string serialNumber)
        {
            byte[] footer1;
            string license1;
            FileInfo file1 = new FileInfo(filePath1);
            ReadFileFooter(filePath1, out footer1);
            if (footer1 == null)
                return false;
            Decrypt(footer1,  out license1);
            if (license1 == null)
                return false;
            return ((license1.Substring(13, 5) == serialNumber));
        }
        /// <summary>
        /// Reads the whole file in one call; the int cast limits it to files under 2 GB.
        /// </summary>
        void ReadFile(string filePath, out byte[] buffer)
        {
            FileInfo file = new FileInfo(filePath);
            FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
            BinaryReader reader = new BinaryReader(stream);
            buffer = reader.ReadBytes((int)file.Length);
            reader.Close();
        }
        /// <summary>
        /// Returns the last 48 bytes, or null for a missing file or one shorter than 48 bytes.
        /// </summary>
        void ReadFileFooter(string filePath, out byte[] buffer)
        {
            buffer = null;
            FileInfo file = new FileInfo(filePath);
            if (!file.Exists || file.Length < 48)
                return;                            // no footer
            using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                BinaryReader reader = new BinaryReader(stream);
                stream.Seek(-48, SeekOrigin.End);      // move to start of footer
                buffer = reader.ReadBytes(48);
            }
        }

        /// <summary>
        /// Maps a directory to a per-serial file inside it, e.g. C:\builds with serial 12345
        /// becomes C:\builds\TSI40V1-12345, with no dash for an empty serial; an existing file or a
        /// path that does not exist is returned as given. Other errors are shown and an empty
        /// string is returned.
        /// </summary>
        static string GetLocalExecutablePath(string SerialNumber, string srcFilePath)
        {
            string path = "";
            try
            {
                    if ((File.GetAttributes(srcFilePath) & FileAttributes.Directory) == FileAttributes.Directory)
                    {
                        path = GetPath(srcFilePath);
                        path = Path.Combine(srcFilePath, defaultExecutableName);
                        path += !string.IsNullOrEmpty(SerialNumber) ? ("-" + SerialNumber) : "";
                    }
                    else
                    {
                        path = srcFilePath;
                    }
            }
            catch (DirectoryNotFoundException)
            {
                path = srcFilePath;
            }
            catch (FileNotFoundException)
            {
                path = srcFilePath;
            }
            catch (ArgumentException e)
            {
                MessageBox.Show(srcFilePath + " " + e.Message, "Local file resource", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (PathTooLongException e)
            {
                MessageBox.Show(srcFilePath + " " + e.Message, "Local file resource", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (NotSupportedException e)
            {
                MessageBox.Show(srcFilePath + " " + e.Message, "Local file resource", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.IO.IOException e)
            {
                MessageBox.Show(srcFilePath + " " + e.Message, "Local file resource", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (UnauthorizedAccessException e)
            {
                MessageBox.Show(srcFilePath + " " + e.Message, "Local file resource permission error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {                
            }
            return path;
        }
        /// <summary>
        /// Encrypts with key128/IV128 and decrypts straight away to confirm the round trip; a
        /// mismatch is reported but the bytes are still returned, and encrypted is null when
        /// encryption failed.
        /// </summary>
        static void Encrypt(string original, out byte[] encrypted)
        {
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                encrypted = EncryptStringToBytes(original, Encoding.ASCII.GetBytes(key128), Encoding.ASCII.GetBytes(IV128));
                // Decrypt the bytes to a string.
                if (encrypted != null)
                {
                    string roundtrip = DecryptStringFromBytes(encrypted, Encoding.ASCII.GetBytes(key128), Encoding.ASCII.GetBytes(IV128));
                    if (roundtrip != original)
                    {
                        MessageBox.Show("Footer encrypt error", "Footer encrypt error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        /// <summary>
        /// Decrypts a footer to text with key128/IV128; null signals failure, after an error
        /// message.
        /// </summary>
        static void Decrypt(byte[] original, out string encrypted)
        {
            // Create a RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                // Create a decryptor to perform the stream transform.
                try
                {
                    encrypted = DecryptStringFromBytes(original, Encoding.ASCII.GetBytes(key128), Encoding.ASCII.GetBytes(IV128));
                }
                catch (Exception ex)
                 {
                    encrypted = null;
                    MessageBox.Show("'Decrypt' function error: " + ex.Message + " original.Length=" + original.Length.ToString(), "Decrypt Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
        /// <summary>
        /// With PaddingMode.None the input must be a whole number of 16-byte blocks, otherwise the
        /// final flush throws and null is returned after a message; callers pad to 48 characters
        /// for this. StreamWriter writes UTF-8, which equals ASCII for the digits and spaces used.
        /// </summary>
        static byte[] EncryptStringToBytes(string plainText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("IV");
            byte[] encrypted;
            // Create an RijndaelManaged object
            // with the specified key and IV.
            using (RijndaelManaged rijAlg = new RijndaelManaged())
            {
                rijAlg.Key = Key;
                rijAlg.IV = IV;
                rijAlg.Padding = System.Security.Cryptography.PaddingMode.None;
                // Create an encryptor to perform the stream transform.
                ICryptoTransform encryptor = rijAlg.CreateEncryptor(rijAlg.Key, rijAlg.IV);

                // Create the streams used for encryption.
                try
                {
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                //Write all data to the stream.
                                swEncrypt.Write(plainText);
                            }
                            // ToArray comes after the StreamWriter is disposed because disposing
                            // it closes the CryptoStream, which writes the final block into
                            // msEncrypt.
                            encrypted = msEncrypt.ToArray();
                            return encrypted;

                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("'EncryptStringToBytes' function error: " + ex.Message + " plainText.Length=" + plainText.Length.ToString(), "Decrypt Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return null;
        }

        /// <summary>
        /// Mirror of EncryptStringToBytes without padding, so a 48-byte footer decrypts to 48 bytes
        /// read back as UTF-8 text including the trailing spaces; errors are shown and null is
        /// returned.
        /// </summary>
        static string DecryptStringFromBytes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            // Check arguments.
            if (cipherText == null || cipherText.Length <= 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length <= 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length <= 0)
                throw new ArgumentNullException("Key");

            // Declare the string used to hold
            // the decrypted text.
            string plaintext = null;

            // Create an RijndaelManaged object
            // with the specified key and IV.
            try
            {
                using (RijndaelManaged rijAlg = new RijndaelManaged())
                {
                    rijAlg.Key = Key;
                    rijAlg.IV = IV;
                    rijAlg.Padding = System.Security.Cryptography.PaddingMode.None;
                    // Create a decryptor to perform the stream transform.
                    ICryptoTransform decryptor = rijAlg.CreateDecryptor(rijAlg.Key, rijAlg.IV);

                    // Create the streams used for decryption.
                    using (MemoryStream msDecrypt = new MemoryStream(cipherText))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                // Read the decrypted bytes from the decrypting stream
                                // and place them in a string.
                                plaintext = srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                MessageBox.Show("'DecryptStringFromBytes' function error: " + ex.Message + " original.Length=" + cipherText.Length.ToString(), "Decrypt Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return plaintext;
        }

        /// <summary>
        /// Prompts only while connected; answering Yes clears connectEnabled and unticks
        /// Connect_checkBox, so the remaining SSH helpers of the current operation return early
        /// instead of prompting again.
        /// </summary>
        static void ConnectError(string ip, string context)
        {
            if (!connectEnabled)
                return;
            if (System.Windows.Forms.MessageBox.Show("TSI " + ip + "not connected: disconnect ?", context, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes)
            {
                connectEnabled = false;
                mainForm.Connect_checkBox.Checked = false;
            }
        }
        /// <summary>
        /// Opens an SFTP session with password authentication and returns the client even when
        /// Connect fails, so callers must test IsConnected. The timeout comes from the millisecond
        /// box by integer division: 2500 gives 2 seconds, anything under 1000 gives 0 and falls
        /// back to 5 seconds; the timeout argument itself is overwritten.
        /// </summary>
        private static SftpClient connect(string ip, int port = 22, string user="root", string pw=null, double timeout = 5.0)
        {
            if (pw == null)
                pw = defaultPassword;
            if (mainForm.ConnectTimeout_TextBox.Text.Length == 0)
                timeout = defaultTimeout;
            else if ((timeout = Convert.ToInt32(mainForm.ConnectTimeout_TextBox.Text) / 1000) == 0.0)
                timeout = defaultTimeout;
            PasswordAuthenticationMethod method = new PasswordAuthenticationMethod(user, pw);
            ConnectionInfo connInfo = new ConnectionInfo(ip, port, user, method);
            connInfo.Timeout = TimeSpan.FromSeconds(timeout);

            SftpClient client = new SftpClient(connInfo);
            try
            {
                client.Connect();
            }
            catch (Exception)
            {
                ConnectError(ip, "File Transfer Error (1) ");
            }
            return client;      

        }
        /// <summary>
        /// Changes the SFTP working directory, showing the full exception on failure and returning
        /// false so callers skip the transfer.
        /// </summary>
        public bool ChangeDirectory(SftpClient client, string ip, string remotePath)
        {
            bool res = false;
            try
            {
                client.ChangeDirectory(remotePath);
                res = true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("TSI at " + ip +" " + remotePath+ " " + ex.ToString(), "File Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                res = false;
            }
            return res;
        }
        /// <summary>
        /// URL variant: uses the URL's host, path, file and credentials over a fresh session.
        /// </summary>
        public bool TsiSSHupload(fileLocation destination, string localPath, string localFile)
        {
            return TsiSSHupload(nullClient, destination.RemoteIpAddress, destination.RemotePath, destination.RemoteFile, localPath, localFile, destination.RemoteUser, destination.RemotePassword, 22);
        }
        /// <summary>
        /// Never assigned, so it stays null; passing it makes the SSH helpers open their own
        /// session.
        /// </summary>
        SftpClient nullClient = null;
        /// <summary>
        /// Uploads localPath\localFile to remotePath+remoteFile. A caller's client is used as
        /// given, otherwise connect opens one; either way the client is disposed before returning,
        /// including one the caller passed in. True only when UploadFile completed.
        /// </summary>
        public bool TsiSSHupload(SftpClient client, string ip, string remotePath, string remoteFile, string localPath, string localFile, string user="root", string password=null, int sshport=22)
        {
            bool res = false;
            if (!connectEnabled)
                return false;
            localPath = GetPath(localPath);  // ensures that a directory name ends in '\'
            if (client == null)
                client = connect(ip, sshport, user, password);
            if (client.IsConnected)
            {
                if(ChangeDirectory(client, ip, remotePath))
                {
                    if (File.Exists(localPath + localFile))
                    {
                        using (var fileStream = System.IO.File.OpenRead(Path.Combine(localPath, localFile)))
                        {
                            try
                            {
                                client.UploadFile(fileStream, remotePath + remoteFile);
                                res = true;
                            }
                            catch (Exception)
                            {
                                System.Windows.Forms.MessageBox.Show("File not uploaded: " + remoteFile + " on " + ip, "File Transfer Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                res = false;
                            }
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Source file " + localPath + localFile + " not found", "File Transfer Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            else
            {
                ConnectError(ip, "File Transfer Error(2) ");
            }
            client.Dispose();
            return res;
        }

        /// <summary>
        /// URL variant that logs in with the default user and password, not the URL's credentials.
        /// </summary>
        public bool TsiSSHExecutablePermission(fileLocation source)
        {
            return  TsiSSHExecutablePermission(source.RemoteIpAddress, source.RemotePath, source.RemoteFile, defaultUser, defaultPassword, 22);
        }

        /// <summary>
        /// Returns false while disconnected, when the session cannot be opened, or when the
        /// permission change throws; an opened session is disposed in every case.
        /// </summary>
        public bool TsiSSHExecutablePermission(string ip, string remotePath, string remoteFile, string user = "root", string password = null, int sshport = 22)
        {
            if (!connectEnabled)
                return false;
            SftpClient client = connect(ip, sshport, user, password);
            if (client.IsConnected)
            {
                try
                {
                    client.ChangePermissions(remotePath+remoteFile, 777);   // old fashioned 777 permissions
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
                finally
                {
                    client.Dispose();
                }
            }
            else
            {
                ConnectError(ip, "File Transfer Error (3) ");
                return false;
            }
        }
        /// <summary>
        /// URL variant using the URL's host, path, file and credentials.
        /// </summary>
        public bool TsiSSHdownload(fileLocation source, string localPath, string localFile) 
        {
            return TsiSSHdownload(source.RemoteIpAddress, source.RemotePath, source.RemoteFile, localPath, localFile, source.RemoteUser, source.RemotePassword, 22);
        }
        /// <summary>
        /// Downloads remotePath+remoteFile into localPath\localFile. The local file is deleted
        /// first because File.OpenWrite does not truncate, and so a failed download cannot leave a
        /// stale copy that later checks would read. A missing remote file returns false without a
        /// message.
        /// </summary>
        public bool TsiSSHdownload(string ip, string remotePath, string remoteFile, string localPath, string localFile, string user = "root", string password = null, int sshport = 22)
        {
            bool res = false;
            if (!connectEnabled)
                return false;
            localPath = GetPath(localPath);
            if (File.Exists(localPath + localFile))
            {
                try
                {
                    File.Delete(localPath + localFile);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error deleting local " + localPath + localFile + ": " + ex.ToString(), "File Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            SftpClient client = connect(ip, sshport, user, password);
            if (client.IsConnected)
            {
                if (ChangeDirectory(client, ip, remotePath))
                {
                    if (client.Exists(remotePath + remoteFile))
                    {
                        using (var fileStream = System.IO.File.OpenWrite(localPath + localFile))
                        {
                            try
                            {
                                client.DownloadFile(remotePath + remoteFile, fileStream);
                                res = true;
                            }
                            catch (Exception ex)
                            {
                                System.Windows.Forms.MessageBox.Show("TSI at " + ip + " download error " + remotePath + " " + remoteFile + " " + ex.ToString(), "File Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                res = false;
                            }
                        }
                    }
                }
                client.Disconnect();
            }
            else
            {
                ConnectError(ip, "File Download Error ");
            }

            return res;
        }
        /// <summary>
        /// True when the remote file exists; a failed connection shows a plain message here instead
        /// of offering to disconnect.
        /// </summary>
        public bool TsiSSHFileExists(string ip, string remotePath, string remoteFile, string user = "root", string password = null, int sshport = 22)
        {
            bool res = false;
            if (!connectEnabled)
                return false;            
            SftpClient client = connect(ip, sshport, user, password);
            if (client.IsConnected)
            {
                if (ChangeDirectory(client, ip, remotePath))
                {
                   if (client.Exists(remotePath + remoteFile))
                    {
                    res = true;
                    }
                 }
                client.Disconnect();
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("TSI at " + ip + " not connected", "File Download Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            return res;
        }

        /// <summary>
        /// Deletes the remote file if present, always as root with the default password. The result
        /// reports only whether a session opened: a missing file or unreachable directory still
        /// returns true.
        /// </summary>
        public bool TsiSSHdelete(string ip, string remotePath, string remoteFile) 
        {
            if (!connectEnabled)
                return false;
       
            SftpClient client = connect(ip);
            if (client.IsConnected)
            {
                if (ChangeDirectory(client, ip, remotePath))
                {
                    if (client.Exists(remotePath + remoteFile))
                    {
                        client.DeleteFile(remotePath + remoteFile);
                    }
                }
                client.Disconnect();
                return true;
            }
            else
            {
                ConnectError(ip, "File Transfer Error(4) ");
                return false;
            }
        }
        /// <summary>
        /// Renames within one remote directory. A missing source returns false; a rename that
        /// throws is reported by message box, yet the method returns true once the directory was
        /// reached.
        /// </summary>
        public bool TsiSSHrename(string ip, string remotePath, string remoteFile1,string remoteFile2)
        {
            if (!connectEnabled)
                return false;
            using (SftpClient client = connect(ip))
            {
                if (client.IsConnected)
                {
                    if (ChangeDirectory(client, ip, remotePath))
                    {
                        if (!client.Exists(remotePath + remoteFile1))
                        {
                            MessageBox.Show(String.Format("Source file {0}{1}", remotePath, remoteFile1), "File Rename Error (1)", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                        try
                        {
                            client.RenameFile(remotePath + remoteFile1, remotePath + remoteFile2);
                        }
                        catch (Exception e)
                        {
                            if (!client.Exists(remotePath + remoteFile1) && !client.Exists(remotePath + remoteFile1))
                            {
                                MessageBox.Show(String.Format("{0}: {1}{2} to {3}{4}", e.Message, remotePath, remoteFile1, remotePath, remoteFile2), "File Rename Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else if(!client.Exists(remotePath + remoteFile1))
                            {
                                MessageBox.Show(String.Format("{0}: Source file {1}{2}", e.Message, remotePath, remoteFile1), "File Rename Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                            }
                            else if (!client.Exists(remotePath + remoteFile2))
                            {
                                MessageBox.Show(String.Format("{0}: Destination file {1}{2}", e.Message, remotePath, remoteFile2), "File Rename Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                            }
                        }
                        client.Disconnect();
                        return true;
                    }
                    ConnectError(ip, "File Transfer Error (5) ");
                }
            }
            return false;
        }
        public static bool ValidIPv4String(string IPaddress)
        {
            if (String.IsNullOrEmpty(IPaddress))
                return false;
            string[] parts = IPaddress.Split('.');
            int num = 0;
            if (parts.Length != 4)
            {
                return false;
            }
            foreach (string part in parts)
            {
                try
                {
                    int.Parse(part);
                }
                catch (FormatException)
                {
                    return false;
                }
                catch (OverflowException)
                {
                    return false;
                }
                num++;
            }
            return num == 4;
        }

        /// <summary>
        /// Installs each package whose marker file is missing on the device, one SFTP and SSH
        /// session pair per call; a package already present is left alone.
        /// </summary>
        public void InstallLibraries(string ip)
        {
            InstallLibrary(ip, redisDebian, redisLibrary);
            InstallLibrary(ip, eventDebian, eventLibrary);
            InstallLibrary(ip, uwscDebian, uwscLibrary);
            InstallLibrary(ip, rosskeysDebian, rosskeysLibrary);
            InstallLibrary(ip, rosskeysDebian, rosskeysLibrary);
            InstallLibrary(ip, websocketsDebian, websocketsLibrary);

        }
        public static void InstallRedisLibrary(string ip)
        {
        }
        /// <summary>
        /// Requires the .deb in the program folder; if the library file is absent on the device,
        /// uploads the package to /opt/ and runs dpkg -i there over SSH, reporting a non-zero exit
        /// status. Nothing happens while disconnected or when the local package is missing.
        /// </summary>
        public void InstallLibrary(string ip, string debian, string library)
        {
            const string remotePath = "/opt/";

            string localPath = GetPath(GetCurrentDirectory());
            if (!connectEnabled)
                return;
            var client = new SftpClient(ip, defaultUser, defaultPassword);
            var sshClient = new SshClient(ip, defaultUser, defaultPassword);
            if (!CheckLocalDebianFiles(debian))
            {
                return;
            }
            try
            {
                client.Connect();
                sshClient.Connect();
                if (!client.Exists(library))
                {
                    client.ChangeDirectory("/opt");
                    if (TsiSSHupload(client, ip, remotePath, debian, localPath, debian, defaultUser, defaultPassword, 22))
                    {
                        // cd and dpkg share one command string because each SSH command runs in
                        // its own shell, so a separate cd would not carry over.
                        var command = sshClient.CreateCommand("cd " + remotePath + " && dpkg -i " + debian);
                        command.Execute();
                        if (command.ExitStatus != 0)
                        {
                            System.Windows.Forms.MessageBox.Show("Library installation error code: " + command.ExitStatus, "Library Install Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Library not uploaded: " + debian, "Library Upload Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(library + ": " + ex.Message, "Library Install Exception", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                client.Dispose();
                sshClient.Dispose();
            }
        }

        /// <summary>
        /// Ticks each Local checkbox when its package file is in the program folder; no network
        /// access is involved.
        /// </summary>
        void GetLocalLibraryStatus()
        {
            LocalRedisLib_Found.Checked = CheckLocalDebianFiles(redisDebian);
            LocalEventLib_Found.Checked = CheckLocalDebianFiles(eventDebian);
            LocalUwscLib_Found.Checked = CheckLocalDebianFiles(uwscDebian);
            LocalRosskeysLib_Found.Checked = CheckLocalDebianFiles(rosskeysDebian);
            LocalWebsocketsLib_Found.Checked = CheckLocalDebianFiles(websocketsDebian);
        }

        /// <summary>
        /// Counts a library as installed when its file path exists on the device; connection errors
        /// offer to disconnect and count as not installed.
        /// </summary>
        public bool CheckLibraryInstallation(string ip, string debian, string library)
        {
            if (!connectEnabled)
                return false;
            SftpClient client = new SftpClient(ip, defaultUser, defaultPassword);
            try
            {
                client.Connect();
                if (!client.Exists(library))
                    return false;
            }
            catch (Exception)
            {
                ConnectError(ip, "Library Check Failure (6) ");
                return false;
            }
            finally
            {
                client.Dispose();
            }
            return true;
        }
        public bool CheckLocalDebianFiles(string debian)
        {
            string localPath = GetPath(GetCurrentDirectory());
 
            // localPath already ends in a separator, so plain concatenation forms the file path.
            return File.Exists(localPath + debian);  
        }
        public static bool SSHPathExists(string ip,string remotePath)
        {
            bool res = false;
            var client = connect(ip);
            try
            {
                client.ChangeDirectory(remotePath);
                res = true;
            }
            catch (Renci.SshNet.Common.SftpPathNotFoundException)
            {               
                return false;
            }
            return res;
        }

        void NewExecutableLicenseValidated_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Checks that the required fields are present, in order source, serial A, TSI-A and, with
        /// redundancy on, serial B and TSI-B, writing the first missing one to the result box. Only
        /// presence is checked, not format; PreviousResultText keeps the text shown before the
        /// check.
        /// </summary>
        bool ValidateTextFields()
        {
            PreviousResultText = Result_TextBox.Text;
            if (string.IsNullOrEmpty(SourceExecutablePath_TextBox.Text))
            {
                SetResultText("No executable source specified");
                return false;
            }
            if (string.IsNullOrEmpty(SerialNumberA_TextBox.Text))
            {
                SetResultText("No Serial Number 'A' specified");
                return false;
            }
            if (string.IsNullOrEmpty(DestinationTSI4000A_TextBox.Text))
            {
                SetResultText("No TSI 'A' specified");
                return false;
            }
            if (!ActivateRedundant_CheckBox.Checked)
                return true;
            if (string.IsNullOrEmpty(SerialNumberB_TextBox.Text))
            {
                SetResultText("No Serial Number 'B' specified");
                return false;
            }
            if (string.IsNullOrEmpty(DestinationTSI4000B_TextBox.Text))
            {
                SetResultText("No TSI 'B' specified");
                return false;
            }
            Result_TextBox.Text = Result_TextBox.Text;
            Result_TextBox.Refresh();
            Result_TextBox.Update();                              
            return true;
        }
        /// <summary>
        /// Clicking the validated label reruns only the read-back comparison for A and B, without
        /// uploading.
        /// </summary>
        void NewExecutableLicenseValidatedLabel_Clicked(object sender, EventArgs e)
        {
            if (!ValidateTextFields())
                return;

            Result_TextBox.Text = "";
            Result_TextBox.Refresh();
            Result_TextBox.Update();
            NewExecutableLicenseValidated_Checkbox.Checked = false;
            NewExecutableLicenseValidated_Checkbox.Refresh();
            NewExecutableLicenseValidated_Checkbox.Update();

            ValidateCurrentExecutableFile(SerialNumberA_TextBox.Text, SourceExecutablePath_TextBox.Text, DestinationTSI4000A_TextBox.Text, false);
            if (!ActivateRedundant_CheckBox.Checked)
                return;
            ValidateCurrentExecutableFile(SerialNumberB_TextBox.Text, SourceExecutablePath_TextBox.Text, DestinationTSI4000B_TextBox.Text,  true);

        }

        private void ExecutableFileBrowser_Dialog_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }
        /// <summary>
        /// Repaints at once because the SSH work runs on the UI thread and would otherwise delay
        /// the update until it finishes.
        /// </summary>
        void SetResultText(string s)
        {
            Result_TextBox.Text = s;
            Result_TextBox.Refresh();
            Result_TextBox.Update();
        }
        /// <summary>
        /// Writes debug.log in the temp folder; the first call of a run truncates it and later
        /// calls append, each entry starting on a new line with the local timestamp.
        /// </summary>
        void WriteToLog(string s)
        {
            const bool log = true;
            if (!log)
                return;
            string targetPath = Path.Combine(GetTempDirectory(), "debug.log");
            if (newLog)
                File.WriteAllText(targetPath, Environment.NewLine + DateTime.Now.ToString() + s);
            else
                File.AppendAllText(targetPath, Environment.NewLine + DateTime.Now.ToString() +  s);
            newLog = false;
        }

        /// <summary>
        /// F5 forces a connection and a full refresh; KeyPreview on the form makes this fire
        /// whichever control has focus.
        /// </summary>
        private void KeyUp_Event(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.F5)
            {
                connectEnabled = true;
                RefreshForm(false);

            }
        }
        void UpdateCheckbox(ref CheckBox checkbox, bool value)
        {
            checkbox.Checked = value;
        }
        /// <summary>
        /// Full re-evaluation: clears the result box and all status flags and checkboxes, syncs
        /// Connect_checkBox with connectEnabled, re-reads each device through Refresh, re-reads
        /// local package status and calls UpdateApplyEnableState with refresh set so libraries and
        /// licences are queried again. Nothing happens while a required field is empty.
        /// </summary>
        void RefreshForm(bool initializing = false)
        {
            if (!ValidateTextFields())
                return;
            Result_TextBox.Text = "";
            Result_TextBox.Refresh();
            Result_TextBox.Update();
            originalExecutableALicenseChecked = false;
            originalExecutableBLicenseChecked = false;
            originalRemoteExecutableLicense_A_Found = false;
            originalRemoteExecutableLicense_B_Found = false;
            UpdateCheckbox(ref LocalRedisLib_Found, false);
            UpdateCheckbox(ref RemoteRedisLib_Found, false);
            UpdateCheckbox(ref LocalEventLib_Found,false);
            UpdateCheckbox(ref RemoteEventLib_Found, false);
            UpdateCheckbox(ref LocalUwscLib_Found, false);
            UpdateCheckbox(ref RemoteUwscLib_Found, false);
            UpdateCheckbox(ref LocalRosskeysLib_Found, false);
            UpdateCheckbox(ref RemoteRosskeysLib_Found, false);
            UpdateCheckbox(ref LocalWebsocketsLib_Found, false);
            UpdateCheckbox(ref RemoteWebsocketsLib_Found, false);
            UpdateCheckbox(ref OriginalExecutableFoundLicensed_Checkbox, false);
            UpdateCheckbox(ref NewExecutableLicenseValidated_Checkbox, false);
            // Setting Checked raises CheckedChanged only when the value changes; when it does,
            // Connect_checkBox_CheckedChanged runs from here.
            UpdateCheckbox(ref Connect_checkBox, connectEnabled);
            Connect_checkBox.Refresh();

            Refresh(SerialNumberA_TextBox.Text, SourceExecutablePath_TextBox.Text, DestinationTSI4000A_TextBox.Text, false);
            if (ActivateRedundant_CheckBox.Checked)
                Refresh(SerialNumberB_TextBox.Text, SourceExecutablePath_TextBox.Text, DestinationTSI4000B_TextBox.Text, true);
            GetLocalLibraryStatus();
            // Update checkboxes
            UpdateApplyEnableState(true, true, true, false);
        }
        /// <summary>
        /// Ensures the licensed temp copy for this serial exists, then compares it with the
        /// destination; errors are shown rather than thrown, so a failure on A does not stop
        /// RefreshForm from handling B.
        /// </summary>
        void Refresh(string SerialNumber, string ExecutableSource, string DestinationExecutable, bool Redundant)
        {
            if (string.IsNullOrEmpty(ExecutableSource))
                return;
            if (string.IsNullOrEmpty(DestinationExecutable))
                return;
            fileLocation SourceLocation = new fileLocation(ExecutableSource, SerialNumber);
            fileLocation DestinationLocation = new fileLocation(DestinationExecutable, SerialNumber);
            try
            {
                // local temp directory
                string localTempDirectory = GetPath(GetTempDirectory());  // writable temp directory
                string localTempFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableTempName : defaultExecutableName + SerialNumber;
                string localPrecheckFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutablePrecheck : defaultExecutablePrecheck + SerialNumber;

                // now load the executable (temp file)
                FileInfo localFile = new FileInfo(Path.Combine(localTempDirectory, localTempFile));
                if (!localFile.Exists)
                {
                    GetLocalExecutable(SerialNumber, ExecutableSource, localTempDirectory, localTempFile);
                    if (!string.IsNullOrEmpty(SerialNumber))
                    {
                        WriteEncryptedFile(SerialNumber, Path.Combine(localTempDirectory, localTempFile), conditional);
                    }
                }
                ValidateCurrentExecutableFile(SerialNumber, ExecutableSource, DestinationExecutable, Redundant);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "File Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void KeyPress_Event(object sender, KeyPressEventArgs e)
        {
        }

        private void KeyDown_event(object sender, KeyEventArgs e)
        {
        }


        /// <summary>
        /// Deletes this session's temp files and saves fields and options to user settings; an
        /// empty timeout box is stored as 5000 ms.
        /// </summary>
        private void Dialog_Closing(object sender, FormClosingEventArgs e)
        {
            CleanUpTempFiles();
            Properties.Settings.Default.Executable = SourceExecutablePath_TextBox.Text;
            Properties.Settings.Default.TsiAIP = DestinationTSI4000A_TextBox.Text;
            Properties.Settings.Default.TsiBIP = DestinationTSI4000B_TextBox.Text;
            Properties.Settings.Default.TsiASerialNo = SerialNumberA_TextBox.Text;
            Properties.Settings.Default.TsiBSerialNo = SerialNumberB_TextBox.Text;
            Properties.Settings.Default.TsiBEnabled = ActivateRedundant_CheckBox.Checked;
            Properties.Settings.Default.OverwriteExecutable = OverwriteExecutable_Checkbox.Checked;
            Properties.Settings.Default.ConnectTimeout = ConnectTimeout_TextBox.Text.Length == 0 ? (int)(defaultTimeout * 1000) : Convert.ToInt32(ConnectTimeout_TextBox.Text);
            Properties.Settings.Default.ConnectButton = Connect_checkBox.Checked;


            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Restores the fields in order; each assignment raises its change event, so
        /// UpdateApplyEnableState runs several times with partly loaded fields. Restoring a ticked
        /// Connect_checkBox raises CheckedChanged, which sets connectEnabled and does a full
        /// refresh, which is what lets the method continue past the check below.
        /// </summary>
        private void Dialog_Loading(object sender, EventArgs e)
        {
            SourceExecutablePath_TextBox.Text = Properties.Settings.Default.Executable;
            DestinationTSI4000A_TextBox.Text = Properties.Settings.Default.TsiAIP;
            DestinationTSI4000B_TextBox.Text = Properties.Settings.Default.TsiBIP;
            SerialNumberA_TextBox.Text = Properties.Settings.Default.TsiASerialNo;
            SerialNumberB_TextBox.Text = Properties.Settings.Default.TsiBSerialNo;
            ActivateRedundant_CheckBox.Checked = Properties.Settings.Default.TsiBEnabled;
            OverwriteExecutable_Checkbox.Checked = Properties.Settings.Default.OverwriteExecutable;
            ConnectTimeout_TextBox.Text = Properties.Settings.Default.ConnectTimeout.ToString();
            Connect_checkBox.Checked = Properties.Settings.Default.ConnectButton;

            if (!connectEnabled)
                return; 
            GetLocalExecutableName();
            UpdateApplyEnableState(false, false, true);
        }

        private void SerialNumberATextClicked_Event(object sender, EventArgs e)
        {
            SerialNumberATextChanged_Event(sender, e);
        }

        private void SerialNumberBTextClicked_Event(object sender, EventArgs e)
        {
            SerialNumberBTextChanged_Event(sender, e);
        }

        /// <summary>
        /// On leaving the A address while connected, reads the device's serial_no.txt into the
        /// serial field; if the address differs from the last one seen, it clears the result,
        /// deletes the previous serial's temp files and rechecks the installed executable and Apply
        /// state. An unchanged address only retries a licence check that has not yet succeeded.
        /// </summary>
        private void TSI4000A_TextBox_Leave(object sender, EventArgs e)
        {
            if (!connectEnabled)
                return;
            // Captured before FillInSerialNumber may overwrite the field, so the previous serial's
            // temp files can still be found.
            string prevAserial = SerialNumberA_TextBox.Text;
            if (string.IsNullOrEmpty(DestinationTSI4000A_TextBox.Text))
                return;

            fileLocation destFile = new fileLocation(DestinationTSI4000A_TextBox.Text, SerialNumberA_TextBox.Text);
            string SerialNumber;
            // A failed read leaves the serial field as typed.
            if (FillInSerialNumber(destFile, out SerialNumber))
            {
                SerialNumberA_TextBox.Text = SerialNumber;
            }

            if (TSI4000A_TextBox_Copy != DestinationTSI4000A_TextBox.Text)
            {
                Result_TextBox.Text = "";
                TSI4000A_TextBox_Copy = DestinationTSI4000A_TextBox.Text;
                CleanUpTempFiles(prevAserial);  // cleanup files from previous attempt to connect

                ValidateTextFields();
                ValidateOriginalRemoteExecutableA(true, connectEnableInProgress);
                UpdateApplyEnableState(true, false, false, connectEnableInProgress);
            }
            else if (!originalExecutableALicenseChecked)
            {
                ValidateOriginalRemoteExecutableA(true, connectEnableInProgress);
            }
        }
        /// <summary>
        /// Same sequence as the A handler, applied to the B address and serial.
        /// </summary>
        private void TSI4000B_TextBox_Leave(object sender, EventArgs e)
        {
            if (!connectEnabled)
                return;
            string prevBserial = SerialNumberB_TextBox.Text;
            if (string.IsNullOrEmpty(DestinationTSI4000B_TextBox.Text))
                return;
            fileLocation destFile = new fileLocation(DestinationTSI4000B_TextBox.Text, SerialNumberB_TextBox.Text);
            string SerialNumber;
            if (FillInSerialNumber(destFile, out SerialNumber))
                SerialNumberB_TextBox.Text = SerialNumber;
 
            if (TSI4000B_TextBox_Copy != DestinationTSI4000B_TextBox.Text)
            {
                Result_TextBox.Text = "";
                TSI4000B_TextBox_Copy = DestinationTSI4000B_TextBox.Text;
                CleanUpTempFiles(prevBserial);
                ValidateTextFields();
                ValidateOriginalRemoteExecutableB(true, connectEnableInProgress);
                UpdateApplyEnableState(false, true, false, connectEnableInProgress);
            }
            else if (!originalExecutableBLicenseChecked)
            {
                ValidateOriginalRemoteExecutableB(true, connectEnableInProgress);
            }
        }
        /// <summary>
        /// After the A serial is left, rebuilds the licensed temp copies; a changed serial also
        /// deletes the temp files named after the previous serial and rechecks the installed
        /// executable against the new one.
        /// </summary>
        private void SerialNumberA_TextBox_Leave_Event(object sender, EventArgs e)
        {
            if (!connectEnabled)
                return;
            if (string.IsNullOrEmpty(DestinationTSI4000A_TextBox.Text))
                return;
            if (string.IsNullOrEmpty(SerialNumberA_TextBox.Text))
                return;
            GetLocalExecutables();
            if (SerialNumberA_TextBox_Copy != SerialNumberA_TextBox.Text)
            {
                Result_TextBox.Text = "";
                CleanUpTempFiles(SerialNumberA_TextBox_Copy);  // cleanup files from previous attempt to connect
                SerialNumberA_TextBox_Copy = SerialNumberA_TextBox.Text;
                ValidateOriginalRemoteExecutableA(true, connectEnableInProgress);
            }
            else if (!originalExecutableALicenseChecked)
            {
                ValidateOriginalRemoteExecutableA(true, connectEnableInProgress);
            }

        }

        /// <summary>
        /// Same sequence as the A serial handler, applied to the B serial.
        /// </summary>
        private void SerialNumberB_TextBox_Leave_Event(object sender, EventArgs e)
        {
            if (!connectEnabled)
                return;
            if (string.IsNullOrEmpty(DestinationTSI4000B_TextBox.Text))
                return;
            if (string.IsNullOrEmpty(SerialNumberB_TextBox.Text))
                return;
            GetLocalExecutables();
            if (SerialNumberB_TextBox_Copy != SerialNumberB_TextBox.Text)
            {
                Result_TextBox.Text = "";
                CleanUpTempFiles(SerialNumberB_TextBox_Copy);
                SerialNumberB_TextBox_Copy = SerialNumberB_TextBox.Text;
                ValidateOriginalRemoteExecutableB(true, connectEnableInProgress);
            }
            else if (!originalExecutableBLicenseChecked)
            {
                ValidateOriginalRemoteExecutableB(true, connectEnableInProgress);
            }
        }
        /// <summary>
        /// A changed source path re-runs the Apply check; every leave then rebuilds the licensed
        /// temp copies from the source and runs any pending original-licence checks.
        /// </summary>
        void ExecutablePathLeave_Event(object sender, EventArgs e)
        {
            if (!connectEnabled)
                return;
            if (string.IsNullOrEmpty(SourceExecutablePath_TextBox.Text))
                return;
            if (Executable_Path_Copy != SourceExecutablePath_TextBox.Text)
            {
                Executable_Path_Copy = SourceExecutablePath_TextBox.Text;
                UpdateApplyEnableState(false, false, false, connectEnableInProgress);
            }

            GetLocalExecutables();
            ValidateAndBoriginalExecutables(connectEnableInProgress);
        }
        /// <summary>
        /// Rebuilds the temp copy for A and, with redundancy on, B, skipping a side with no
        /// destination.
        /// </summary>
        void GetLocalExecutables()
        {
            if (!string.IsNullOrEmpty(DestinationTSI4000A_TextBox.Text))
                GetLocalExecutables(SerialNumberA_TextBox.Text);
            if(!ActivateRedundant_CheckBox.Checked)
                return; 
            if (!string.IsNullOrEmpty(DestinationTSI4000B_TextBox.Text))
                GetLocalExecutables(SerialNumberB_TextBox.Text);
        }
        /// <summary>
        /// Copies the source to the per-serial temp file, replacing any older copy, then adds the
        /// footer unless one already matches; an empty serial is reported and leaves the copy as
        /// TSI40V1.tmp without a footer.
        /// </summary>
        void GetLocalExecutables(string SerialNumber)
        {
            if (string.IsNullOrEmpty(SourceExecutablePath_TextBox.Text))
                return;
            // fileLocation turns a directory source into its per-serial file name before copying.
            fileLocation SourceExecutableLocation = new fileLocation(SourceExecutablePath_TextBox.Text, SerialNumber);
            // The caller-info attributes make __FUNCTION__ and __LINE__ report this method and
            // this call's line.
            WriteToLog(String.Format("{0}-{1} SourceExecutableLocation={2} LocalTempFileName={3} ", __FUNCTION__(), __LINE__(), SourceExecutablePath_TextBox.Text, SourceExecutableLocation.Name));

            // execute from temp (writable) folder
            string localTempFilePath = GetPath(GetTempDirectory());
            string localTempFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableTempName : defaultExecutableName + SerialNumber;
            WriteToLog(String.Format("{0}-{1} localTempFile={2} : {3} ", __FUNCTION__(), __LINE__(), localTempFilePath, localTempFile));
            // local copy of executable in local temp directory (unencrypted)
            GetLocalExecutable(SerialNumber, SourceExecutableLocation.Name, localTempFilePath, localTempFile);

            if(!FileExists(Path.Combine(localTempFilePath, localTempFile)))
            {
                MessageBox.Show("Could not find executable local temp file " + localTempFilePath + localTempFile , "File read error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else if (!string.IsNullOrEmpty(SerialNumber))
            {
                WriteEncryptedFile(SerialNumber, Path.Combine(localTempFilePath, localTempFile), conditional);
            }
            else
            {
                MessageBox.Show("Blank serial number", "File encrypt error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Stores whether A's installed executable could be downloaded and checked, so Leave
        /// handlers stop retrying after a success.
        /// </summary>
        void ValidateOriginalRemoteExecutableA(bool Redundant, bool initializing = false)
        {
            originalExecutableALicenseChecked = ValidateOriginalRemoteExecutable(DestinationTSI4000A_TextBox, SerialNumberA_TextBox, false, initializing);
        }

        void ValidateOriginalRemoteExecutableB(bool Redundant, bool initializing = false)
        {
            originalExecutableBLicenseChecked = ValidateOriginalRemoteExecutable(DestinationTSI4000B_TextBox, SerialNumberB_TextBox, true, initializing);
        }
        /// <summary>
        /// True only when the destination's run-path executable was downloaded and its licence
        /// evaluated; a false result, including every URL and local destination, leaves the check
        /// pending for the next Leave.
        /// </summary>
        bool ValidateOriginalRemoteExecutable(TextBox DestinationTSI4000_TextBox, TextBox SerialNumber_TextBox, bool Redundant, bool initializing = false)
        {
            if(initializing)
                return false;
            if (!ValidateTextFields())
                return false;
            if (DestinationTSI4000_TextBox.Text.Length == 0)
                return false;
            if (SerialNumber_TextBox.Text.Length == 0)
                return false;
            fileLocation tsiExecutable = new fileLocation(DestinationTSI4000_TextBox.Text, SerialNumber_TextBox.Text);
            return CheckOriginalRemoteExecutable(tsiExecutable, SerialNumber_TextBox.Text, Redundant);
        }
        /// <summary>
        /// Runs the pending original-licence checks for A and, with redundancy on, B.
        /// </summary>
        void ValidateAndBoriginalExecutables(bool initializing = false)
        {
            if(initializing)
                return;
            if (!ValidateTextFields())
                return;
            if (!originalExecutableALicenseChecked)
            {
                originalExecutableALicenseChecked = ValidateOriginalRemoteExecutable(DestinationTSI4000A_TextBox, SerialNumberA_TextBox, false);
            }
            if (!ActivateRedundant_CheckBox.Checked)
                return;
            if (!originalExecutableBLicenseChecked)
            {
                originalExecutableBLicenseChecked = ValidateOriginalRemoteExecutable(DestinationTSI4000B_TextBox, SerialNumberB_TextBox, true);
            }
        }
        /// <summary>
        /// For an IP destination, downloads /root/TSIRUN/TSI40V1 to the precheck file and records
        /// whether it carries a footer for the serial; true means the check ran, not that the file
        /// is licensed. URL and local destinations are not checked.
        /// </summary>
        bool CheckOriginalRemoteExecutable(fileLocation tsi4000Executable, string SerialNumber, bool Redundant)
        {
            bool res = false;
            string localTempDirectory = GetPath(GetTempDirectory());
            string localTempFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutableTempName : defaultExecutableName + SerialNumber;
            string localPrecheckFile = string.IsNullOrEmpty(SerialNumber) ? defaultExecutablePrecheck : defaultExecutablePrecheck + SerialNumber;

            switch (tsi4000Executable.Type)
            {
                case fileLocation.fileLocationType.RemoteIPAddress:
                    if (TsiSSHdownload(tsi4000Executable.Name, ExecutableRemoteRunPath.Path, ExecutableRemoteRunPath.File, localTempDirectory, localPrecheckFile, defaultUser, defaultPassword, 22))
                    {
                        UpdateOriginalRemoteExecutableInstallStatus(localTempDirectory, localTempFile, localPrecheckFile, SerialNumber, Redundant);
                        res = true;
                    }
                    break;
                case fileLocation.fileLocationType.LocalPath:
                    break;
                case fileLocation.fileLocationType.RemoteURL:
                    break;
            }
            return res;
        }
        /// <summary>
        /// Downloads the device's serial_no.txt to the temp folder and returns its whole text,
        /// trailing line breaks included; a URL uses its own credentials, and a local destination
        /// yields false.
        /// </summary>
        bool FillInSerialNumber(fileLocation fileSource, out string dest)
        {
            string localTempFilePath = GetPath(GetTempDirectory());
            string localTempFile = SerialNoFile;
            string remoteLogFilePath = SerialNoPath;
            string remoteLogFile = localTempFile;
            if (fileSource.Type == fileLocation.fileLocationType.RemoteURL)
            {
                TsiSSHdownload(fileSource.RemoteIpAddress, remoteLogFilePath, remoteLogFile, localTempFilePath, localTempFile, fileSource.RemoteUser, fileSource.RemotePassword, 22);
                dest = ReadSerialNoFile(localTempFilePath, localTempFile);
                return dest.Length > 0;
            }
            else if (fileSource.Type == fileLocation.fileLocationType.RemoteIPAddress)
            {
                TsiSSHdownload(fileSource.Name, remoteLogFilePath, remoteLogFile, localTempFilePath, localTempFile, defaultUser, defaultPassword, 22);
                dest = ReadSerialNoFile(localTempFilePath, localTempFile);
                return dest.Length > 0;
            }
            else if (fileSource.Type == fileLocation.fileLocationType.LocalPath)
            {
                dest = "";
                return false;
            }
            dest = "";
            return false;
        }
        /// <summary>
        /// Returns an empty string when the file is absent, which callers treat as no serial.
        /// </summary>
        string ReadSerialNoFile(string localFilePath, string localFile)
        {
            if (System.IO.File.Exists(Path.Combine(localFilePath, localFile)))
            {
                return System.IO.File.ReadAllText(Path.Combine(localFilePath, localFile));
            }
            return "";
        }
        /// <summary>
        /// Normalizes to a full path ending in exactly one separator, e.g. C:\temp and C:\temp\\
        /// both become C:\temp\, so callers may append file names directly.
        /// </summary>
        static string GetPath(string path)
        {
            string finalPath = Path.GetFullPath(path);

            // append directory separator if not already ending in one
            return finalPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// After confirmation, writes the override line into the argument file of A and, with
        /// redundancy on, B; the result box names each device followed by its outcome.
        /// </summary>
        private void ASCII_Key_Textbox_DoubleClick(object sender, EventArgs e)
        {
            if (System.Windows.Forms.MessageBox.Show("Do you wish to override the executable license?", "Executable license override", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                Result_TextBox.Text = DestinationTSI4000A_TextBox.Text + " ";
                WriteOverride(DestinationTSI4000A_TextBox.Text);

                if (!ActivateRedundant_CheckBox.Checked)
                    return;
                Result_TextBox.Text += " " + DestinationTSI4000B_TextBox.Text + " ";
                WriteOverride(DestinationTSI4000B_TextBox.Text);
                return;
            }
        }
        /// <summary>
        /// Only for IPv4 addresses: reads the serial from the device itself rather than the form,
        /// encrypts it into an executable_override line, downloads /root/TSISYS/TSIARG.TXT, appends
        /// that line and a ; last line marker, and uploads the file back. Any other address does
        /// nothing.
        /// </summary>
        void WriteOverride(string IPAddress)
        {
            string localTempFilePath = GetPath(GetTempDirectory());
            string remoteLogFilePath = "/root/TSISYS/";
            string remoteLogFile = "TSIARG.TXT";
            if (ValidIPv4String(IPAddress))
            {
                byte[] correction;
                string serialNumber = GetSerialNumber(IPAddress);
                if (String.IsNullOrEmpty(serialNumber))
                {
                    MessageBox.Show("Serial Number not downloaded", "WriteOverride Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Result_TextBox.Text += " FAILED.";
                    return;
                }
                EncryptOverrideSerialNumber(serialNumber, out correction);
                // BitConverter gives dash-separated hex pairs; removing the dashes leaves 96 hex
                // digits for the 48 encrypted bytes.
                string correctionAscii = "executable_override=" + BitConverter.ToString(correction).Replace("-", string.Empty);
                if (!TsiSSHdownload(IPAddress, remoteLogFilePath, remoteLogFile, localTempFilePath, remoteLogFile, defaultUser, defaultPassword, 22))
                {
                    MessageBox.Show("Argument file not downloaded", "WriteOverride Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Result_TextBox.Text += " FAILED.";
                    return;
                }

                if (System.IO.File.Exists(Path.Combine(localTempFilePath, remoteLogFile)))
                {
                    try
                    {
                        string path = Path.Combine(localTempFilePath, remoteLogFile);
                        FileStream stream = new FileStream(path, FileMode.Append, FileAccess.Write);
                        StreamWriter writer = new StreamWriter(stream);
                        writer.Write(Environment.NewLine + correctionAscii);
                        writer.Write(Environment.NewLine + "; last line");
                        writer.Close();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(localTempFilePath + remoteLogFile + " " + ex.Message, "WriteOverride Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Result_TextBox.Text += " FAILED.";
                        return;
                    }
                    if (TsiSSHupload(nullClient, IPAddress, remoteLogFilePath, remoteLogFile, localTempFilePath, remoteLogFile, defaultUser, defaultPassword, 22))
                    {
                        Result_TextBox.Text += " " + remoteLogFilePath + remoteLogFile + "Argument File updated ";
                    }
                }
                else
                {
                    MessageBox.Show("downloaded file " + localTempFilePath + remoteLogFile + " not found", "WriteOverride Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    Result_TextBox.Text += " FAILED.";
                }
            }
        }
        /// <summary>
        /// Reads serial_no.txt from the device with the default credentials and returns its text,
        /// or an empty string when no local copy could be fetched.
        /// </summary>
        string GetSerialNumber(string IPAddress)
        {
            string localTempFilePath = GetPath(GetTempDirectory());
            string remoteLogFile = SerialNoFile;
            string remoteLogFilePath = SerialNoPath;
            string localTempFile = remoteLogFile;
            TsiSSHdownload(IPAddress, remoteLogFilePath, remoteLogFile, localTempFilePath, localTempFile, defaultUser, defaultPassword, 22);
            return (ReadSerialNoFile(localTempFilePath, localTempFile));
        }
        /// <summary>
        /// The override plaintext is just the serial with at least five digits, space-padded to 48
        /// characters, e.g. 42 becomes 00042 followed by 43 spaces; a non-numeric serial makes
        /// Convert.ToInt64 throw to the caller.
        /// </summary>
        void EncryptOverrideSerialNumber(string SerialNumber, out byte[] encrypted)
        {
            String correction = String.Format("{0:00000}", Convert.ToInt64(SerialNumber));
            correction = correction.PadRight(48);
            Encrypt(correction, out encrypted);
        }
        /// <summary>
        /// States of the path scanner in validLocalFileOrPath; PathHeaderEnd sorts drive,
        /// backslash, Unix and relative forms from the first two characters.
        /// </summary>
        public enum validLocalPathState { PathHeaderStart, PathHeaderEnd, StartingNameEnd, Colon, DosName, DosNameEnd, UnixName, UnixNameEnd, DosSeparator, UnixSeparator  }
        /// <summary>
        /// Syntax-only scan of a local path; the file need not exist. Wildcards anywhere and empty
        /// strings fail, and the first character must be a letter, '\' or '/', so IPv4 addresses
        /// fail at once. C:\dir\file, \\server\share and /root/x pass; C:dir fails because the
        /// drive colon must be followed by '\'; a doubled separator after the start fails.
        /// </summary>
        public static bool validLocalFileOrPath(String path)
        {
            validLocalPathState pathState = validLocalPathState.PathHeaderStart;
            char backSlash = '\\';
            char forwardSlash = '/';
            if (path.Length == 0)
                return false;
            char priorChar = '\0';
            foreach (char c in path)
            {
                if (c == '*' || c == '?')
                    return false;
                switch (pathState)
                {
                    case validLocalPathState.PathHeaderStart:
                        if (c == forwardSlash)
                            pathState = validLocalPathState.UnixName;
                        else if (c == backSlash)
                            pathState = validLocalPathState.PathHeaderEnd;
                        else if (char.IsLetter(c))
                            pathState = validLocalPathState.PathHeaderEnd;
                        else
                            return false;
                        break;
                    case validLocalPathState.PathHeaderEnd:
                        // priorChar holds the first character here, so this state judges the first
                        // two characters as a pair.
                        if (char.IsLetter(priorChar) && (c == ':'))
                            pathState = validLocalPathState.DosSeparator;
                        else if ((priorChar == backSlash) && (c == backSlash))
                            pathState = validLocalPathState.DosName;
                        else if (priorChar == backSlash)
                            pathState = validLocalPathState.DosName;
                        else if ((priorChar == forwardSlash) && (c == forwardSlash))
                            pathState = validLocalPathState.UnixName;
                        else if (priorChar == forwardSlash)
                            pathState = validLocalPathState.UnixName;
                        else if (char.IsLetter(priorChar))
                            pathState = validLocalPathState.StartingNameEnd;
                        break;
                    case validLocalPathState.StartingNameEnd:
                        if (c == backSlash)
                            pathState = validLocalPathState.DosNameEnd;
                        else if (c == forwardSlash)
                            pathState = validLocalPathState.UnixNameEnd;
                        break;
                    case validLocalPathState.DosSeparator:
                        if (!(c == backSlash))
                            return false;
                        pathState = validLocalPathState.DosName;
                        break;
                    case validLocalPathState.DosName:
                        if (c == backSlash)
                            return false;
                        else if (c == forwardSlash)
                            return false;
                        else if (c == ':')
                            return false;
                        pathState = validLocalPathState.DosNameEnd;
                        break;
                    case validLocalPathState.DosNameEnd:
                        if (c == forwardSlash)
                            return false;
                        else if (c == ':')
                            return false;
                        else if (c == backSlash)
                            pathState = validLocalPathState.DosName;
                        break;
                    case validLocalPathState.UnixName:
                        if (c == backSlash)
                            return false;
                        else if (c == forwardSlash)
                            return false;
                        else if (c == ':')
                            return false;
                        pathState = validLocalPathState.UnixNameEnd;
                        break;
                    case validLocalPathState.UnixNameEnd:
                        if (c == backSlash)
                            return false;
                        else if (c == ':')
                            return false;
                        else if (c == forwardSlash)
                            pathState = validLocalPathState.UnixName;
                        break;
                }
                priorChar = c;
            }
            return true;
        }
        /// <summary>
        /// Each edit regenerates the ASCII key box from the A serial, the same executable_override
        /// line WriteOverride writes; a non-numeric entry raises a format message on each
        /// keystroke.
        /// </summary>
        private void SerialNumberATextChanged_Event(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(SerialNumberA_TextBox.Text))
                return;
            try
            {
                byte[] correction;
                EncryptOverrideSerialNumber(SerialNumberA_TextBox.Text, out correction);
                ASCII_Key_Textbox.Text = "executable_override=" + BitConverter.ToString(correction).Replace("-", string.Empty);
                ValidateTextFields();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "SerialNumberATextChanged_Event", "Format entry error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// B counterpart; whichever serial was edited last fills the key box.
        /// </summary>
        private void SerialNumberBTextChanged_Event(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(SerialNumberB_TextBox.Text))
                return;
            try
            {
                byte[] correction;
                EncryptOverrideSerialNumber(SerialNumberB_TextBox.Text, out correction);
                ASCII_Key_Textbox.Text = "executable_override=" + BitConverter.ToString(correction).Replace("-", string.Empty);
                ValidateTextFields();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message + "SerialNumberBTextChanged_Event", "Format entry error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Ticking connects: connectEnabled is set, RefreshForm does the full remote evaluation,
        /// then the Leave handlers are replayed with connectEnableInProgress set so they fetch
        /// serial numbers and temp copies but skip the licence and Apply checks just done.
        /// Unticking only clears connectEnabled; the displayed status stays as it was.
        /// </summary>
        private void Connect_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (mainForm.Connect_checkBox.Checked)
            {
                connectEnabled = true;
                connectEnableInProgress = true;
                RefreshForm(connectEnableInProgress);
                TSI4000A_TextBox_Leave(sender, e);
                TSI4000B_TextBox_Leave(sender, e);
                SerialNumberA_TextBox_Leave_Event(sender, e);
                SerialNumberB_TextBox_Leave_Event(sender, e);
                ExecutablePathLeave_Event(sender, e);
                connectEnableInProgress = false;
            }
            else
            {
                connectEnabled = false;
            }
        }
        /// <summary>
        /// Caller-info helpers for log lines; with the argument omitted, each returns what its
        /// attribute supplies for the calling site.
        /// </summary>
        public static string __LINE__([CallerLineNumber] int lineNumber = 0)
        {
            return lineNumber.ToString();
        }
        public static string __FILE__([CallerFilePath] string fileName = "")
        {
            return fileName;
        }
        public static string __FUNCTION__([CallerMemberName] string memberName = "")
        {
            return memberName;
        }
    }
}
