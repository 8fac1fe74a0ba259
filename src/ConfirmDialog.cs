/*
 * A fixed-size dialog with Yes and Cancel buttons whose message depends on the encoding kind given
 * to the constructor. The Load handler sets the label text. Both buttons share one handler that
 * closes the form, and the caller reads the DialogResult each button sets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace App
{
    public class ConfirmDialog : Form
    {
        private CsvFileHandler.EncodingKind encodingKind;
        private System.ComponentModel.IContainer components;
        private Button yesButton;
        private Panel messagePanel;
        private Label messageLabel;
        private Button cancelButton;

        public ConfirmDialog(CsvFileHandler.EncodingKind kind)
        {
            InitializeComponent();
            // The kind is only read in the Load handler, which fires when the form is shown, so
            // storing it after InitializeComponent is in time.
            encodingKind = kind;
        }

        private void ConfirmDialog_Load(object sender, EventArgs e)
        {
            // 文字コードを完全表示できるか調べる
            switch (encodingKind)
            {
                case CsvFileHandler.EncodingKind.Utf8:
                    this.messageLabel.Text = "完全対応では主にUTF-16/UTF-32/UTF-8のいずれにおいても表示できるはずです。";
                    break;
                case CsvFileHandler.EncodingKind.Legacy:
                    this.messageLabel.Text = "漢字Talkではファイルが正しく表示されないことがあります。";
                    break;
            }
        }

        private void Button_Click(object sender, EventArgs e)
        {
            Close();
        }

        // フォームの使用に使われているすべてのリソースに後処理をする
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.yesButton = new Button();
            this.messagePanel = new Panel();
            this.messageLabel = new Label();
            this.cancelButton = new Button();
            this.messagePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // yesButton
            // 
            this.yesButton.DialogResult = DialogResult.Yes;
            this.yesButton.FlatStyle = FlatStyle.System;
            this.yesButton.Font = new Font(StringDecoder.Decode(""), 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.yesButton.Location = new Point(83, 114);
            this.yesButton.Margin = new Padding(3, 4, 3, 4);
            this.yesButton.Name = StringDecoder.Decode("");
            this.yesButton.Size = new Size(93, 25);
            this.yesButton.TabIndex = 0;
            this.yesButton.Text = StringDecoder.Decode("复柷㉛㎊");
            this.yesButton.UseVisualStyleBackColor = true;
            this.yesButton.Click += new EventHandler(this.Button_Click);
            // 
            // messagePanel
            // 
            this.messagePanel.BackColor = SystemColors.Window;
            this.messagePanel.Controls.Add(this.messageLabel);
            this.messagePanel.Location = new Point(0, 0);
            this.messagePanel.Margin = new Padding(3, 4, 3, 4);
            this.messagePanel.Name = StringDecoder.Decode("");
            this.messagePanel.Size = new Size(296, 91);
            this.messagePanel.TabIndex = 1;
            // 
            // messageLabel
            // 
            this.messageLabel.AutoSize = true;
            this.messageLabel.Font = new Font(StringDecoder.Decode(""), 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.messageLabel.Location = new Point(12, 24);
            this.messageLabel.Name = StringDecoder.Decode("");
            this.messageLabel.Size = new Size(53, 19);
            this.messageLabel.TabIndex = 3;
            this.messageLabel.Text = StringDecoder.Decode("");
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.FlatStyle = FlatStyle.System;
            this.cancelButton.Font = new Font(StringDecoder.Decode(""), 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.cancelButton.Location = new Point(182, 114);
            this.cancelButton.Margin = new Padding(3, 4, 3, 4);
            this.cancelButton.Name = StringDecoder.Decode("");
            this.cancelButton.Size = new Size(100, 25);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = StringDecoder.Decode("夌柰㉔㍨㑅");
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.Button_Click);
            // 
            // ConfirmDialog
            // 
            this.AcceptButton = this.yesButton;
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(294, 152);
            this.ControlBox = false;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.yesButton);
            this.Font = new Font(StringDecoder.Decode("AŘȪ͜сԧفݪࡰ५੫ୢ"), 9F, FontStyle.Regular, GraphicsUnit.Point, 128);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = StringDecoder.Decode("");
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringDecoder.Decode("゠ㇴ㊵㏹㓍㕭弋懵");
            this.Load += new EventHandler(this.ConfirmDialog_Load);
            this.messagePanel.ResumeLayout(false);
            this.messagePanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
