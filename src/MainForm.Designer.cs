namespace TSI_4000_Executable_Installer
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.SourceExecutablePath_TextBox = new System.Windows.Forms.TextBox();
            this.LocalExecutableBrowse_Button = new System.Windows.Forms.Button();
            this.ExecutableFileBrowser_Dialog = new System.Windows.Forms.OpenFileDialog();
            this.DestinationTSI4000A_TextBox = new System.Windows.Forms.TextBox();
            this.DestinationTSI4000B_TextBox = new System.Windows.Forms.TextBox();
            this.SerialNumberB_TextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.ActivateRedundant_CheckBox = new System.Windows.Forms.CheckBox();
            this.Apply_Button = new System.Windows.Forms.Button();
            this.Done_Button = new System.Windows.Forms.Button();
            this.SerialNumberA_TextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.ASCII_Key_Textbox = new System.Windows.Forms.TextBox();
            this.ASCII_key_label = new System.Windows.Forms.Label();
            this.Result_TextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.LocalRedisLib_Found = new System.Windows.Forms.CheckBox();
            this.LocalEventLib_Found = new System.Windows.Forms.CheckBox();
            this.RemoteRedisLib_Found = new System.Windows.Forms.CheckBox();
            this.RemoteEventLib_Found = new System.Windows.Forms.CheckBox();
            this.LocalRedisLibFound_Label = new System.Windows.Forms.Label();
            this.RemoteRedisLibFound_Label = new System.Windows.Forms.Label();
            this.RemoteEventLibFound_Label = new System.Windows.Forms.Label();
            this.LocalEventLibFound_Label = new System.Windows.Forms.Label();
            this.OriginalExecutableFoundLicensed_label = new System.Windows.Forms.Label();
            this.OriginalExecutableFoundLicensed_Checkbox = new System.Windows.Forms.CheckBox();
            this.Options_label = new System.Windows.Forms.Label();
            this.Overwite_executable_checkbox = new System.Windows.Forms.Label();
            this.OverwriteExecutable_Checkbox = new System.Windows.Forms.CheckBox();
            this.NewExecutableLicenseValidated_label = new System.Windows.Forms.Label();
            this.NewExecutableLicenseValidated_Checkbox = new System.Windows.Forms.CheckBox();
            this.RemoteUwscLibFound_Label = new System.Windows.Forms.Label();
            this.LocalUwscLibFound_Label = new System.Windows.Forms.Label();
            this.RemoteUwscLib_Found = new System.Windows.Forms.CheckBox();
            this.LocalUwscLib_Found = new System.Windows.Forms.CheckBox();
            this.ConnectTimeout_TextBox = new System.Windows.Forms.TextBox();
            this.ConnectTimeout_label = new System.Windows.Forms.Label();
            this.RemoteRosskeysLibFound_Label = new System.Windows.Forms.Label();
            this.LocalRosskeysLibFound_Label = new System.Windows.Forms.Label();
            this.RemoteRosskeysLib_Found = new System.Windows.Forms.CheckBox();
            this.LocalRosskeysLib_Found = new System.Windows.Forms.CheckBox();
            this.Connect_label = new System.Windows.Forms.Label();
            this.Connect_checkBox = new System.Windows.Forms.CheckBox();
            this.RemoteWebsocketsLibFound_Label = new System.Windows.Forms.Label();
            this.LocalWebsocketsLibFound_Label = new System.Windows.Forms.Label();
            this.RemoteWebsocketsLib_Found = new System.Windows.Forms.CheckBox();
            this.LocalWebsocketsLib_Found = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            //
            // SourceExecutablePath_TextBox
            //
            this.SourceExecutablePath_TextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.SourceExecutablePath_TextBox.Location = new System.Drawing.Point(121, 33);
            this.SourceExecutablePath_TextBox.Name = "SourceExecutablePath_TextBox";
            this.SourceExecutablePath_TextBox.Size = new System.Drawing.Size(570, 20);
            this.SourceExecutablePath_TextBox.TabIndex = 1;
            this.toolTip1.SetToolTip(this.SourceExecutablePath_TextBox, "Path to TSI-4000 Executable File, or IP address of TSI-4000 from which the fille" +
        " will be downloaded");
            this.SourceExecutablePath_TextBox.TextChanged += new System.EventHandler(this.ExecutablePathChanged_Event);
            this.SourceExecutablePath_TextBox.Leave += new System.EventHandler(this.ExecutablePathLeave_Event);
            //
            // LocalExecutableBrowse_Button
            //
            this.LocalExecutableBrowse_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LocalExecutableBrowse_Button.Location = new System.Drawing.Point(701, 33);
            this.LocalExecutableBrowse_Button.Name = "LocalExecutableBrowse_Button";
            this.LocalExecutableBrowse_Button.Size = new System.Drawing.Size(33, 20);
            this.LocalExecutableBrowse_Button.TabIndex = 2;
            this.LocalExecutableBrowse_Button.Text = "...";
            this.toolTip1.SetToolTip(this.LocalExecutableBrowse_Button, "Navigate to local TSI-4000 Executable file that will be uploaded");
            this.LocalExecutableBrowse_Button.UseVisualStyleBackColor = true;
            this.LocalExecutableBrowse_Button.Click += new System.EventHandler(this.LocalExecutableBrowse_Event);
            //
            // ExecutableFileBrowser_Dialog
            //
            this.ExecutableFileBrowser_Dialog.FileName = "TSI40V1*";
            this.ExecutableFileBrowser_Dialog.FileOk += new System.ComponentModel.CancelEventHandler(this.ExecutableFileBrowser_Dialog_FileOk);
            //
            // DestinationTSI4000A_TextBox
            //
            this.DestinationTSI4000A_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DestinationTSI4000A_TextBox.Location = new System.Drawing.Point(121, 71);
            this.DestinationTSI4000A_TextBox.Name = "DestinationTSI4000A_TextBox";
            this.DestinationTSI4000A_TextBox.Size = new System.Drawing.Size(307, 20);
            this.DestinationTSI4000A_TextBox.TabIndex = 4;
            this.toolTip1.SetToolTip(this.DestinationTSI4000A_TextBox, "IP Address of TSI-4000 to  which TSI-4000 Executable will be uploaded");
            this.DestinationTSI4000A_TextBox.TextChanged += new System.EventHandler(this.TSI4000ATextChanged_Event);
            this.DestinationTSI4000A_TextBox.Leave += new System.EventHandler(this.TSI4000A_TextBox_Leave);
            //
            // DestinationTSI4000B_TextBox
            //
            this.DestinationTSI4000B_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DestinationTSI4000B_TextBox.Enabled = false;
            this.DestinationTSI4000B_TextBox.Location = new System.Drawing.Point(121, 109);
            this.DestinationTSI4000B_TextBox.Name = "DestinationTSI4000B_TextBox";
            this.DestinationTSI4000B_TextBox.Size = new System.Drawing.Size(307, 20);
            this.DestinationTSI4000B_TextBox.TabIndex = 8;
            this.toolTip1.SetToolTip(this.DestinationTSI4000B_TextBox, "IP Address of secondary TSI-4000 to  which TSI-4000 Executable will be uploaded");
            this.DestinationTSI4000B_TextBox.TextChanged += new System.EventHandler(this.TSI4000BTextChanged_Event);
            this.DestinationTSI4000B_TextBox.Leave += new System.EventHandler(this.TSI4000B_TextBox_Leave);
            //
            // SerialNumberB_TextBox
            //
            this.SerialNumberB_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SerialNumberB_TextBox.Enabled = false;
            this.SerialNumberB_TextBox.Location = new System.Drawing.Point(561, 108);
            this.SerialNumberB_TextBox.Name = "SerialNumberB_TextBox";
            this.SerialNumberB_TextBox.Size = new System.Drawing.Size(130, 20);
            this.SerialNumberB_TextBox.TabIndex = 10;
            this.toolTip1.SetToolTip(this.SerialNumberB_TextBox, "Serial Number of secondary TSI-4000 to  which TSI-4000 Executable will be uploade" +
        "d");
            this.SerialNumberB_TextBox.Click += new System.EventHandler(this.SerialNumberBTextClicked_Event);
            this.SerialNumberB_TextBox.TextChanged += new System.EventHandler(this.SerialNumberBTextChanged_Event);
            this.SerialNumberB_TextBox.Leave += new System.EventHandler(this.SerialNumberB_TextBox_Leave_Event);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 33);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Executable";
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(24, 71);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "TSI-4000 A";
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(24, 109);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(61, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "TSI-4000 B";
            //
            // ActivateRedundant_CheckBox
            //
            this.ActivateRedundant_CheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ActivateRedundant_CheckBox.AutoSize = true;
            this.ActivateRedundant_CheckBox.Location = new System.Drawing.Point(701, 111);
            this.ActivateRedundant_CheckBox.Name = "ActivateRedundant_CheckBox";
            this.ActivateRedundant_CheckBox.Size = new System.Drawing.Size(15, 14);
            this.ActivateRedundant_CheckBox.TabIndex = 11;
            this.toolTip1.SetToolTip(this.ActivateRedundant_CheckBox, "Enable Secondary (\"B\") TSI-4000 IP Address and Serial Number fields");
            this.ActivateRedundant_CheckBox.UseVisualStyleBackColor = true;
            this.ActivateRedundant_CheckBox.CheckedChanged += new System.EventHandler(this.ActivateRedundantChanged_Event);
            //
            // Apply_Button
            //
            this.Apply_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Apply_Button.Enabled = false;
            this.Apply_Button.Location = new System.Drawing.Point(525, 159);
            this.Apply_Button.Name = "Apply_Button";
            this.Apply_Button.Size = new System.Drawing.Size(75, 23);
            this.Apply_Button.TabIndex = 14;
            this.Apply_Button.Text = "Apply";
            this.toolTip1.SetToolTip(this.Apply_Button, "Upload TSI-4000 Executables");
            this.Apply_Button.UseVisualStyleBackColor = true;
            this.Apply_Button.Click += new System.EventHandler(this.ApplyButton_Clicked);
            //
            // Done_Button
            //
            this.Done_Button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Done_Button.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Done_Button.Location = new System.Drawing.Point(616, 159);
            this.Done_Button.Name = "Done_Button";
            this.Done_Button.Size = new System.Drawing.Size(75, 23);
            this.Done_Button.TabIndex = 15;
            this.Done_Button.Text = "Done";
            this.toolTip1.SetToolTip(this.Done_Button, "Exit Program");
            this.Done_Button.UseVisualStyleBackColor = true;
            this.Done_Button.Click += new System.EventHandler(this.Done_Clicked);
            //
            // SerialNumberA_TextBox
            //
            this.SerialNumberA_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SerialNumberA_TextBox.Location = new System.Drawing.Point(561, 70);
            this.SerialNumberA_TextBox.Name = "SerialNumberA_TextBox";
            this.SerialNumberA_TextBox.Size = new System.Drawing.Size(130, 20);
            this.SerialNumberA_TextBox.TabIndex = 6;
            this.toolTip1.SetToolTip(this.SerialNumberA_TextBox, "Serial number of TSI-4000 to which the TSI-4000 Executable will be uploaded");
            this.SerialNumberA_TextBox.Click += new System.EventHandler(this.SerialNumberATextChanged_Event);
            this.SerialNumberA_TextBox.TextChanged += new System.EventHandler(this.SerialNumberATextChanged_Event);
            this.SerialNumberA_TextBox.Leave += new System.EventHandler(this.SerialNumberA_TextBox_Leave_Event);
            //
            // label5
            //
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(454, 109);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(87, 13);
            this.label5.TabIndex = 9;
            this.label5.Text = "\'B\' Serial Number";
            //
            // label6
            //
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(454, 71);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "\'A\' Serial Number";
            //
            // ASCII_Key_Textbox
            //
            this.ASCII_Key_Textbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ASCII_Key_Textbox.Location = new System.Drawing.Point(121, 161);
            this.ASCII_Key_Textbox.Name = "ASCII_Key_Textbox";
            this.ASCII_Key_Textbox.ReadOnly = true;
            this.ASCII_Key_Textbox.Size = new System.Drawing.Size(307, 20);
            this.ASCII_Key_Textbox.TabIndex = 13;
            this.toolTip1.SetToolTip(this.ASCII_Key_Textbox, "ASCII code to insert into TSIARG.TXT to override Executable license. Double click" +
        " here to insert automatically.");
            this.ASCII_Key_Textbox.DoubleClick += new System.EventHandler(this.ASCII_Key_Textbox_DoubleClick);
            //
            // ASCII_key_label
            //
            this.ASCII_key_label.AutoSize = true;
            this.ASCII_key_label.Location = new System.Drawing.Point(24, 164);
            this.ASCII_key_label.Name = "ASCII_key_label";
            this.ASCII_key_label.Size = new System.Drawing.Size(55, 13);
            this.ASCII_key_label.TabIndex = 12;
            this.ASCII_key_label.Text = "ASCII Key";
            //
            // Result_TextBox
            //
            this.Result_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.Result_TextBox.Location = new System.Drawing.Point(121, 204);
            this.Result_TextBox.Name = "Result_TextBox";
            this.Result_TextBox.ReadOnly = true;
            this.Result_TextBox.Size = new System.Drawing.Size(570, 20);
            this.Result_TextBox.TabIndex = 17;
            this.toolTip1.SetToolTip(this.Result_TextBox, "Status bar indicating success of executable upload");
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(24, 207);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(37, 13);
            this.label4.TabIndex = 16;
            this.label4.Text = "Result";
            //
            // LocalRedisLib_Found
            //
            this.LocalRedisLib_Found.AutoSize = true;
            this.LocalRedisLib_Found.Enabled = false;
            this.LocalRedisLib_Found.Location = new System.Drawing.Point(122, 248);
            this.LocalRedisLib_Found.Name = "LocalRedisLib_Found";
            this.LocalRedisLib_Found.Size = new System.Drawing.Size(15, 14);
            this.LocalRedisLib_Found.TabIndex = 18;
            this.toolTip1.SetToolTip(this.LocalRedisLib_Found, "Indicates that the Redis library files are on the local PC.");
            this.LocalRedisLib_Found.UseVisualStyleBackColor = true;
            //
            // LocalEventLib_Found
            //
            this.LocalEventLib_Found.AutoSize = true;
            this.LocalEventLib_Found.Enabled = false;
            this.LocalEventLib_Found.Location = new System.Drawing.Point(122, 274);
            this.LocalEventLib_Found.Name = "LocalEventLib_Found";
            this.LocalEventLib_Found.Size = new System.Drawing.Size(15, 14);
            this.LocalEventLib_Found.TabIndex = 20;
            this.toolTip1.SetToolTip(this.LocalEventLib_Found, "Indicates that the Event library files are on the local PC.");
            this.LocalEventLib_Found.UseVisualStyleBackColor = true;
            //
            // RemoteRedisLib_Found
            //
            this.RemoteRedisLib_Found.AutoSize = true;
            this.RemoteRedisLib_Found.Enabled = false;
            this.RemoteRedisLib_Found.Location = new System.Drawing.Point(297, 248);
            this.RemoteRedisLib_Found.Name = "RemoteRedisLib_Found";
            this.RemoteRedisLib_Found.Size = new System.Drawing.Size(15, 14);
            this.RemoteRedisLib_Found.TabIndex = 28;
            this.toolTip1.SetToolTip(this.RemoteRedisLib_Found, "Indicates that the Redis library files are on the TSI-4000");
            this.RemoteRedisLib_Found.UseVisualStyleBackColor = true;
            //
            // RemoteEventLib_Found
            //
            this.RemoteEventLib_Found.AutoSize = true;
            this.RemoteEventLib_Found.Enabled = false;
            this.RemoteEventLib_Found.Location = new System.Drawing.Point(297, 274);
            this.RemoteEventLib_Found.Name = "RemoteEventLib_Found";
            this.RemoteEventLib_Found.Size = new System.Drawing.Size(15, 14);
            this.RemoteEventLib_Found.TabIndex = 30;
            this.toolTip1.SetToolTip(this.RemoteEventLib_Found, "Indicates that the Event library files are on the TSI-4000");
            this.RemoteEventLib_Found.UseVisualStyleBackColor = true;
            //
            // LocalRedisLibFound_Label
            //
            this.LocalRedisLibFound_Label.AutoSize = true;
            this.LocalRedisLibFound_Label.Location = new System.Drawing.Point(142, 248);
            this.LocalRedisLibFound_Label.Name = "LocalRedisLibFound_Label";
            this.LocalRedisLibFound_Label.Size = new System.Drawing.Size(113, 13);
            this.LocalRedisLibFound_Label.TabIndex = 19;
            this.LocalRedisLibFound_Label.Text = "Local Redis Lib Found";
            this.toolTip1.SetToolTip(this.LocalRedisLibFound_Label, "Indicates that the Redis library files are on the local PC.");
            //
            // RemoteRedisLibFound_Label
            //
            this.RemoteRedisLibFound_Label.AutoSize = true;
            this.RemoteRedisLibFound_Label.Location = new System.Drawing.Point(322, 249);
            this.RemoteRedisLibFound_Label.Name = "RemoteRedisLibFound_Label";
            this.RemoteRedisLibFound_Label.Size = new System.Drawing.Size(124, 13);
            this.RemoteRedisLibFound_Label.TabIndex = 29;
            this.RemoteRedisLibFound_Label.Text = "Remote Redis Lib Found";
            this.toolTip1.SetToolTip(this.RemoteRedisLibFound_Label, "Indicates that the Redis library files are on the TSI-4000");
            //
            // RemoteEventLibFound_Label
            //
            this.RemoteEventLibFound_Label.AutoSize = true;
            this.RemoteEventLibFound_Label.Location = new System.Drawing.Point(322, 274);
            this.RemoteEventLibFound_Label.Name = "RemoteEventLibFound_Label";
            this.RemoteEventLibFound_Label.Size = new System.Drawing.Size(125, 13);
            this.RemoteEventLibFound_Label.TabIndex = 31;
            this.RemoteEventLibFound_Label.Text = "Remote Event Lib Found";
            this.toolTip1.SetToolTip(this.RemoteEventLibFound_Label, "Indicates that the Event library files are on the TSI-4000");
            //
            // LocalEventLibFound_Label
            //
            this.LocalEventLibFound_Label.AutoSize = true;
            this.LocalEventLibFound_Label.Location = new System.Drawing.Point(142, 275);
            this.LocalEventLibFound_Label.Name = "LocalEventLibFound_Label";
            this.LocalEventLibFound_Label.Size = new System.Drawing.Size(114, 13);
            this.LocalEventLibFound_Label.TabIndex = 21;
            this.LocalEventLibFound_Label.Text = "Local Event Lib Found";
            this.toolTip1.SetToolTip(this.LocalEventLibFound_Label, "Indicates that the Event library files are on the local PC.");
            //
            // OriginalExecutableFoundLicensed_label
            //
            this.OriginalExecutableFoundLicensed_label.AutoSize = true;
            this.OriginalExecutableFoundLicensed_label.Location = new System.Drawing.Point(502, 249);
            this.OriginalExecutableFoundLicensed_label.Name = "OriginalExecutableFoundLicensed_label";
            this.OriginalExecutableFoundLicensed_label.Size = new System.Drawing.Size(162, 13);
            this.OriginalExecutableFoundLicensed_label.TabIndex = 39;
            this.OriginalExecutableFoundLicensed_label.Text = "Original Executable was licensed";
            //
            // OriginalExecutableFoundLicensed_Checkbox
            //
            this.OriginalExecutableFoundLicensed_Checkbox.AutoSize = true;
            this.OriginalExecutableFoundLicensed_Checkbox.Enabled = false;
            this.OriginalExecutableFoundLicensed_Checkbox.Location = new System.Drawing.Point(479, 248);
            this.OriginalExecutableFoundLicensed_Checkbox.Name = "OriginalExecutableFoundLicensed_Checkbox";
            this.OriginalExecutableFoundLicensed_Checkbox.Size = new System.Drawing.Size(15, 14);
            this.OriginalExecutableFoundLicensed_Checkbox.TabIndex = 38;
            this.OriginalExecutableFoundLicensed_Checkbox.UseVisualStyleBackColor = true;
            //
            // Options_label
            //
            this.Options_label.AutoSize = true;
            this.Options_label.Location = new System.Drawing.Point(25, 398);
            this.Options_label.Name = "Options_label";
            this.Options_label.Size = new System.Drawing.Size(43, 13);
            this.Options_label.TabIndex = 44;
            this.Options_label.Text = "Options";
            //
            // Overwite_executable_checkbox
            //
            this.Overwite_executable_checkbox.AutoSize = true;
            this.Overwite_executable_checkbox.Location = new System.Drawing.Point(142, 398);
            this.Overwite_executable_checkbox.Name = "Overwite_executable_checkbox";
            this.Overwite_executable_checkbox.Size = new System.Drawing.Size(108, 13);
            this.Overwite_executable_checkbox.TabIndex = 27;
            this.Overwite_executable_checkbox.Text = "Overwrite Executable";
            //
            // OverwriteExecutable_Checkbox
            //
            this.OverwriteExecutable_Checkbox.AutoSize = true;
            this.OverwriteExecutable_Checkbox.Location = new System.Drawing.Point(122, 397);
            this.OverwriteExecutable_Checkbox.Name = "OverwriteExecutable_Checkbox";
            this.OverwriteExecutable_Checkbox.Size = new System.Drawing.Size(15, 14);
            this.OverwriteExecutable_Checkbox.TabIndex = 26;
            this.OverwriteExecutable_Checkbox.UseVisualStyleBackColor = true;
            //
            // NewExecutableLicenseValidated_label
            //
            this.NewExecutableLicenseValidated_label.AutoSize = true;
            this.NewExecutableLicenseValidated_label.Location = new System.Drawing.Point(502, 274);
            this.NewExecutableLicenseValidated_label.Name = "NewExecutableLicenseValidated_label";
            this.NewExecutableLicenseValidated_label.Size = new System.Drawing.Size(184, 13);
            this.NewExecutableLicenseValidated_label.TabIndex = 41;
            this.NewExecutableLicenseValidated_label.Text = "New Executable correct and licensed";
            this.NewExecutableLicenseValidated_label.Click += new System.EventHandler(this.NewExecutableLicenseValidatedLabel_Clicked);
            //
            // NewExecutableLicenseValidated_Checkbox
            //
            this.NewExecutableLicenseValidated_Checkbox.AutoSize = true;
            this.NewExecutableLicenseValidated_Checkbox.Enabled = false;
            this.NewExecutableLicenseValidated_Checkbox.Location = new System.Drawing.Point(479, 273);
            this.NewExecutableLicenseValidated_Checkbox.Name = "NewExecutableLicenseValidated_Checkbox";
            this.NewExecutableLicenseValidated_Checkbox.Size = new System.Drawing.Size(15, 14);
            this.NewExecutableLicenseValidated_Checkbox.TabIndex = 40;
            this.NewExecutableLicenseValidated_Checkbox.UseVisualStyleBackColor = true;
            this.NewExecutableLicenseValidated_Checkbox.Click += new System.EventHandler(this.NewExecutableLicenseValidated_Clicked);
            //
            // RemoteUwscLibFound_Label
            //
            this.RemoteUwscLibFound_Label.AutoSize = true;
            this.RemoteUwscLibFound_Label.Location = new System.Drawing.Point(322, 301);
            this.RemoteUwscLibFound_Label.Name = "RemoteUwscLibFound_Label";
            this.RemoteUwscLibFound_Label.Size = new System.Drawing.Size(124, 13);
            this.RemoteUwscLibFound_Label.TabIndex = 33;
            this.RemoteUwscLibFound_Label.Text = "Remote Uwsc Lib Found";
            //
            // LocalUwscLibFound_Label
            //
            this.LocalUwscLibFound_Label.AutoSize = true;
            this.LocalUwscLibFound_Label.Location = new System.Drawing.Point(142, 302);
            this.LocalUwscLibFound_Label.Name = "LocalUwscLibFound_Label";
            this.LocalUwscLibFound_Label.Size = new System.Drawing.Size(113, 13);
            this.LocalUwscLibFound_Label.TabIndex = 23;
            this.LocalUwscLibFound_Label.Text = "Local Uwsc Lib Found";
            //
            // RemoteUwscLib_Found
            //
            this.RemoteUwscLib_Found.AutoSize = true;
            this.RemoteUwscLib_Found.Enabled = false;
            this.RemoteUwscLib_Found.Location = new System.Drawing.Point(297, 301);
            this.RemoteUwscLib_Found.Name = "RemoteUwscLib_Found";
            this.RemoteUwscLib_Found.Size = new System.Drawing.Size(15, 14);
            this.RemoteUwscLib_Found.TabIndex = 32;
            this.RemoteUwscLib_Found.UseVisualStyleBackColor = true;
            //
            // LocalUwscLib_Found
            //
            this.LocalUwscLib_Found.AutoSize = true;
            this.LocalUwscLib_Found.Enabled = false;
            this.LocalUwscLib_Found.Location = new System.Drawing.Point(122, 301);
            this.LocalUwscLib_Found.Name = "LocalUwscLib_Found";
            this.LocalUwscLib_Found.Size = new System.Drawing.Size(15, 14);
            this.LocalUwscLib_Found.TabIndex = 22;
            this.LocalUwscLib_Found.UseVisualStyleBackColor = true;
            //
            // ConnectTimeout_TextBox
            //
            this.ConnectTimeout_TextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ConnectTimeout_TextBox.Location = new System.Drawing.Point(589, 394);
            this.ConnectTimeout_TextBox.Name = "ConnectTimeout_TextBox";
            this.ConnectTimeout_TextBox.Size = new System.Drawing.Size(102, 20);
            this.ConnectTimeout_TextBox.TabIndex = 43;
            this.ConnectTimeout_TextBox.Click += new System.EventHandler(this.SerialNumberATextChanged_Event);
            this.ConnectTimeout_TextBox.TextChanged += new System.EventHandler(this.SerialNumberATextChanged_Event);
            this.ConnectTimeout_TextBox.Leave += new System.EventHandler(this.SerialNumberA_TextBox_Leave_Event);
            //
            // ConnectTimeout_label
            //
            this.ConnectTimeout_label.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.ConnectTimeout_label.AutoSize = true;
            this.ConnectTimeout_label.Location = new System.Drawing.Point(475, 401);
            this.ConnectTimeout_label.Name = "ConnectTimeout_label";
            this.ConnectTimeout_label.Size = new System.Drawing.Size(108, 13);
            this.ConnectTimeout_label.TabIndex = 42;
            this.ConnectTimeout_label.Text = "Connect timeout (mS)";
            //
            // RemoteRosskeysLibFound_Label
            //
            this.RemoteRosskeysLibFound_Label.AutoSize = true;
            this.RemoteRosskeysLibFound_Label.Location = new System.Drawing.Point(322, 328);
            this.RemoteRosskeysLibFound_Label.Name = "RemoteRosskeysLibFound_Label";
            this.RemoteRosskeysLibFound_Label.Size = new System.Drawing.Size(143, 13);
            this.RemoteRosskeysLibFound_Label.TabIndex = 35;
            this.RemoteRosskeysLibFound_Label.Text = "Remote Rosskeys Lib Found";
            //
            // LocalRosskeysLibFound_Label
            //
            this.LocalRosskeysLibFound_Label.AutoSize = true;
            this.LocalRosskeysLibFound_Label.Location = new System.Drawing.Point(142, 329);
            this.LocalRosskeysLibFound_Label.Name = "LocalRosskeysLibFound_Label";
            this.LocalRosskeysLibFound_Label.Size = new System.Drawing.Size(132, 13);
            this.LocalRosskeysLibFound_Label.TabIndex = 25;
            this.LocalRosskeysLibFound_Label.Text = "Local Rosskeys Lib Found";
            //
            // RemoteRosskeysLib_Found
            //
            this.RemoteRosskeysLib_Found.AutoSize = true;
            this.RemoteRosskeysLib_Found.Enabled = false;
            this.RemoteRosskeysLib_Found.Location = new System.Drawing.Point(297, 328);
            this.RemoteRosskeysLib_Found.Name = "RemoteRosskeysLib_Found";
            this.RemoteRosskeysLib_Found.Size = new System.Drawing.Size(15, 14);
            this.RemoteRosskeysLib_Found.TabIndex = 34;
            this.RemoteRosskeysLib_Found.UseVisualStyleBackColor = true;
            //
            // LocalRosskeysLib_Found
            //
            this.LocalRosskeysLib_Found.AutoSize = true;
            this.LocalRosskeysLib_Found.Enabled = false;
            this.LocalRosskeysLib_Found.Location = new System.Drawing.Point(122, 328);
            this.LocalRosskeysLib_Found.Name = "LocalRosskeysLib_Found";
            this.LocalRosskeysLib_Found.Size = new System.Drawing.Size(15, 14);
            this.LocalRosskeysLib_Found.TabIndex = 24;
            this.LocalRosskeysLib_Found.UseVisualStyleBackColor = true;
            //
            // Connect_label
            //
            this.Connect_label.AutoSize = true;
            this.Connect_label.Location = new System.Drawing.Point(322, 398);
            this.Connect_label.Name = "Connect_label";
            this.Connect_label.Size = new System.Drawing.Size(47, 13);
            this.Connect_label.TabIndex = 37;
            this.Connect_label.Text = "Connect";
            //
            // Connect_checkBox
            //
            this.Connect_checkBox.AutoSize = true;
            this.Connect_checkBox.Location = new System.Drawing.Point(297, 397);
            this.Connect_checkBox.Name = "Connect_checkBox";
            this.Connect_checkBox.Size = new System.Drawing.Size(15, 14);
            this.Connect_checkBox.TabIndex = 36;
            this.Connect_checkBox.UseVisualStyleBackColor = true;
            this.Connect_checkBox.CheckedChanged += new System.EventHandler(this.Connect_checkBox_CheckedChanged);
            //
            // RemoteWebsocketsLibFound_Label
            //
            this.RemoteWebsocketsLibFound_Label.AutoSize = true;
            this.RemoteWebsocketsLibFound_Label.Location = new System.Drawing.Point(322, 355);
            this.RemoteWebsocketsLibFound_Label.Name = "RemoteWebsocketsLibFound_Label";
            this.RemoteWebsocketsLibFound_Label.Size = new System.Drawing.Size(157, 13);
            this.RemoteWebsocketsLibFound_Label.TabIndex = 35;
            this.RemoteWebsocketsLibFound_Label.Text = "Remote Websockets Lib Found";
            //
            // LocalWebsocketsLibFound_Label
            //
            this.LocalWebsocketsLibFound_Label.AutoSize = true;
            this.LocalWebsocketsLibFound_Label.Location = new System.Drawing.Point(142, 356);
            this.LocalWebsocketsLibFound_Label.Name = "LocalWebsocketsLibFound_Label";
            this.LocalWebsocketsLibFound_Label.Size = new System.Drawing.Size(146, 13);
            this.LocalWebsocketsLibFound_Label.TabIndex = 25;
            this.LocalWebsocketsLibFound_Label.Text = "Local Websockets Lib Found";
            //
            // RemoteWebsocketsLib_Found
            //
            this.RemoteWebsocketsLib_Found.AutoSize = true;
            this.RemoteWebsocketsLib_Found.Enabled = false;
            this.RemoteWebsocketsLib_Found.Location = new System.Drawing.Point(297, 355);
            this.RemoteWebsocketsLib_Found.Name = "RemoteWebsocketsLib_Found";
            this.RemoteWebsocketsLib_Found.Size = new System.Drawing.Size(15, 14);
            this.RemoteWebsocketsLib_Found.TabIndex = 34;
            this.RemoteWebsocketsLib_Found.UseVisualStyleBackColor = true;
            //
            // LocalWebsocketsLib_Found
            //
            this.LocalWebsocketsLib_Found.AutoSize = true;
            this.LocalWebsocketsLib_Found.Enabled = false;
            this.LocalWebsocketsLib_Found.Location = new System.Drawing.Point(122, 355);
            this.LocalWebsocketsLib_Found.Name = "LocalWebsocketsLib_Found";
            this.LocalWebsocketsLib_Found.Size = new System.Drawing.Size(15, 14);
            this.LocalWebsocketsLib_Found.TabIndex = 24;
            this.LocalWebsocketsLib_Found.UseVisualStyleBackColor = true;
            //
            // MainForm
            //
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.Done_Button;
            this.ClientSize = new System.Drawing.Size(777, 460);
            this.Controls.Add(this.Done_Button);
            this.Controls.Add(this.Apply_Button);
            this.Controls.Add(this.Connect_checkBox);
            this.Controls.Add(this.OverwriteExecutable_Checkbox);
            this.Controls.Add(this.LocalWebsocketsLib_Found);
            this.Controls.Add(this.LocalRosskeysLib_Found);
            this.Controls.Add(this.LocalUwscLib_Found);
            this.Controls.Add(this.LocalEventLib_Found);
            this.Controls.Add(this.RemoteWebsocketsLib_Found);
            this.Controls.Add(this.RemoteRosskeysLib_Found);
            this.Controls.Add(this.RemoteUwscLib_Found);
            this.Controls.Add(this.RemoteEventLib_Found);
            this.Controls.Add(this.NewExecutableLicenseValidated_Checkbox);
            this.Controls.Add(this.OriginalExecutableFoundLicensed_Checkbox);
            this.Controls.Add(this.RemoteRedisLib_Found);
            this.Controls.Add(this.LocalRedisLib_Found);
            this.Controls.Add(this.ActivateRedundant_CheckBox);
            this.Controls.Add(this.ConnectTimeout_label);
            this.Controls.Add(this.Connect_label);
            this.Controls.Add(this.Overwite_executable_checkbox);
            this.Controls.Add(this.LocalWebsocketsLibFound_Label);
            this.Controls.Add(this.LocalRosskeysLibFound_Label);
            this.Controls.Add(this.LocalUwscLibFound_Label);
            this.Controls.Add(this.RemoteWebsocketsLibFound_Label);
            this.Controls.Add(this.LocalEventLibFound_Label);
            this.Controls.Add(this.RemoteRosskeysLibFound_Label);
            this.Controls.Add(this.RemoteUwscLibFound_Label);
            this.Controls.Add(this.RemoteEventLibFound_Label);
            this.Controls.Add(this.NewExecutableLicenseValidated_label);
            this.Controls.Add(this.OriginalExecutableFoundLicensed_label);
            this.Controls.Add(this.RemoteRedisLibFound_Label);
            this.Controls.Add(this.LocalRedisLibFound_Label);
            this.Controls.Add(this.Options_label);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ASCII_key_label);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.LocalExecutableBrowse_Button);
            this.Controls.Add(this.ConnectTimeout_TextBox);
            this.Controls.Add(this.SerialNumberA_TextBox);
            this.Controls.Add(this.SerialNumberB_TextBox);
            this.Controls.Add(this.Result_TextBox);
            this.Controls.Add(this.ASCII_Key_Textbox);
            this.Controls.Add(this.DestinationTSI4000B_TextBox);
            this.Controls.Add(this.DestinationTSI4000A_TextBox);
            this.Controls.Add(this.SourceExecutablePath_TextBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "TSI-4000 Firmware Installer v2.9";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Dialog_Closing);
            this.Load += new System.EventHandler(this.Dialog_Loading);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDrop_Event);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter_Event);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.KeyDown_event);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.KeyPress_Event);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.KeyUp_Event);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox SourceExecutablePath_TextBox;
        private System.Windows.Forms.Button LocalExecutableBrowse_Button;
        private System.Windows.Forms.OpenFileDialog ExecutableFileBrowser_Dialog;
        private System.Windows.Forms.TextBox DestinationTSI4000A_TextBox;
        private System.Windows.Forms.TextBox DestinationTSI4000B_TextBox;
        private System.Windows.Forms.TextBox SerialNumberB_TextBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox ActivateRedundant_CheckBox;
        private System.Windows.Forms.Button Apply_Button;
        private System.Windows.Forms.Button Done_Button;
        private System.Windows.Forms.TextBox SerialNumberA_TextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox ASCII_Key_Textbox;
        private System.Windows.Forms.Label ASCII_key_label;
        private System.Windows.Forms.TextBox Result_TextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.CheckBox LocalRedisLib_Found;
        private System.Windows.Forms.CheckBox LocalEventLib_Found;
        private System.Windows.Forms.CheckBox RemoteRedisLib_Found;
        private System.Windows.Forms.CheckBox RemoteEventLib_Found;
        private System.Windows.Forms.Label LocalRedisLibFound_Label;
        private System.Windows.Forms.Label RemoteRedisLibFound_Label;
        private System.Windows.Forms.Label RemoteEventLibFound_Label;
        private System.Windows.Forms.Label LocalEventLibFound_Label;
        private System.Windows.Forms.Label OriginalExecutableFoundLicensed_label;
        private System.Windows.Forms.CheckBox OriginalExecutableFoundLicensed_Checkbox;
        private System.Windows.Forms.Label Options_label;
        private System.Windows.Forms.Label Overwite_executable_checkbox;
        private System.Windows.Forms.CheckBox OverwriteExecutable_Checkbox;
        private System.Windows.Forms.Label NewExecutableLicenseValidated_label;
        private System.Windows.Forms.CheckBox NewExecutableLicenseValidated_Checkbox;
        private System.Windows.Forms.Label RemoteUwscLibFound_Label;
        private System.Windows.Forms.Label LocalUwscLibFound_Label;
        private System.Windows.Forms.CheckBox RemoteUwscLib_Found;
        private System.Windows.Forms.CheckBox LocalUwscLib_Found;
        private System.Windows.Forms.TextBox ConnectTimeout_TextBox;
        private System.Windows.Forms.Label ConnectTimeout_label;
        private System.Windows.Forms.Label RemoteRosskeysLibFound_Label;
        private System.Windows.Forms.Label LocalRosskeysLibFound_Label;
        private System.Windows.Forms.CheckBox RemoteRosskeysLib_Found;
        private System.Windows.Forms.CheckBox LocalRosskeysLib_Found;
        private System.Windows.Forms.Label Connect_label;
        private System.Windows.Forms.CheckBox Connect_checkBox;
        private System.Windows.Forms.Label RemoteWebsocketsLibFound_Label;
        private System.Windows.Forms.Label LocalWebsocketsLibFound_Label;
        private System.Windows.Forms.CheckBox RemoteWebsocketsLib_Found;
        private System.Windows.Forms.CheckBox LocalWebsocketsLib_Found;
    }
}
