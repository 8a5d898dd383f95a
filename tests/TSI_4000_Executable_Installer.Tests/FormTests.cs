/*
 * Covers the form's behaviour that needs no device: the local library boxes, the validation line
 * and Apply's enabled state, the ASCII key, the saved settings, and picking the source file. Each
 * test drives a fresh window through Gui.Window. The settings test opens a second window with
 * resetSettings false, to see what the first one saved on Done and on close.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TSI_4000_Executable_Installer.Tests
{
    public class FormTests
    {
        [Fact]
        public void OpensBehindTheGateShowingWhichLocalLibrariesLieBesideTheProgram()
        {
            // Only the first two packages are left beside the program, so only the Redis and Event
            // local boxes should be ticked.
            Gui.UseDebians(2);
            Gui.Window((form, boxes) =>
            {
                Assert.True(form.Visible);
                Assert.True(form.Checked("LocalRedisLib_Found"));
                Assert.True(form.Checked("LocalEventLib_Found"));
                Assert.False(form.Checked("LocalUwscLib_Found"));
                Assert.False(form.Checked("LocalRosskeysLib_Found"));
                Assert.False(form.Checked("LocalWebsocketsLib_Found"));
            });
        }

        [Fact]
        public void ResultLineNamesTheMissingOrInvalidFieldAndApplyIsEnabledOnlyWhenAllAreValid()
        {
            Gui.Window((form, boxes) =>
            {
                // The result line names the first problem in a fixed order: source, then serial A,
                // then the A destination, then the B fields.
                Assert.Equal("No executable source specified", form.Text("Result_TextBox"));
                Assert.False(form.Get<Button>("Apply_Button").Enabled);

                form.Type("SourceExecutablePath_TextBox", Gui.NewExecutable());
                form.Type("DestinationTSI4000A_TextBox", "127.0.0.1");
                Assert.Equal("No Serial Number 'A' specified", form.Text("Result_TextBox"));

                form.Type("SerialNumberA_TextBox", "12345");
                // A destination containing '*' is rejected with a "Field Err: TSI-A " line, and
                // Apply stays disabled.
                form.Type("DestinationTSI4000A_TextBox", "no*where");
                Assert.StartsWith("Field Err: TSI-A ", form.Text("Result_TextBox"));
                Assert.False(form.Get<Button>("Apply_Button").Enabled);

                form.Type("DestinationTSI4000A_TextBox", "127.0.0.1");
                // Once every field is valid, the result line is empty and Apply is enabled.
                Assert.Equal("", form.Text("Result_TextBox"));
                Assert.True(form.Get<Button>("Apply_Button").Enabled);

                Assert.False(form.Get<TextBox>("SerialNumberB_TextBox").Enabled);
                form.Get<CheckBox>("ActivateRedundant_CheckBox").Checked = true;
                Assert.True(form.Get<TextBox>("SerialNumberB_TextBox").Enabled);
                Assert.True(form.Get<TextBox>("DestinationTSI4000B_TextBox").Enabled);
                form.Type("SerialNumberB_TextBox", "54321");
                // Once redundant mode is on and serial B is given, an empty B destination is the
                // problem reported.
                Assert.Equal("No TSI 'B' specified", form.Text("Result_TextBox"));
                form.Type("DestinationTSI4000B_TextBox", "no*where");
                Assert.StartsWith("Field Err: TSI-B ", form.Text("Result_TextBox"));
                Assert.False(form.Get<Button>("Apply_Button").Enabled);
            });
        }

        [Fact]
        public void AsciiKeyIsShownForATypedSerialNumberAndANonNumericOneIsAFormatError()
        {
            Gui.Window((form, boxes) =>
            {
                form.Type("SerialNumberA_TextBox", "12345");
                string key = form.Text("ASCII_Key_Textbox");
                // The key is "executable_override=" followed by 96 uppercase hex digits, which
                // encode 48 bytes.
                Assert.Matches("^executable_override=[0-9A-F]{96}$", key);
                form.Type("SerialNumberA_TextBox", "12346");
                // Changing the serial number by one digit must change the key, so the key depends
                // on the serial number.
                Assert.NotEqual(key, form.Text("ASCII_Key_Textbox"));

                form.Type("SerialNumberA_TextBox", "12x");
                // A serial number that is not numeric brings up a box titled "Format entry error".
                Assert.Contains(boxes.Seen, box => box.StartsWith("Format entry error: "));
            });
        }

        [Fact]
        public void DoneRemovesTheTemporaryCopiesAndSavesTheFieldsThatTheNextWindowShows()
        {
            string executable = Gui.NewExecutable(), copyA = Gui.NewExecutable(), copyB = Gui.NewExecutable();
            // With local destinations, Apply leaves copies named TSI40V1 plus each serial number,
            // for example TSI40V112345, in the program folder.
            string[] temporary = { Path.Combine(Gui.ProgramDir, "TSI40V112345"), Path.Combine(Gui.ProgramDir, "TSI40V154321") };
            Gui.Window((form, boxes) =>
            {
                form.Type("SourceExecutablePath_TextBox", executable);
                form.Type("SerialNumberA_TextBox", "12345");
                form.Type("DestinationTSI4000A_TextBox", copyA);
                form.Get<CheckBox>("ActivateRedundant_CheckBox").Checked = true;
                form.Type("SerialNumberB_TextBox", "54321");
                form.Type("DestinationTSI4000B_TextBox", copyB);
                form.Get<CheckBox>("OverwriteExecutable_Checkbox").Checked = true;
                form.Type("ConnectTimeout_TextBox", "3000");
                form.Get<Button>("Apply_Button").PerformClick();
                Assert.All(temporary, file => Assert.True(File.Exists(file)));

                form.Get<Button>("Done_Button").PerformClick();
                // Done deletes those temporary copies.
                Assert.All(temporary, file => Assert.False(File.Exists(file)));
            });
            Gui.Run(() =>
            {
                // Reload drops the values held in memory, so the second window sees only what was
                // saved.
                Gui.SavedSettings.Reload();
                using (var form = Gui.Open(resetSettings: false))
                {
                    Assert.Equal(executable, form.Text("SourceExecutablePath_TextBox"));
                    Assert.Equal(copyA, form.Text("DestinationTSI4000A_TextBox"));
                    Assert.Equal(copyB, form.Text("DestinationTSI4000B_TextBox"));
                    Assert.Equal("12345", form.Text("SerialNumberA_TextBox"));
                    Assert.Equal("54321", form.Text("SerialNumberB_TextBox"));
                    Assert.True(form.Checked("ActivateRedundant_CheckBox"));
                    Assert.True(form.Checked("OverwriteExecutable_Checkbox"));
                    Assert.Equal("3000", form.Text("ConnectTimeout_TextBox"));

                    form.Type("SerialNumberA_TextBox", "11111");
                    form.Type("ConnectTimeout_TextBox", "");
                    form.Close();
                }
            });
            Gui.SavedSettings.Reload();
            // Closing the window also saves the fields, not only Done, since 11111 was typed after
            // the Done in the first window.
            Assert.Equal("11111", Gui.SavedSettings["TsiASerialNo"]);
            Assert.Equal(5000, Gui.SavedSettings["ConnectTimeout"]);
        }

        [Fact]
        public void ExecutableIsChosenInTheFileDialogOrDroppedOnTheWindow()
        {
            string chosen = Gui.NewExecutable(), dropped = Gui.NewExecutable();
            Gui.Window((form, boxes) =>
            {
                // The browse click blocks in the modal Open dialog, so a UI-thread timer finds
                // that dialog, types the path and clicks Open.
                var timer = new Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Text == "Open").ToList())
                    {
                        // The editable plain ComboBox is the dialog's file name box; exact type
                        // and DropDown style exclude any other combo boxes.
                        dialog.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = chosen;
                        dialog.Controls.OfType<Button>().Single(b => b.Text == "Open").PerformClick();
                    }
                };
                timer.Start();
                form.Get<Button>("LocalExecutableBrowse_Button").PerformClick();
                timer.Dispose();
                Assert.Equal(chosen, form.Text("SourceExecutablePath_TextBox"));

                // A FileDrop payload with one path is raised on the form as a user's drop would
                // be.
                Gui.Raise(form, "OnDragDrop", new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { dropped }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                Assert.Equal(dropped, form.Text("SourceExecutablePath_TextBox"));
            });
        }
    }
}
