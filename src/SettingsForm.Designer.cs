namespace Week_Scheduler
{
    partial class SettingsForm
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
            this.groupBox_AutoStartSettings = new System.Windows.Forms.GroupBox();
            this.checkBox_AutoStart = new System.Windows.Forms.CheckBox();
            this.button_ApplyAndSave = new System.Windows.Forms.Button();
            this.button_Cansel = new System.Windows.Forms.Button();
            this.button_ChangePassword = new System.Windows.Forms.Button();
            this.buttonSelectAndBindDevice = new System.Windows.Forms.Button();
            this.buttonSelectAlarmingTack = new System.Windows.Forms.Button();
            this.buttonLoadSchedule = new System.Windows.Forms.Button();
            this.buttonSaveSchedule = new System.Windows.Forms.Button();
            this.groupBox_AutoStartSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox_AutoStartSettings
            // 
            this.groupBox_AutoStartSettings.Controls.Add(this.checkBox_AutoStart);
            this.groupBox_AutoStartSettings.Location = new System.Drawing.Point(12, 12);
            this.groupBox_AutoStartSettings.Name = "groupBox_AutoStartSettings";
            this.groupBox_AutoStartSettings.Size = new System.Drawing.Size(272, 44);
            this.groupBox_AutoStartSettings.TabIndex = 31;
            this.groupBox_AutoStartSettings.TabStop = false;
            this.groupBox_AutoStartSettings.Text = "Настройки автозапуска";
            // 
            // checkBox_AutoStart
            // 
            this.checkBox_AutoStart.AutoSize = true;
            this.checkBox_AutoStart.Location = new System.Drawing.Point(6, 19);
            this.checkBox_AutoStart.Name = "checkBox_AutoStart";
            this.checkBox_AutoStart.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBox_AutoStart.Size = new System.Drawing.Size(249, 17);
            this.checkBox_AutoStart.TabIndex = 21;
            this.checkBox_AutoStart.Text = "Запускать при старте Windows (свернутым)";
            this.checkBox_AutoStart.UseVisualStyleBackColor = true;
            // 
            // button_ApplyAndSave
            // 
            this.button_ApplyAndSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_ApplyAndSave.Location = new System.Drawing.Point(12, 203);
            this.button_ApplyAndSave.Name = "button_ApplyAndSave";
            this.button_ApplyAndSave.Size = new System.Drawing.Size(151, 23);
            this.button_ApplyAndSave.TabIndex = 33;
            this.button_ApplyAndSave.Text = "Применить и сохранить";
            this.button_ApplyAndSave.UseVisualStyleBackColor = true;
            this.button_ApplyAndSave.Click += new System.EventHandler(this.button_ApplyAndSave_Click);
            // 
            // button_Cansel
            // 
            this.button_Cansel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Cansel.Location = new System.Drawing.Point(169, 203);
            this.button_Cansel.Name = "button_Cansel";
            this.button_Cansel.Size = new System.Drawing.Size(115, 23);
            this.button_Cansel.TabIndex = 34;
            this.button_Cansel.Text = "Отмена";
            this.button_Cansel.UseVisualStyleBackColor = true;
            this.button_Cansel.Click += new System.EventHandler(this.button_Cansel_Click);
            // 
            // button_ChangePassword
            // 
            this.button_ChangePassword.Location = new System.Drawing.Point(12, 120);
            this.button_ChangePassword.Name = "button_ChangePassword";
            this.button_ChangePassword.Size = new System.Drawing.Size(271, 23);
            this.button_ChangePassword.TabIndex = 36;
            this.button_ChangePassword.Text = "Сменить пароль";
            this.button_ChangePassword.UseVisualStyleBackColor = true;
            this.button_ChangePassword.Click += new System.EventHandler(this.button_ChangePassword_Click);
            // 
            // buttonSelectAndBindDevice
            // 
            this.buttonSelectAndBindDevice.Location = new System.Drawing.Point(11, 62);
            this.buttonSelectAndBindDevice.Name = "buttonSelectAndBindDevice";
            this.buttonSelectAndBindDevice.Size = new System.Drawing.Size(272, 23);
            this.buttonSelectAndBindDevice.TabIndex = 37;
            this.buttonSelectAndBindDevice.Text = "Выбрать устройство для оповещения";
            this.buttonSelectAndBindDevice.UseVisualStyleBackColor = true;
            this.buttonSelectAndBindDevice.Click += new System.EventHandler(this.buttonSelectAndBindDevice_Click);
            // 
            // buttonSelectAlarmingTack
            // 
            this.buttonSelectAlarmingTack.Location = new System.Drawing.Point(12, 91);
            this.buttonSelectAlarmingTack.Name = "buttonSelectAlarmingTack";
            this.buttonSelectAlarmingTack.Size = new System.Drawing.Size(271, 23);
            this.buttonSelectAlarmingTack.TabIndex = 38;
            this.buttonSelectAlarmingTack.Text = "Выбрать трек для кнопки \"Авария\"";
            this.buttonSelectAlarmingTack.UseVisualStyleBackColor = true;
            this.buttonSelectAlarmingTack.Click += new System.EventHandler(this.buttonSelectAlarmingTack_Click);
            // 
            // buttonLoadSchedule
            // 
            this.buttonLoadSchedule.Location = new System.Drawing.Point(12, 150);
            this.buttonLoadSchedule.Name = "buttonLoadSchedule";
            this.buttonLoadSchedule.Size = new System.Drawing.Size(131, 23);
            this.buttonLoadSchedule.TabIndex = 39;
            this.buttonLoadSchedule.Text = "Загрузить расписание";
            this.buttonLoadSchedule.UseVisualStyleBackColor = true;
            this.buttonLoadSchedule.Click += new System.EventHandler(this.buttonLoadSchedule_Click);
            // 
            // buttonSaveSchedule
            // 
            this.buttonSaveSchedule.Location = new System.Drawing.Point(152, 150);
            this.buttonSaveSchedule.Name = "buttonSaveSchedule";
            this.buttonSaveSchedule.Size = new System.Drawing.Size(131, 23);
            this.buttonSaveSchedule.TabIndex = 40;
            this.buttonSaveSchedule.Text = "Сохранить расписание";
            this.buttonSaveSchedule.UseVisualStyleBackColor = true;
            this.buttonSaveSchedule.Click += new System.EventHandler(this.buttonSaveSchedule_Click);
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.button_ApplyAndSave;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(295, 238);
            this.Controls.Add(this.buttonSaveSchedule);
            this.Controls.Add(this.buttonLoadSchedule);
            this.Controls.Add(this.buttonSelectAlarmingTack);
            this.Controls.Add(this.buttonSelectAndBindDevice);
            this.Controls.Add(this.button_ChangePassword);
            this.Controls.Add(this.button_Cansel);
            this.Controls.Add(this.button_ApplyAndSave);
            this.Controls.Add(this.groupBox_AutoStartSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.Text = "Настройки";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.groupBox_AutoStartSettings.ResumeLayout(false);
            this.groupBox_AutoStartSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox_AutoStartSettings;
        private System.Windows.Forms.CheckBox checkBox_AutoStart;
        private System.Windows.Forms.Button button_ApplyAndSave;
        private System.Windows.Forms.Button button_Cansel;
        private System.Windows.Forms.Button button_ChangePassword;
        private System.Windows.Forms.Button buttonSelectAndBindDevice;
        private System.Windows.Forms.Button buttonSelectAlarmingTack;
        private System.Windows.Forms.Button buttonLoadSchedule;
        private System.Windows.Forms.Button buttonSaveSchedule;
    }
}
