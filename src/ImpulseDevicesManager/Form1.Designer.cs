namespace ImpulseDevicesManager
{
    partial class Form1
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
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.comboBoxPort = new System.Windows.Forms.ComboBox();
            this.checkBoxReset = new System.Windows.Forms.CheckBox();
            this.buttonConnect = new System.Windows.Forms.Button();
            this.buttonDisconnect = new System.Windows.Forms.Button();
            this.labelStatus = new System.Windows.Forms.Label();
            this.labelSerial = new System.Windows.Forms.Label();
            this.labelProduct = new System.Windows.Forms.Label();
            this.labelHardware = new System.Windows.Forms.Label();
            this.labelFirmware = new System.Windows.Forms.Label();
            this.labelRegion = new System.Windows.Forms.Label();
            this.labelFreqOffset = new System.Windows.Forms.Label();
            this.checkBoxPowerOn = new System.Windows.Forms.CheckBox();
            this.checkBoxUsbPower = new System.Windows.Forms.CheckBox();
            this.checkBoxCharging = new System.Windows.Forms.CheckBox();
            this.checkBoxCharged = new System.Windows.Forms.CheckBox();
            this.checkBoxCharge500 = new System.Windows.Forms.CheckBox();
            this.labelSoc = new System.Windows.Forms.Label();
            this.buttonReload = new System.Windows.Forms.Button();
            this.numericUpDownPwrSequence = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownAutoOffTime = new System.Windows.Forms.NumericUpDown();
            this.buttonSetPwrSettings = new System.Windows.Forms.Button();
            this.checkBoxBuzzer = new System.Windows.Forms.CheckBox();
            this.buttonSetBuzzer = new System.Windows.Forms.Button();
            this.numericUpDownInputLockTime = new System.Windows.Forms.NumericUpDown();
            this.buttonSetInputLockTime = new System.Windows.Forms.Button();
            this.numericUpDownMinPulseLength = new System.Windows.Forms.NumericUpDown();
            this.buttonSetMinPulseLength = new System.Windows.Forms.Button();
            this.numericUpDownRadioChn = new System.Windows.Forms.NumericUpDown();
            this.buttonSetRadioChn = new System.Windows.Forms.Button();
            this.numericUpDownRadioSettings = new System.Windows.Forms.NumericUpDown();
            this.buttonSetRadioSettings = new System.Windows.Forms.Button();
            this.numericUpDownRelay1Sn = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownRelay2Sn = new System.Windows.Forms.NumericUpDown();
            this.buttonSetRelayDevicesSn = new System.Windows.Forms.Button();
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.timerCom = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPwrSequence)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAutoOffTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInputLockTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinPulseLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRadioChn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRadioSettings)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRelay1Sn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRelay2Sn)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxLogo
            // 
            this.pictureBoxLogo.Image = global::ImpulseDevicesManager.Properties.Resources.Logo;
            this.pictureBoxLogo.Location = new System.Drawing.Point(12, 12);
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.Size = new System.Drawing.Size(160, 48);
            this.pictureBoxLogo.TabIndex = 0;
            this.pictureBoxLogo.TabStop = false;
            // 
            // comboBoxPort
            // 
            this.comboBoxPort.FormattingEnabled = true;
            this.comboBoxPort.Location = new System.Drawing.Point(12, 70);
            this.comboBoxPort.Name = "comboBoxPort";
            this.comboBoxPort.Size = new System.Drawing.Size(160, 21);
            this.comboBoxPort.TabIndex = 1;
            // 
            // checkBoxReset
            // 
            this.checkBoxReset.AutoSize = true;
            this.checkBoxReset.Location = new System.Drawing.Point(180, 72);
            this.checkBoxReset.Name = "checkBoxReset";
            this.checkBoxReset.TabIndex = 2;
            this.checkBoxReset.Text = "Reset on connect";
            this.checkBoxReset.UseVisualStyleBackColor = true;
            // 
            // buttonConnect
            // 
            this.buttonConnect.Location = new System.Drawing.Point(12, 98);
            this.buttonConnect.Name = "buttonConnect";
            this.buttonConnect.Size = new System.Drawing.Size(75, 23);
            this.buttonConnect.TabIndex = 3;
            this.buttonConnect.Text = "Connect";
            this.buttonConnect.UseVisualStyleBackColor = true;
            this.buttonConnect.Click += new System.EventHandler(this.buttonConnect_Click);
            // 
            // buttonDisconnect
            // 
            this.buttonDisconnect.Location = new System.Drawing.Point(93, 98);
            this.buttonDisconnect.Name = "buttonDisconnect";
            this.buttonDisconnect.Size = new System.Drawing.Size(79, 23);
            this.buttonDisconnect.TabIndex = 4;
            this.buttonDisconnect.Text = "Disconnect";
            this.buttonDisconnect.UseVisualStyleBackColor = true;
            this.buttonDisconnect.Click += new System.EventHandler(this.buttonDisconnect_Click);
            // 
            // labelStatus
            // 
            this.labelStatus.AutoSize = true;
            this.labelStatus.Location = new System.Drawing.Point(180, 103);
            this.labelStatus.Name = "labelStatus";
            this.labelStatus.TabIndex = 5;
            this.labelStatus.Text = "Disconnected";
            // 
            // labelSerial
            // 
            this.labelSerial.AutoSize = true;
            this.labelSerial.Location = new System.Drawing.Point(12, 135);
            this.labelSerial.Name = "labelSerial";
            this.labelSerial.TabIndex = 6;
            this.labelSerial.Text = "Serial number:";
            // 
            // labelProduct
            // 
            this.labelProduct.AutoSize = true;
            this.labelProduct.Location = new System.Drawing.Point(12, 155);
            this.labelProduct.Name = "labelProduct";
            this.labelProduct.TabIndex = 7;
            this.labelProduct.Text = "Product:";
            // 
            // labelHardware
            // 
            this.labelHardware.AutoSize = true;
            this.labelHardware.Location = new System.Drawing.Point(12, 175);
            this.labelHardware.Name = "labelHardware";
            this.labelHardware.TabIndex = 8;
            this.labelHardware.Text = "Hardware version:";
            // 
            // labelFirmware
            // 
            this.labelFirmware.AutoSize = true;
            this.labelFirmware.Location = new System.Drawing.Point(12, 195);
            this.labelFirmware.Name = "labelFirmware";
            this.labelFirmware.TabIndex = 9;
            this.labelFirmware.Text = "Firmware version:";
            // 
            // labelRegion
            // 
            this.labelRegion.AutoSize = true;
            this.labelRegion.Location = new System.Drawing.Point(12, 225);
            this.labelRegion.Name = "labelRegion";
            this.labelRegion.TabIndex = 10;
            this.labelRegion.Text = "Region:";
            // 
            // labelFreqOffset
            // 
            this.labelFreqOffset.AutoSize = true;
            this.labelFreqOffset.Location = new System.Drawing.Point(12, 245);
            this.labelFreqOffset.Name = "labelFreqOffset";
            this.labelFreqOffset.TabIndex = 11;
            this.labelFreqOffset.Text = "Frequency offset:";
            // 
            // checkBoxPowerOn
            // 
            this.checkBoxPowerOn.AutoCheck = false;
            this.checkBoxPowerOn.AutoSize = true;
            this.checkBoxPowerOn.Location = new System.Drawing.Point(12, 275);
            this.checkBoxPowerOn.Name = "checkBoxPowerOn";
            this.checkBoxPowerOn.TabIndex = 12;
            this.checkBoxPowerOn.Text = "Power on";
            this.checkBoxPowerOn.UseVisualStyleBackColor = true;
            // 
            // checkBoxUsbPower
            // 
            this.checkBoxUsbPower.AutoCheck = false;
            this.checkBoxUsbPower.AutoSize = true;
            this.checkBoxUsbPower.Location = new System.Drawing.Point(12, 298);
            this.checkBoxUsbPower.Name = "checkBoxUsbPower";
            this.checkBoxUsbPower.TabIndex = 13;
            this.checkBoxUsbPower.Text = "USB power";
            this.checkBoxUsbPower.UseVisualStyleBackColor = true;
            // 
            // checkBoxCharging
            // 
            this.checkBoxCharging.AutoCheck = false;
            this.checkBoxCharging.AutoSize = true;
            this.checkBoxCharging.Location = new System.Drawing.Point(12, 321);
            this.checkBoxCharging.Name = "checkBoxCharging";
            this.checkBoxCharging.TabIndex = 14;
            this.checkBoxCharging.Text = "Charging";
            this.checkBoxCharging.UseVisualStyleBackColor = true;
            // 
            // checkBoxCharged
            // 
            this.checkBoxCharged.AutoCheck = false;
            this.checkBoxCharged.AutoSize = true;
            this.checkBoxCharged.Location = new System.Drawing.Point(12, 344);
            this.checkBoxCharged.Name = "checkBoxCharged";
            this.checkBoxCharged.TabIndex = 15;
            this.checkBoxCharged.Text = "Charged";
            this.checkBoxCharged.UseVisualStyleBackColor = true;
            // 
            // checkBoxCharge500
            // 
            this.checkBoxCharge500.AutoCheck = false;
            this.checkBoxCharge500.AutoSize = true;
            this.checkBoxCharge500.Location = new System.Drawing.Point(12, 367);
            this.checkBoxCharge500.Name = "checkBoxCharge500";
            this.checkBoxCharge500.TabIndex = 16;
            this.checkBoxCharge500.Text = "500 mA charge";
            this.checkBoxCharge500.UseVisualStyleBackColor = true;
            // 
            // labelSoc
            // 
            this.labelSoc.AutoSize = true;
            this.labelSoc.Location = new System.Drawing.Point(12, 392);
            this.labelSoc.Name = "labelSoc";
            this.labelSoc.TabIndex = 17;
            this.labelSoc.Text = "State of charge:";
            // 
            // buttonReload
            // 
            this.buttonReload.Location = new System.Drawing.Point(12, 420);
            this.buttonReload.Name = "buttonReload";
            this.buttonReload.Size = new System.Drawing.Size(160, 23);
            this.buttonReload.TabIndex = 18;
            this.buttonReload.Text = "Reload all parameters";
            this.buttonReload.UseVisualStyleBackColor = true;
            this.buttonReload.Click += new System.EventHandler(this.buttonReload_Click);
            // 
            // numericUpDownPwrSequence
            // 
            this.numericUpDownPwrSequence.Location = new System.Drawing.Point(360, 13);
            this.numericUpDownPwrSequence.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numericUpDownPwrSequence.Name = "numericUpDownPwrSequence";
            this.numericUpDownPwrSequence.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownPwrSequence.TabIndex = 19;
            // 
            // numericUpDownAutoOffTime
            // 
            this.numericUpDownAutoOffTime.Location = new System.Drawing.Point(425, 13);
            this.numericUpDownAutoOffTime.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownAutoOffTime.Name = "numericUpDownAutoOffTime";
            this.numericUpDownAutoOffTime.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownAutoOffTime.TabIndex = 20;
            // 
            // buttonSetPwrSettings
            // 
            this.buttonSetPwrSettings.Location = new System.Drawing.Point(490, 12);
            this.buttonSetPwrSettings.Name = "buttonSetPwrSettings";
            this.buttonSetPwrSettings.Size = new System.Drawing.Size(250, 23);
            this.buttonSetPwrSettings.TabIndex = 21;
            this.buttonSetPwrSettings.Text = "Set power sequence, auto-off time";
            this.buttonSetPwrSettings.UseVisualStyleBackColor = true;
            this.buttonSetPwrSettings.Click += new System.EventHandler(this.buttonSetPwrSettings_Click);
            // 
            // checkBoxBuzzer
            // 
            this.checkBoxBuzzer.AutoSize = true;
            this.checkBoxBuzzer.Location = new System.Drawing.Point(360, 46);
            this.checkBoxBuzzer.Name = "checkBoxBuzzer";
            this.checkBoxBuzzer.TabIndex = 22;
            this.checkBoxBuzzer.Text = "Buzzer on";
            this.checkBoxBuzzer.UseVisualStyleBackColor = true;
            // 
            // buttonSetBuzzer
            // 
            this.buttonSetBuzzer.Location = new System.Drawing.Point(490, 42);
            this.buttonSetBuzzer.Name = "buttonSetBuzzer";
            this.buttonSetBuzzer.Size = new System.Drawing.Size(250, 23);
            this.buttonSetBuzzer.TabIndex = 23;
            this.buttonSetBuzzer.Text = "Set buzzer";
            this.buttonSetBuzzer.UseVisualStyleBackColor = true;
            this.buttonSetBuzzer.Click += new System.EventHandler(this.buttonSetBuzzer_Click);
            // 
            // numericUpDownInputLockTime
            // 
            this.numericUpDownInputLockTime.Location = new System.Drawing.Point(360, 73);
            this.numericUpDownInputLockTime.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownInputLockTime.Name = "numericUpDownInputLockTime";
            this.numericUpDownInputLockTime.Size = new System.Drawing.Size(125, 20);
            this.numericUpDownInputLockTime.TabIndex = 24;
            // 
            // buttonSetInputLockTime
            // 
            this.buttonSetInputLockTime.Location = new System.Drawing.Point(490, 72);
            this.buttonSetInputLockTime.Name = "buttonSetInputLockTime";
            this.buttonSetInputLockTime.Size = new System.Drawing.Size(250, 23);
            this.buttonSetInputLockTime.TabIndex = 25;
            this.buttonSetInputLockTime.Text = "Set input lock time";
            this.buttonSetInputLockTime.UseVisualStyleBackColor = true;
            this.buttonSetInputLockTime.Click += new System.EventHandler(this.buttonSetInputLockTime_Click);
            // 
            // numericUpDownMinPulseLength
            // 
            this.numericUpDownMinPulseLength.Location = new System.Drawing.Point(360, 103);
            this.numericUpDownMinPulseLength.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownMinPulseLength.Name = "numericUpDownMinPulseLength";
            this.numericUpDownMinPulseLength.Size = new System.Drawing.Size(125, 20);
            this.numericUpDownMinPulseLength.TabIndex = 26;
            // 
            // buttonSetMinPulseLength
            // 
            this.buttonSetMinPulseLength.Location = new System.Drawing.Point(490, 102);
            this.buttonSetMinPulseLength.Name = "buttonSetMinPulseLength";
            this.buttonSetMinPulseLength.Size = new System.Drawing.Size(250, 23);
            this.buttonSetMinPulseLength.TabIndex = 27;
            this.buttonSetMinPulseLength.Text = "Set minimum pulse length";
            this.buttonSetMinPulseLength.UseVisualStyleBackColor = true;
            this.buttonSetMinPulseLength.Click += new System.EventHandler(this.buttonSetMinPulseLength_Click);
            // 
            // numericUpDownRadioChn
            // 
            this.numericUpDownRadioChn.Location = new System.Drawing.Point(360, 133);
            this.numericUpDownRadioChn.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownRadioChn.Name = "numericUpDownRadioChn";
            this.numericUpDownRadioChn.Size = new System.Drawing.Size(125, 20);
            this.numericUpDownRadioChn.TabIndex = 28;
            // 
            // buttonSetRadioChn
            // 
            this.buttonSetRadioChn.Location = new System.Drawing.Point(490, 132);
            this.buttonSetRadioChn.Name = "buttonSetRadioChn";
            this.buttonSetRadioChn.Size = new System.Drawing.Size(250, 23);
            this.buttonSetRadioChn.TabIndex = 29;
            this.buttonSetRadioChn.Text = "Set radio channel";
            this.buttonSetRadioChn.UseVisualStyleBackColor = true;
            this.buttonSetRadioChn.Click += new System.EventHandler(this.buttonSetRadioChn_Click);
            // 
            // numericUpDownRadioSettings
            // 
            this.numericUpDownRadioSettings.Location = new System.Drawing.Point(360, 163);
            this.numericUpDownRadioSettings.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numericUpDownRadioSettings.Name = "numericUpDownRadioSettings";
            this.numericUpDownRadioSettings.Size = new System.Drawing.Size(125, 20);
            this.numericUpDownRadioSettings.TabIndex = 30;
            // 
            // buttonSetRadioSettings
            // 
            this.buttonSetRadioSettings.Location = new System.Drawing.Point(490, 162);
            this.buttonSetRadioSettings.Name = "buttonSetRadioSettings";
            this.buttonSetRadioSettings.Size = new System.Drawing.Size(250, 23);
            this.buttonSetRadioSettings.TabIndex = 31;
            this.buttonSetRadioSettings.Text = "Set radio settings";
            this.buttonSetRadioSettings.UseVisualStyleBackColor = true;
            this.buttonSetRadioSettings.Click += new System.EventHandler(this.buttonSetRadioSettings_Click);
            // 
            // numericUpDownRelay1Sn
            // 
            this.numericUpDownRelay1Sn.Location = new System.Drawing.Point(360, 193);
            this.numericUpDownRelay1Sn.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownRelay1Sn.Name = "numericUpDownRelay1Sn";
            this.numericUpDownRelay1Sn.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownRelay1Sn.TabIndex = 32;
            // 
            // numericUpDownRelay2Sn
            // 
            this.numericUpDownRelay2Sn.Location = new System.Drawing.Point(425, 193);
            this.numericUpDownRelay2Sn.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDownRelay2Sn.Name = "numericUpDownRelay2Sn";
            this.numericUpDownRelay2Sn.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownRelay2Sn.TabIndex = 33;
            // 
            // buttonSetRelayDevicesSn
            // 
            this.buttonSetRelayDevicesSn.Location = new System.Drawing.Point(490, 192);
            this.buttonSetRelayDevicesSn.Name = "buttonSetRelayDevicesSn";
            this.buttonSetRelayDevicesSn.Size = new System.Drawing.Size(250, 23);
            this.buttonSetRelayDevicesSn.TabIndex = 34;
            this.buttonSetRelayDevicesSn.Text = "Set relay devices' serial numbers";
            this.buttonSetRelayDevicesSn.UseVisualStyleBackColor = true;
            this.buttonSetRelayDevicesSn.Click += new System.EventHandler(this.buttonSetRelayDevicesSn_Click);
            // 
            // textBoxLog
            // 
            this.textBoxLog.Location = new System.Drawing.Point(360, 230);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.Name = "textBoxLog";
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxLog.Size = new System.Drawing.Size(380, 290);
            this.textBoxLog.TabIndex = 35;
            // 
            // timerCom
            // 
            this.timerCom.Enabled = true;
            this.timerCom.Interval = 10;
            this.timerCom.Tick += new System.EventHandler(this.timerCom_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(752, 532);
            this.Controls.Add(this.textBoxLog);
            this.Controls.Add(this.buttonSetRelayDevicesSn);
            this.Controls.Add(this.numericUpDownRelay2Sn);
            this.Controls.Add(this.numericUpDownRelay1Sn);
            this.Controls.Add(this.buttonSetRadioSettings);
            this.Controls.Add(this.numericUpDownRadioSettings);
            this.Controls.Add(this.buttonSetRadioChn);
            this.Controls.Add(this.numericUpDownRadioChn);
            this.Controls.Add(this.buttonSetMinPulseLength);
            this.Controls.Add(this.numericUpDownMinPulseLength);
            this.Controls.Add(this.buttonSetInputLockTime);
            this.Controls.Add(this.numericUpDownInputLockTime);
            this.Controls.Add(this.buttonSetBuzzer);
            this.Controls.Add(this.checkBoxBuzzer);
            this.Controls.Add(this.buttonSetPwrSettings);
            this.Controls.Add(this.numericUpDownAutoOffTime);
            this.Controls.Add(this.numericUpDownPwrSequence);
            this.Controls.Add(this.buttonReload);
            this.Controls.Add(this.labelSoc);
            this.Controls.Add(this.checkBoxCharge500);
            this.Controls.Add(this.checkBoxCharged);
            this.Controls.Add(this.checkBoxCharging);
            this.Controls.Add(this.checkBoxUsbPower);
            this.Controls.Add(this.checkBoxPowerOn);
            this.Controls.Add(this.labelFreqOffset);
            this.Controls.Add(this.labelRegion);
            this.Controls.Add(this.labelFirmware);
            this.Controls.Add(this.labelHardware);
            this.Controls.Add(this.labelProduct);
            this.Controls.Add(this.labelSerial);
            this.Controls.Add(this.labelStatus);
            this.Controls.Add(this.buttonDisconnect);
            this.Controls.Add(this.buttonConnect);
            this.Controls.Add(this.checkBoxReset);
            this.Controls.Add(this.comboBoxPort);
            this.Controls.Add(this.pictureBoxLogo);
            this.Name = "Form1";
            this.Text = "Impulse Devices Manager";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPwrSequence)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownAutoOffTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInputLockTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownMinPulseLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRadioChn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRadioSettings)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRelay1Sn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRelay2Sn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.ComboBox comboBoxPort;
        private System.Windows.Forms.CheckBox checkBoxReset;
        private System.Windows.Forms.Button buttonConnect;
        private System.Windows.Forms.Button buttonDisconnect;
        private System.Windows.Forms.Label labelStatus;
        private System.Windows.Forms.Label labelSerial;
        private System.Windows.Forms.Label labelProduct;
        private System.Windows.Forms.Label labelHardware;
        private System.Windows.Forms.Label labelFirmware;
        private System.Windows.Forms.Label labelRegion;
        private System.Windows.Forms.Label labelFreqOffset;
        private System.Windows.Forms.CheckBox checkBoxPowerOn;
        private System.Windows.Forms.CheckBox checkBoxUsbPower;
        private System.Windows.Forms.CheckBox checkBoxCharging;
        private System.Windows.Forms.CheckBox checkBoxCharged;
        private System.Windows.Forms.CheckBox checkBoxCharge500;
        private System.Windows.Forms.Label labelSoc;
        private System.Windows.Forms.Button buttonReload;
        private System.Windows.Forms.NumericUpDown numericUpDownPwrSequence;
        private System.Windows.Forms.NumericUpDown numericUpDownAutoOffTime;
        private System.Windows.Forms.Button buttonSetPwrSettings;
        private System.Windows.Forms.CheckBox checkBoxBuzzer;
        private System.Windows.Forms.Button buttonSetBuzzer;
        private System.Windows.Forms.NumericUpDown numericUpDownInputLockTime;
        private System.Windows.Forms.Button buttonSetInputLockTime;
        private System.Windows.Forms.NumericUpDown numericUpDownMinPulseLength;
        private System.Windows.Forms.Button buttonSetMinPulseLength;
        private System.Windows.Forms.NumericUpDown numericUpDownRadioChn;
        private System.Windows.Forms.Button buttonSetRadioChn;
        private System.Windows.Forms.NumericUpDown numericUpDownRadioSettings;
        private System.Windows.Forms.Button buttonSetRadioSettings;
        private System.Windows.Forms.NumericUpDown numericUpDownRelay1Sn;
        private System.Windows.Forms.NumericUpDown numericUpDownRelay2Sn;
        private System.Windows.Forms.Button buttonSetRelayDevicesSn;
        private System.Windows.Forms.TextBox textBoxLog;
        private System.IO.Ports.SerialPort serialPort;
        private System.Windows.Forms.Timer timerCom;
    }
}
