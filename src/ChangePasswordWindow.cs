/*
 * Borderless dialog that lets the signed-in Windows user replace the application's master
 * password. The constructor builds the controls and shows the current Windows account name, and a
 * failure there is reported in a message box rather than thrown. On Change, all three boxes must
 * be filled, the old entry must equal the stored master password, and the new one must differ from
 * it and match the confirmation. Only then is the new password saved, and the window closes only
 * when the save reports 1.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace passwordsafeguard
{
    public class ChangePasswordWindow : System.Windows.Forms.Form
    {
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label PCuser;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label Confirmpassword;
        private System.Windows.Forms.Label newpassword;
        private System.Windows.Forms.Label oldpassword;
        /// <summary>
        /// All three password boxes mask typing with the system password character; their Text is
        /// compared as plain strings in changeBtn_Click.
        /// </summary>
        private System.Windows.Forms.TextBox confirmPassBox;
        private System.Windows.Forms.TextBox passBox;
        private System.Windows.Forms.TextBox oldpassBox;
        private System.Windows.Forms.Button changeBtn;
        private System.Windows.Forms.Button CancelBtn;
        private System.Windows.Forms.Panel panel3;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public ChangePasswordWindow()
        {
            try
            {
                InitializeComponent();
                PCuser.Text = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            }
            catch (Exception ex)
            {
                // Shows the inner exception when present, otherwise the exception itself, with its
                // stack trace.
                MessageBox.Show((ex.InnerException ?? ex).ToString());
            }
        }

        private void changeBtn_Click(object sender, EventArgs e)
        {
            int sqliteHelpers = 0;
            Helper Helper = new Helper(sqliteHelpers);
            // Read before the blank-field check, so it is fetched even when the form is
            // incomplete; the comparisons below are exact, case-sensitive string equality.
            string currentPassword = Helper.getMasterPassword();

            if (!string.IsNullOrEmpty(oldpassBox.Text) && !string.IsNullOrEmpty(passBox.Text) && !string.IsNullOrEmpty(confirmPassBox.Text))
            {
                if (oldpassBox.Text != currentPassword)
                {
                    MessageBox.Show("The old Password is not correct!");
                }
                else if (oldpassBox.Text == passBox.Text)
                {
                    MessageBox.Show("The old and new Password cant be same!");
                }
                else if (passBox.Text != confirmPassBox.Text)
                {
                    MessageBox.Show("The confirm Password and new Password must be same!");
                }
                else if (passBox.Text == confirmPassBox.Text)
                {
                    Helper helpers = new Helper(sqliteHelpers);
                    // A result other than 1 leaves the window open without any message.
                    int result = helpers.SaveMasterPassword(passBox.Text, false);

                    if (result == 1)
                    {
                        MessageBox.Show("Password Changed Successfully!");
                        Close();
                    }
                }
                else
                {
                    MessageBox.Show("Please Enter Correct Passowrd !", "Wrong Password", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
            }
            else
            {
                MessageBox.Show("Please dont left any field blank!");
            }
        }

        private void CancelBtn_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container needs disposing here; base.Dispose then disposes the
            // form and its child controls.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordWindow));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PCuser = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.confirmPassBox = new System.Windows.Forms.TextBox();
            this.passBox = new System.Windows.Forms.TextBox();
            this.oldpassBox = new System.Windows.Forms.TextBox();
            this.Confirmpassword = new System.Windows.Forms.Label();
            this.newpassword = new System.Windows.Forms.Label();
            this.oldpassword = new System.Windows.Forms.Label();
            this.changeBtn = new System.Windows.Forms.Button();
            this.CancelBtn = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.BackgroundImage = global::passwordsafeguard.Properties.Resources.User2;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox1.Image = global::passwordsafeguard.Properties.Resources.User1;
            this.pictureBox1.Location = new System.Drawing.Point(8, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 60);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.PCuser);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(4, 35);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(360, 66);
            this.panel1.TabIndex = 1;
            // 
            // PCuser
            // 
            this.PCuser.AutoSize = true;
            this.PCuser.BackColor = System.Drawing.Color.Transparent;
            this.PCuser.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.PCuser.ForeColor = System.Drawing.Color.Aquamarine;
            this.PCuser.Location = new System.Drawing.Point(82, 24);
            this.PCuser.Name = "PCuser";
            this.PCuser.Size = new System.Drawing.Size(88, 18);
            this.PCuser.TabIndex = 1;
            this.PCuser.Text = "UserName";
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Transparent;
            this.panel2.Controls.Add(this.confirmPassBox);
            this.panel2.Controls.Add(this.passBox);
            this.panel2.Controls.Add(this.oldpassBox);
            this.panel2.Controls.Add(this.Confirmpassword);
            this.panel2.Controls.Add(this.newpassword);
            this.panel2.Controls.Add(this.oldpassword);
            this.panel2.Location = new System.Drawing.Point(12, 107);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(347, 79);
            this.panel2.TabIndex = 2;
            // 
            // confirmPassBox
            // 
            this.confirmPassBox.Location = new System.Drawing.Point(188, 53);
            this.confirmPassBox.Name = "confirmPassBox";
            this.confirmPassBox.Size = new System.Drawing.Size(165, 20);
            this.confirmPassBox.TabIndex = 5;
            this.confirmPassBox.UseSystemPasswordChar = true;
            // 
            // passBox
            // 
            this.passBox.Location = new System.Drawing.Point(188, 27);
            this.passBox.Name = "passBox";
            this.passBox.Size = new System.Drawing.Size(164, 20);
            this.passBox.TabIndex = 4;
            this.passBox.UseSystemPasswordChar = true;

            // 
            // oldpassBox
            // 
            this.oldpassBox.Location = new System.Drawing.Point(188, 1);
            this.oldpassBox.Name = "oldpassBox";
            this.oldpassBox.Size = new System.Drawing.Size(164, 20);
            this.oldpassBox.TabIndex = 3;
            this.oldpassBox.UseSystemPasswordChar = true;
            // 
            // Confirmpassword
            // 
            this.Confirmpassword.AutoSize = true;
            this.Confirmpassword.BackColor = System.Drawing.Color.Transparent;
            this.Confirmpassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Confirmpassword.ForeColor = System.Drawing.Color.Aquamarine;
            this.Confirmpassword.Location = new System.Drawing.Point(3, 52);
            this.Confirmpassword.Name = "Confirmpassword";
            this.Confirmpassword.Size = new System.Drawing.Size(163, 18);
            this.Confirmpassword.TabIndex = 2;
            this.Confirmpassword.Text = "Confirm Password : ";
            // 
            // newpassword
            // 
            this.newpassword.AutoSize = true;
            this.newpassword.BackColor = System.Drawing.Color.Transparent;
            this.newpassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.newpassword.ForeColor = System.Drawing.Color.Aquamarine;
            this.newpassword.Location = new System.Drawing.Point(31, 26);
            this.newpassword.Name = "newpassword";
            this.newpassword.Size = new System.Drawing.Size(131, 18);
            this.newpassword.TabIndex = 1;
            this.newpassword.Text = "NewPassword : ";
            // 
            // oldpassword
            // 
            this.oldpassword.AutoSize = true;
            this.oldpassword.BackColor = System.Drawing.Color.Transparent;
            this.oldpassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.oldpassword.ForeColor = System.Drawing.Color.Aquamarine;
            this.oldpassword.Location = new System.Drawing.Point(33, 0);
            this.oldpassword.Name = "oldpassword";
            this.oldpassword.Size = new System.Drawing.Size(129, 18);
            this.oldpassword.TabIndex = 0;
            this.oldpassword.Text = "Old Password : ";
            // 
            // changeBtn
            // 
            this.changeBtn.BackColor = System.Drawing.Color.Transparent;
            this.changeBtn.BackgroundImage = global::passwordsafeguard.Properties.Resources.Submit;
            this.changeBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.changeBtn.FlatAppearance.BorderSize = 0;
            this.changeBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.changeBtn.Location = new System.Drawing.Point(17, 12);
            this.changeBtn.Name = "changeBtn";
            this.changeBtn.Size = new System.Drawing.Size(101, 27);
            this.changeBtn.TabIndex = 3;
            this.changeBtn.UseVisualStyleBackColor = false;
            this.changeBtn.Click += new System.EventHandler(this.changeBtn_Click);
            // 
            // CancelBtn
            // 
            this.CancelBtn.BackColor = System.Drawing.Color.Transparent;
            this.CancelBtn.BackgroundImage = global::passwordsafeguard.Properties.Resources.exitbg;
            this.CancelBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.CancelBtn.FlatAppearance.BorderSize = 0;
            this.CancelBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.CancelBtn.ForeColor = System.Drawing.Color.White;
            this.CancelBtn.Location = new System.Drawing.Point(132, 12);
            this.CancelBtn.Name = "CancelBtn";
            this.CancelBtn.Size = new System.Drawing.Size(101, 27);
            this.CancelBtn.TabIndex = 4;
            this.CancelBtn.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.CancelBtn.UseVisualStyleBackColor = false;
            this.CancelBtn.Click += new System.EventHandler(this.CancelBtn_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.changeBtn);
            this.panel3.Controls.Add(this.CancelBtn);
            this.panel3.Location = new System.Drawing.Point(88, 187);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(242, 60);
            this.panel3.TabIndex = 5;
            // 
            // ChangePasswordWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::passwordsafeguard.Properties.Resources.changePassBG;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(368, 249);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ChangePasswordWindow";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ChangePasswordWindow";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
