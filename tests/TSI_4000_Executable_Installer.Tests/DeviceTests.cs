/*
 * Runs the installer's window against devices served on loopback addresses and checks what lands
 * in each device's folder and in the result line. Each test starts one or two Device processes,
 * then drives the form through Gui.Window. Fill, Apply and Connect set the controls in the order a
 * user would. The asserts then compare file bytes, file modes, checkbox states and message box
 * texts. Tests run one at a time, because they share the program folder, its saved settings and
 * the loopback addresses.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TSI_4000_Executable_Installer.Tests
{
    public class DeviceTests
    {
        /// <summary>
        /// A destination in user:password@address?path form, as the test names call it; it points
        /// at /root/TSIRUN/TSI40V1 on the device at 127.0.0.1.
        /// </summary>
        const string Url = "root:DEVICE_PASSWORD@127.0.0.1?root/TSIRUN/TSI40V1";

        /// <summary>
        /// Type raises OnLeave after each field, so every field is validated as if the user had
        /// tabbed out of it.
        /// </summary>
        static void Fill(Form form, string source, string serialNumber, string destination)
        {
            form.Type("SourceExecutablePath_TextBox", source);
            form.Type("SerialNumberA_TextBox", serialNumber);
            form.Type("DestinationTSI4000A_TextBox", destination);
        }

        /// <summary>
        /// The overwrite box is set before the click because the Apply handler reads it to choose
        /// between the run path and the .NEW file.
        /// </summary>
        static void Apply(Form form, bool overwrite)
        {
            form.Get<CheckBox>("OverwriteExecutable_Checkbox").Checked = overwrite;
            form.Get<Button>("Apply_Button").PerformClick();
        }

        /// <summary>
        /// Ticking the box starts the connection; the tests read the serial numbers right after
        /// this, so the tick connects before it returns.
        /// </summary>
        static void Connect(Form form)
        {
            form.Get<CheckBox>("Connect_checkBox").Checked = true;
        }

        static void PressF5(Form form)
        {
            // OnKeyUp is raised on the form itself, so F5 works whichever control has focus.
            Gui.Raise(form, "OnKeyUp", new KeyEventArgs(Keys.F5));
        }

        static bool[] RemoteLibraries(Form form)
        {
            // The order Redis, Event, Uwsc, Rosskeys, Websockets matches Gui.Debians and
            // Gui.Libraries, so index i of the result belongs to Libraries[i].
            return new[] { "Redis", "Event", "Uwsc", "Rosskeys", "Websockets" }.Select(name => form.Checked("Remote" + name + "Lib_Found")).ToArray();
        }

        // The licensed copy is the executable with the 48-byte license footer appended
        static void AssertLicensedCopy(string executable, string copy)
        {
            byte[] original = File.ReadAllBytes(executable), licensed = File.ReadAllBytes(copy);
            // The copy must be exactly 48 bytes longer than the source; for a 4096-byte
            // NewExecutable that is 4144 bytes.
            Assert.Equal(original.Length + 48, licensed.Length);
            // Only the first original.Length bytes are compared, so the footer's content is not
            // checked here, only that the executable is left unchanged in front of it.
            Assert.Equal(original, licensed.Take(original.Length));
        }

        [Fact]
        public void ConnectAndF5ReadEachDevicesSerialNumberLibrariesAndLicense()
        {
            using (var deviceA = new Device("127.0.0.1", "12345"))
            using (var deviceB = new Device("127.0.0.2", "54321"))
            {
                // A holds the first two libraries and B only the first; the F5 result below ticks
                // only the first, which is the one found on both devices.
                deviceA.Put(Gui.Libraries[0]);
                deviceA.Put(Gui.Libraries[1]);
                deviceB.Put(Gui.Libraries[0]);
                File.Copy(Gui.NewExecutable(), deviceA.File("/root/TSIRUN/TSI40V1"));
                // A file shorter than the 48-byte footer must still be reported as unlicensed
                // rather than make the read fail.
                File.WriteAllText(deviceB.File("/root/TSIRUN/TSI40V1"), "shorter than a license footer");
                Gui.Window((form, boxes) =>
                {
                    form.Type("SourceExecutablePath_TextBox", Gui.NewExecutable());
                    form.Type("DestinationTSI4000A_TextBox", "127.0.0.1");
                    // The B destination box is disabled until the redundant box is ticked, so the
                    // box is ticked first.
                    form.Get<CheckBox>("ActivateRedundant_CheckBox").Checked = true;
                    form.Type("DestinationTSI4000B_TextBox", "127.0.0.2");
                    Connect(form);
                    // The serial number fields are empty before Connect; the values come from the
                    // devices.
                    Assert.Equal("12345", form.Text("SerialNumberA_TextBox"));
                    Assert.Equal("54321", form.Text("SerialNumberB_TextBox"));

                    PressF5(form);
                    Assert.Equal(new[] { true, false, false, false, false }, RemoteLibraries(form));
                    Assert.Contains("on \"A\" system is unlicensed.", form.Text("Result_TextBox"));
                    Assert.Contains("on \"B\" system is unlicensed.", form.Text("Result_TextBox"));
                    Assert.False(form.Checked("OriginalExecutableFoundLicensed_Checkbox"));
                });
            }
        }

        [Fact]
        public void ApplyToAnIpAddressInstallsTheMissingLibrariesAndUploadsTheLicensedCopyToTheRunPath()
        {
            // All five packages lie beside the program, so every missing library can be installed.
            Gui.UseDebians(5);
            string source = Gui.NewExecutable();
            using (var device = new Device("127.0.0.1", "12345"))
            {
                device.Put(Gui.Libraries[0], "installed before");
                Gui.Window((form, boxes) =>
                {
                    Fill(form, source, "12345", "127.0.0.1");
                    Apply(form, overwrite: true);
                    Assert.Contains("127.0.0.1 TSI40V1 updated.", form.Text("Result_TextBox"));
                    Assert.Contains("on \"A\" is correct and licensed.", form.Text("Result_TextBox"));
                    Assert.True(form.Checked("NewExecutableLicenseValidated_Checkbox"));
                    AssertLicensedCopy(source, device.File("/root/TSIRUN/TSI40V1"));
                    // Gui.Command runs stat locally on the device's folder and expects the
                    // uploaded file's mode to be 777.
                    Assert.Equal("777", Gui.Command("stat", "-c %a " + device.File("/root/TSIRUN/TSI40V1")));
                    Assert.Equal("installed before", File.ReadAllText(device.File(Gui.Libraries[0])));
                    Assert.False(File.Exists(device.File("/opt/" + Gui.Debians[0])));
                    Assert.All(Gui.Libraries, library => Assert.True(File.Exists(device.File(library))));
                    Assert.Equal(new[] { true, true, true, true, true }, RemoteLibraries(form));
                    // After Apply, F5 rereads the device, and the licensed copy now reports
                    // licensed.
                    PressF5(form);
                    Assert.Contains("on \"A\" system is licensed.", form.Text("Result_TextBox"));
                    Assert.True(form.Checked("OriginalExecutableFoundLicensed_Checkbox"));
                });
            }
        }

        [Fact]
        public void ALibraryThatFailsToInstallIsReportedAndLeftUnticked()
        {
            // With no packages beside the program, a file that is not a valid package is then put
            // in place of the third one, the Uwsc package.
            Gui.UseDebians(0);
            File.WriteAllText(Path.Combine(Gui.ProgramDir, Gui.Debians[2]), "not a package");
            using (var device = new Device("127.0.0.1", "12345"))
            {
                Gui.Window((form, boxes) =>
                {
                    Fill(form, Gui.NewExecutable(), "12345", "127.0.0.1");
                    Apply(form, overwrite: true);
                    // Each entry in Seen is the box title, then ": ", then the box text, so this
                    // matches on the title.
                    Assert.Contains(boxes.Seen, box => box.StartsWith("Library Install Error: Library installation error code: "));
                    Assert.False(form.Checked("RemoteUwscLib_Found"));
                    // A failed library install is reported, but the executable upload still goes
                    // ahead.
                    Assert.Contains("TSI40V1 updated.", form.Text("Result_TextBox"));
                });
            }
        }

        [Fact]
        public void ApplyWithOverwriteOffUploadsTheCopyBesideTheRunPathWithAReminder()
        {
            Gui.UseDebians(0);
            string source = Gui.NewExecutable();
            using (var device = new Device("127.0.0.1", "12345"))
            {
                Gui.Window((form, boxes) =>
                {
                    Fill(form, source, "12345", "127.0.0.1");
                    Apply(form, overwrite: false);
                    Assert.Contains("127.0.0.1 TSI40V1.NEW updated.", form.Text("Result_TextBox"));
                    Assert.Contains("TSI40V1.NEW on \"A\" is correct and licensed.", form.Text("Result_TextBox"));
                    AssertLicensedCopy(source, device.File("/root/TSI40V1.NEW"));
                    Assert.False(File.Exists(device.File("/root/TSIRUN/TSI40V1")));
                    // Uploading beside the run path also shows a box titled Reminder.
                    Assert.Contains(boxes.Seen, box => box.StartsWith("Reminder: "));
                });
            }
        }

        [Fact]
        public void ApplyWithTheRedundantBoxTickedDoesBothDevices()
        {
            Gui.UseDebians(0);
            string source = Gui.NewExecutable();
            using (var deviceA = new Device("127.0.0.1", "12345"))
            using (var deviceB = new Device("127.0.0.2", "54321"))
            {
                Gui.Window((form, boxes) =>
                {
                    Fill(form, source, "12345", "127.0.0.1");
                    form.Get<CheckBox>("ActivateRedundant_CheckBox").Checked = true;
                    form.Type("SerialNumberB_TextBox", "54321");
                    form.Type("DestinationTSI4000B_TextBox", "127.0.0.2");
                    Apply(form, overwrite: true);
                    Assert.Contains("on \"A\" is correct and licensed.", form.Text("Result_TextBox"));
                    // This matches the result line's exact text for B, including the double space
                    // after "Executable".
                    Assert.Contains("127.0.0.2 TSI40V1 updated. Executable  on \"B\" is correct and licensed.", form.Text("Result_TextBox"));
                    AssertLicensedCopy(source, deviceA.File("/root/TSIRUN/TSI40V1"));
                    AssertLicensedCopy(source, deviceB.File("/root/TSIRUN/TSI40V1"));
                });
            }
        }

        [Theory]
        [InlineData("127.0.0.1")]
        [InlineData(Url)]
        public void ApplyReadsTheExecutableFromADeviceAndWritesTheLicensedCopyToAnExistingLocalFile(string source)
        {
            // The destination is created first, so the license is written over an existing local
            // file. The executable is read from the device, whether it is given as a bare address
            // or as the user:password URL.
            string onDevice = Gui.NewExecutable(), destination = Gui.NewExecutable();
            using (var device = new Device("127.0.0.1", "12345"))
            {
                File.Copy(onDevice, device.File("/root/TSIRUN/TSI40V1"));
                Gui.Window((form, boxes) =>
                {
                    Fill(form, source, "12345", destination);
                    Apply(form, overwrite: true);
                    // The result names the local path the licensed copy was written to.
                    Assert.Contains(" Copied to " + destination, form.Text("Result_TextBox"));
                    Assert.Contains("is correct and licensed.", form.Text("Result_TextBox"));
                    AssertLicensedCopy(onDevice, destination);
                });
            }
        }

        [Fact]
        public void ValidateReadsTheDeviceCopyBackAndReportsAgain()
        {
            using (var device = new Device("127.0.0.1", "12345"))
            {
                Gui.Window((form, boxes) =>
                {
                    Fill(form, Gui.NewExecutable(), "12345", "127.0.0.1");
                    Apply(form, overwrite: true);
                    var validate = form.Get<Label>("NewExecutableLicenseValidated_label");
                    // Clicking the label reads the device's copy back and rechecks it;
                    // Assert.Equal shows that it replaces the result text rather than adding to
                    // it.
                    Gui.Raise(validate, "OnClick", EventArgs.Empty);
                    Assert.Equal(" Executable  on \"A\" is correct and licensed.", form.Text("Result_TextBox"));
                    Assert.True(form.Checked("NewExecutableLicenseValidated_Checkbox"));
                    // The device copy is replaced by a new unlicensed executable, so the second
                    // check must report unlicensed and different and untick the box.
                    File.Copy(Gui.NewExecutable(), device.File("/root/TSIRUN/TSI40V1"), true);
                    Gui.Raise(validate, "OnClick", EventArgs.Empty);
                    Assert.Equal(" Executable  on \"A\" is unlicensed and different.", form.Text("Result_TextBox"));
                    Assert.False(form.Checked("NewExecutableLicenseValidated_Checkbox"));
                });
            }
        }

        [Fact]
        public void LicenseOverrideAppendsTheAsciiKeyToTheDeviceArgumentFileWhenAnsweredYes()
        {
            using (var device = new Device("127.0.0.1", "12345"))
            {
                string arguments = device.File("/root/TSISYS/TSIARG.TXT");
                File.WriteAllText(arguments, "; device arguments");
                Gui.Window((form, boxes) =>
                {
                    form.Type("SourceExecutablePath_TextBox", Gui.NewExecutable());
                    form.Type("DestinationTSI4000A_TextBox", "127.0.0.1");
                    Connect(form);
                    var key = form.Get<TextBox>("ASCII_Key_Textbox");
                    // The first double-click meets the default No answer, and the argument file
                    // must stay unchanged.
                    Gui.Raise(key, "OnDoubleClick", EventArgs.Empty);
                    Assert.Equal("; device arguments", File.ReadAllText(arguments));
                    boxes.Answer = DialogResult.Yes;
                    Gui.Raise(key, "OnDoubleClick", EventArgs.Empty);
                    // Answered Yes, the key goes on a new line after the existing text, followed
                    // by a "; last line" line.
                    Assert.Equal("; device arguments\n" + key.Text + "\n; last line", File.ReadAllText(arguments));
                    Assert.Contains("Argument File updated", form.Text("Result_TextBox"));
                });
            }
        }

        [Fact]
        public void AnAddressWhereNothingListensAsksWhetherToDisconnect()
        {
            // Uses Run and Open directly, so the message boxes answer Yes from the start and the
            // form is disposed rather than closed.
            Gui.Run(() =>
            {
                using (var form = Gui.Open())
                using (var boxes = new MessageBoxes { Answer = DialogResult.Yes })
                {
                    Fill(form, Gui.NewExecutable(), "12345", "127.0.0.9");
                    Connect(form);
                    Assert.Contains(boxes.Seen, box => box.EndsWith("TSI 127.0.0.9not connected: disconnect ?"));
                    // Answering Yes to the disconnect question unticks Connect.
                    Assert.False(form.Checked("Connect_checkBox"));
                }
            });
        }

        [Fact]
        public void ConnectToAUserPasswordAddressPathDestinationReadsTheSerialNumberFile()
        {
            using (var device = new Device("127.0.0.1", "12345"))
            {
                File.Copy(Gui.NewExecutable(), device.File("/root/TSIRUN/TSI40V1"));
                Gui.Window((form, boxes) =>
                {
                    form.Type("SourceExecutablePath_TextBox", Gui.NewExecutable());
                    form.Type("DestinationTSI4000A_TextBox", Url);
                    Connect(form);
                    // With a URL destination, the serial number is still read from the device at
                    // its address.
                    Assert.Equal("12345", form.Text("SerialNumberA_TextBox"));
                });
            }
        }

        [Fact]
        public void ApplyToAUserPasswordAddressPathDestinationWithOverwriteOffReportsCorrectAndLicensed()
        {
            string source = Gui.NewExecutable();
            using (var device = new Device("127.0.0.1", "12345"))
            {
                Gui.Window((form, boxes) =>
                {
                    Fill(form, source, "12345", Url);
                    Apply(form, overwrite: false);
                    // Even with overwrite off, a URL destination writes to the path it names and
                    // not to a .NEW file beside it.
                    Assert.Contains("127.0.0.1 TSI40V1 updated.", form.Text("Result_TextBox"));
                    Assert.Contains("is correct and licensed.", form.Text("Result_TextBox"));
                    AssertLicensedCopy(source, device.File("/root/TSIRUN/TSI40V1"));

                    // Swapping TSIRUN for a folder that does not exist makes the upload fail, and
                    // the readback then reports unlicensed and different.
                    form.Type("DestinationTSI4000A_TextBox", Url.Replace("TSIRUN", "missing"));
                    Apply(form, overwrite: false);
                    Assert.Contains("127.0.0.1 TSI40V1 failed.", form.Text("Result_TextBox"));
                    Assert.Contains("is unlicensed and different.", form.Text("Result_TextBox"));
                    Assert.False(form.Checked("NewExecutableLicenseValidated_Checkbox"));
                });
            }
        }
    }
}
