using Newtonsoft.Json;
using R2N2.Models;
using R2N2.Library;
using ZalreNia.Library;
using NudgeLeaf.Library;

namespace R2N2
{
    public class Form1 : Form
    {
        private static List<Factoid> facts = new List<Factoid>();
        private static int factIndex = 0;
        private static UserAction action = new UserAction();
        private static Event evnt = new Event();
        private System.Windows.Forms.Timer myTimer = new System.Windows.Forms.Timer();
        private Random rnd = new Random();
        private static bool ignored = true;
        private int myTime;
        private string user = "";
        private int userId;
        private System.ComponentModel.IContainer components = null;

        public Form1()
        {
            InitializeComponent();

            user = getUser();
            notifyIcon1.Icon = System.Drawing.SystemIcons.Exclamation;
            notifyIcon1.Visible = false;
            
            LoadTime();
            LoadFactoids();
            lblUser.Text = user;

            GetUserId();
            evnt.Id = 0;
            this.WindowState = FormWindowState.Minimized;
            Init_Timer();

        }

        private async void GetUserId()
        {
            userId = await ApiRepos.GetUserIDAsync(EncryptionSvc.EncryptString(Globals.GetCryKey(), user));
            action.UserId = userId;
            evnt.UserId = action.UserId;
        }

        private String getUser()
        {
            try
            {
                user = System.DirectoryServices.AccountManagement.UserPrincipal.Current.DisplayName;
            }
            catch (Exception ex)
            {
                
            }
            

            if (string.IsNullOrEmpty(user))
            {
                user = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            }

            return user;
        }

        private async Task SaveEvent()
        {
            evnt.DateCreated = DateTime.Now;
            evnt.Id = await ApiRepos.SaveEventAsync(evnt);
        }
        private async void LoadFactoids()
        {
            facts = await ApiRepos.GetFactoidsAsync();
        }

        private async void WakeDb()
        {
            //api is sleeping...
            await ApiRepos.WakeDb();
        }

        private void LoadTime()
        {
            if (System.IO.File.Exists("SavedTime.json"))
            {


                //Reading text from file  
                var jsonString = ReadJson("SavedTime.json");

                MyTime time = JsonConvert.DeserializeObject<MyTime>(jsonString);
                myTime = time.myTime;
                this.nudTiming.Value = time.myTime;

            }
            else
            {
                myTime = (int)this.nudTiming.Value;
            }
        }

        public void StartTimer() { myTimer.Start(); }

        private void Form1_Resize(object sender, EventArgs e)
        {
        }
        private void Init_Timer()
        {
            myTimer.Interval = myTime * 1000;
            if (this.WindowState == FormWindowState.Minimized)
            {
                ShowInTaskbar = false;
                notifyIcon1.Visible = true;
                myTimer.Tick += new System.EventHandler(myTimer_Tick);
                myTimer.Start();
            }
            else
            {
                notifyIcon1.Visible = false;
                myTimer.Stop();
            }


        }

        void myTimer_Tick(object sender, EventArgs e)
        {
            if (facts.Count > 0)
            {
                ShowTip();
            }
            else
            {
                myTimer.Stop();
                MessageBox.Show("No facts were loaded.", "Alert");
                myTimer.Start();
            }
        }

        private async void ShowTip()
        {
            myTimer.Stop();
            factIndex = rnd.Next(0, facts.Count);

            await SaveEvent();
            ResetUserAction();
            action.EventId = evnt.Id;
            action.FactId = facts[factIndex].Id;
            action.DateCreated = DateTime.Now;
            notifyIcon1.Visible = true;
            notifyIcon1.ShowBalloonTip(5000, "Did you know?", facts[factIndex].Question, ToolTipIcon.None);
        }

        private void btnGo_Click(object sender, EventArgs e)
        {
            myTime = (int)this.nudTiming.Value;

            string json = "{\"myTime\": " + myTime.ToString() + "}";

            WriteJson(json, "SavedTime.json");
        }

        private void WriteJson(string json, string fileName)
        {
            using (System.IO.StreamWriter file =
                new System.IO.StreamWriter(fileName))
            {
                file.Write(json);
            }
        }

        private string ReadJson(string fileName)
        {
            using (StreamReader sr = new StreamReader(fileName))
            {
                return sr.ReadToEnd();
            }
        }

        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            this.ShowInTaskbar = true;
            this.WindowState = FormWindowState.Normal;
        }

        private async void notifyIcon1_BalloonTipClicked(object sender, EventArgs e)
        {
            action.EventId = evnt.Id;
            action.DateCreated = DateTime.Now;
            action.Ignored = false;
            ignored = false;
            action.ClickedAnswer = true;
            await SaveUserAction(action);

            Form fact = new FactDisplay(facts[factIndex], action, this);
            ignored = true;       
            fact.Text = facts[factIndex].Question;
            myTimer.Stop();
            fact.Show();
        }

        private void GoToLink()
        {
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = facts[factIndex].Link,
                UseShellExecute = true
            });
        }

        private void Form1_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        private static async Task SetIgnored()
        {
            if (ignored)
            {
                action.Ignored = true;
                action.DateCreated = DateTime.Now;

                if (evnt.Id != 0)
                {
                    await ApiRepos.SaveUserActionAsync(action);
                }
            }
        }

        public async Task<bool> SaveUserAction(UserAction ua)
        {
            action = ua;
            if (evnt.Id != 0)
            {
                return await ApiRepos.SaveUserActionAsync(action);
            }
            else
            {
                return false;
            }
        }

        private void ResetUserAction()
        {
            action.ClickedAnswer = false;
            action.ClickedLink = false;
            action.Ignored = true;
        }

        private async void notifyIcon1_BalloonTipClosed(object sender, EventArgs e)
        {
            await SetIgnored();
            myTimer.Stop();
            Exit_App();
        }

        public void Exit_App()
        {
            if (System.Windows.Forms.Application.MessageLoop)
            {
                // WinForms app
                System.Windows.Forms.Application.Exit();
            }
            else
            {
                // Console app
                System.Environment.Exit(1);
            }
        }

        #region Windows Form Designer generated code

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




        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.btnGo = new System.Windows.Forms.Button();
            this.nudTiming = new System.Windows.Forms.NumericUpDown();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblUser = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.nudTiming)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Did you know???";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.BalloonTipClicked += new System.EventHandler(this.notifyIcon1_BalloonTipClicked);
            this.notifyIcon1.BalloonTipClosed += new System.EventHandler(this.notifyIcon1_BalloonTipClosed);
            this.notifyIcon1.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseClick);
            // 
            // btnGo
            // 
            this.btnGo.Location = new System.Drawing.Point(169, 22);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(75, 23);
            this.btnGo.TabIndex = 0;
            this.btnGo.Text = "Save";
            this.btnGo.UseVisualStyleBackColor = true;
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // nudTiming
            // 
            this.nudTiming.Location = new System.Drawing.Point(107, 22);
            this.nudTiming.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nudTiming.Minimum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudTiming.Name = "nudTiming";
            this.nudTiming.Size = new System.Drawing.Size(56, 23);
            this.nudTiming.TabIndex = 1;
            this.nudTiming.Value = new decimal(new int[] {
            60,
            0,
            0,
            0});
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nudTiming);
            this.groupBox1.Controls.Add(this.btnGo);
            this.groupBox1.Location = new System.Drawing.Point(30, 26);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(259, 70);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Timer Settings";
            // 
            // lblUser
            // 
            this.lblUser.AutoSize = true;
            this.lblUser.Location = new System.Drawing.Point(30, 99);
            this.lblUser.Name = "lblUser";
            this.lblUser.Size = new System.Drawing.Size(38, 15);
            this.lblUser.TabIndex = 3;
            this.lblUser.Text = "label1";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "Form1";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Resize += new System.EventHandler(this.Form1_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.nudTiming)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private NotifyIcon notifyIcon1;
        private Button btnGo;
        private NumericUpDown nudTiming;
        private GroupBox groupBox1;
        private Label lblUser;
    }
}
