/*
 * Helpers for the tests: Gui starts the program's window on an STA thread, finds controls by name
 * and raises their protected On* methods by reflection. It also builds .deb packages and random
 * executables. Device runs a python3 process that serves a folder as a device at a given address
 * and serial number. MessageBoxes answers the program's modal boxes from a UI-thread timer and
 * records each one. The assembly attribute turns off parallel runs, because all tests share
 * ProgramDir, the saved settings and the loopback addresses.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TSI_4000_Executable_Installer.Tests
{
    // Opens the program's window as a user starts it, behind the password gate, and drives its controls
    static class Gui
    {
        public static readonly string ProgramDir = Path.GetDirectoryName(typeof(MainForm).Assembly.Location);
        /// <summary>
        /// Index-matched with Libraries: Debians[i] is the package that installs Libraries[i].
        /// </summary>
        public static readonly string[] Debians = { "tsi-libhiredis-0.13.deb", "libevent-2.0-5_2.0.16-stable-1ubuntu0.2_amd64.deb", "tsi-libuwsc-1.0.deb", "tsi-librosskeys-1.0.deb", "tsi-libwebsockets-1.0.19.deb" };
        public static readonly string[] Libraries = { "/usr/local/lib/libhiredis.so", "/usr/lib/libevent-2.0.so.5", "/usr/local/lib/libuwsc.so.3.3.5", "/usr/local/lib/librosskeys.a", "/usr/local/lib/libwebsockets.so.19" };

        // Runs a test on a UI thread of its own, as the program's Main does
        public static void Run(Action body)
        {
            Exception error = null;
            var thread = new Thread(() => { try { body(); } catch (Exception e) { error = e; } });
            // WinForms needs a single-threaded apartment, as Main's [STAThread] gives it.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            // Rethrowing through ExceptionDispatchInfo keeps the original stack trace, and the
            // test fails on its own thread.
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
        }

        // Opens the window as below, answers its message boxes, and closes it at the end as the user does
        public static void Window(Action<MainForm, MessageBoxes> body)
        {
            Run(() =>
            {
                using (var form = Open())
                using (var boxes = new MessageBoxes())
                    try
                    {
                        body(form, boxes);
                    }
                    finally
                    {
                        // Closing in finally runs the form's close handling even when an assertion
                        // inside body fails.
                        form.Close();
                    }
            });
        }

        // A fresh start of the program, with the override file beside it; settings as saved last unless reset
        public static MainForm Open(bool resetSettings = true)
        {
            File.WriteAllText(Path.Combine(ProgramDir, "ExecutableInstallerSetup.txt"), "PrivateUse");
            // Reruns MainForm's static constructor, so static state from an earlier test does not
            // carry into this window.
            typeof(MainForm).TypeInitializer.Invoke(null, null);
            if (resetSettings)
                DefaultSettings();
            var form = new MainForm();
            form.Show();
            // Processes the messages queued by Show, so load and shown handlers have run before
            // the test touches controls.
            Application.DoEvents();
            return form;
        }

        public static System.Configuration.ApplicationSettingsBase SavedSettings
        {
            // Settings.Default is reached by reflection, giving the tests read and write access to
            // the saved settings object.
            get { return (System.Configuration.ApplicationSettingsBase)typeof(MainForm).Assembly.GetType("TSI_4000_Executable_Installer.Properties.Settings").GetProperty("Default").GetValue(null); }
        }

        // The settings of a first start (Reset() doesn't bring them back under Mono)
        static void DefaultSettings()
        {
            foreach (System.Configuration.SettingsProperty property in SavedSettings.Properties)
                SavedSettings[property.Name] = System.ComponentModel.TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString((string)property.DefaultValue);
        }

        public static T Get<T>(this Form form, string name) where T : Control
        {
            // The Controls indexer searches only the form's direct children; an unknown name gives
            // null.
            return (T)form.Controls[name];
        }

        public static string Text(this Form form, string name)
        {
            return form.Controls[name].Text;
        }

        public static bool Checked(this Form form, string name)
        {
            return form.Get<CheckBox>(name).Checked;
        }

        public static void Type(this Form form, string name, string text)
        {
            form.Controls[name].Text = text;
            // The form's field validation runs on leaving a field, so Type raises OnLeave after
            // setting the text.
            Raise(form.Controls[name], "OnLeave", EventArgs.Empty);
        }

        // Raises an event of a control as the user's mouse or keyboard does
        public static void Raise(Control control, string onEvent, EventArgs e)
        {
            // Looks up the protected On* method on the control's runtime type and calls it with e,
            // bypassing real input.
            control.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        public static void UseDebians(int count)
        {
            for (int i = 0; i < Debians.Length; i++)
            {
                string beside = Path.Combine(ProgramDir, Debians[i]);
                // The first count packages are copied beside the program and the rest are deleted,
                // so each test sets exactly which ones are present.
                if (i < count)
                    File.Copy(Package(Debians[i], Libraries[i]), beside, true);
                else
                    File.Delete(beside);
            }
        }

        // A small package holding one library file, as made with dpkg-deb
        static string Package(string name, string library)
        {
            string folder = Path.Combine(Path.GetTempPath(), "tsi-test-debs");
            string deb = Path.Combine(folder, name);
            // Built packages are cached in the temp folder and reused on later calls and runs.
            if (File.Exists(deb))
                return deb;
            string tree = Path.Combine(folder, Path.GetFileNameWithoutExtension(name));
            Directory.CreateDirectory(Path.Combine(tree, "DEBIAN"));
            // Concatenated instead of using Path.Combine, because the library path is absolute and
            // Combine would drop the tree.
            Directory.CreateDirectory(tree + Path.GetDirectoryName(library));
            File.WriteAllText(tree + library, name);
            File.WriteAllText(Path.Combine(tree, "DEBIAN", "control"),
                "Package: " + Path.GetFileNameWithoutExtension(name).Replace('_', '-').ToLower() + "\nVersion: 1.0\nArchitecture: all\nMaintainer: test <test@localhost>\nDescription: test library\n");
            Command("dpkg-deb", "--build \"" + tree + "\" \"" + deb + "\"");
            return deb;
        }

        public static string Command(string program, string arguments)
        {
            using (var process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                // Standard output is read to the end before waiting, so a full pipe cannot stall
                // the child; a nonzero exit fails the test.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output.Trim();
            }
        }

        static readonly Random random = new Random();

        // A new executable of random bytes, unlicensed
        public static string NewExecutable()
        {
            // Each call gets its own GUID folder, so the file can always be named TSI40V1, the
            // name used on the device.
            string path = Path.Combine(Path.GetTempPath(), "tsi-test-" + Guid.NewGuid().ToString("N"), "TSI40V1");
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var bytes = new byte[4096];
            // 4096 random bytes make any two executables differ and carry no license footer.
            random.NextBytes(bytes);
            File.WriteAllBytes(path, bytes);
            return path;
        }
    }

    // Plays a device on a loopback address with the stand-in in stubs/, in a folder of its own
    class Device : IDisposable
    {
        public readonly string Root = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "tsi-test-device-" + Guid.NewGuid().ToString("N"));
        readonly Process process;

        public Device(string address, string serialNumber)
        {
            // The script path is found by going up five folders from the test output directory.
            string stub = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "device.py");
            process = Process.Start(new ProcessStartInfo("/usr/bin/python3", "-W ignore \"" + stub + "\" " + address + " " + serialNumber + " \"" + Root + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the process prints "listening", so the test does not connect before the
            // device is ready.
            Assert.StartsWith("listening", process.StandardOutput.ReadLine());
        }

        public string File(string path)
        {
            // Device paths are absolute, so plain concatenation maps /root/... into Root.
            return Root + path;
        }

        public void Put(string path, string content = "")
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(File(path)));
            System.IO.File.WriteAllText(File(path), content);
        }

        public void Dispose()
        {
            // The process is killed, then waited for, so the address is free before the next test
            // starts a device.
            process.Kill();
            process.WaitForExit();
        }
    }

    // Answers the program's message boxes while a test runs: OK, and the given answer to a Yes/No question
    class MessageBoxes : IDisposable
    {
        public readonly List<string> Seen = new List<string>();
        public DialogResult Answer = DialogResult.No;
        /// <summary>
        /// A WinForms timer ticks on the UI thread, including while a modal message box runs its
        /// own message loop.
        /// </summary>
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };

        public MessageBoxes()
        {
            timer.Tick += (s, e) =>
            {
                // Finds open message boxes by type name, and reads their buttons and text from
                // private fields of that form.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                {
                    var buttons = (MessageBoxButtons)Field(box, "msgbox_buttons");
                    Seen.Add(box.Text + ": " + Field(box, "msgbox_text"));
                    // Setting DialogResult closes the modal box: a Yes/No question gets Answer,
                    // and any other box gets OK.
                    box.DialogResult = buttons == MessageBoxButtons.YesNo ? Answer : DialogResult.OK;
                }
            };
            timer.Start();
        }

        static object Field(Form box, string name)
        {
            return box.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
