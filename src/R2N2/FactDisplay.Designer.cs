using R2N2.Models;

namespace R2N2
{
    public class FactDisplay : Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public FactDisplay(Factoid fact, UserAction userAct, Form1 mainForm)
        {
            InitializeComponent();
            main = mainForm;
            this.txtFact.Text = fact.Answer;
            this.txtFact.BorderStyle = BorderStyle.None;
            factoid = fact;
            userAction = userAct;
        }

        Form1 main;

        Factoid factoid = new Factoid();
        UserAction userAction = new UserAction();

        private void FactDisplay_Load(object sender, EventArgs e)
        {

        }

        private async void btnLink_Click(object sender, EventArgs e)
        {
            userAction.ClickedLink = true;
            userAction.DateCreated = DateTime.Now;
            await main.SaveUserAction(userAction);
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = factoid.Link,
                UseShellExecute = true
            });
        }

        private void FactDisplay_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.ApplicationExitCall)
            {
                main.Exit_App();
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FactDisplay));
            this.txtFact = new System.Windows.Forms.TextBox();
            this.btnLink = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtFact
            // 
            this.txtFact.Location = new System.Drawing.Point(12, 12);
            this.txtFact.Multiline = true;
            this.txtFact.Name = "txtFact";
            this.txtFact.ReadOnly = true;
            this.txtFact.Size = new System.Drawing.Size(424, 120);
            this.txtFact.TabIndex = 0;
            this.txtFact.TabStop = false;
            // 
            // btnLink
            // 
            this.btnLink.Location = new System.Drawing.Point(12, 138);
            this.btnLink.Name = "btnLink";
            this.btnLink.Size = new System.Drawing.Size(75, 23);
            this.btnLink.TabIndex = 1;
            this.btnLink.Text = "Learn More";
            this.btnLink.UseVisualStyleBackColor = true;
            this.btnLink.Click += new System.EventHandler(this.btnLink_Click);
            // 
            // FactDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 184);
            this.Controls.Add(this.btnLink);
            this.Controls.Add(this.txtFact);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FactDisplay";
            this.Text = "FactDisplay";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FactDisplay_FormClosing);
            this.Load += new System.EventHandler(this.FactDisplay_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TextBox txtFact;
        private Button btnLink;
    }
}
