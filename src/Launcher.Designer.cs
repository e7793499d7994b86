namespace MedievalSMP
{
    partial class Launcher
    {
        private System.ComponentModel.IContainer components = null;
        private Guna.UI2.WinForms.Guna2BorderlessForm LauncherBorderless;
        private Guna.UI2.WinForms.Guna2CustomGradientPanel PlayerAuthGradientBackground;
        private Guna.UI2.WinForms.Guna2ControlBox guna2ControlBox3;
        private Guna.UI2.WinForms.Guna2ControlBox guna2ControlBox1;
        private Guna.UI2.WinForms.Guna2ControlBox guna2ControlBox2;
        private Guna.UI2.WinForms.Guna2PictureBox LauncherBackground;
        private Guna.UI2.WinForms.Guna2Button LauncherPlay;
        private Guna.UI2.WinForms.Guna2PictureBox LauncherLogo;
        private Guna.UI2.WinForms.Guna2PictureBox LauncherPlayerHead;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Launcher));
            this.LauncherBorderless = new Guna.UI2.WinForms.Guna2BorderlessForm(this.components);
            this.PlayerAuthGradientBackground = new Guna.UI2.WinForms.Guna2CustomGradientPanel();
            this.LauncherPlayerHead = new Guna.UI2.WinForms.Guna2PictureBox();
            this.LauncherLogo = new Guna.UI2.WinForms.Guna2PictureBox();
            this.LauncherPlay = new Guna.UI2.WinForms.Guna2Button();
            this.guna2ControlBox3 = new Guna.UI2.WinForms.Guna2ControlBox();
            this.guna2ControlBox1 = new Guna.UI2.WinForms.Guna2ControlBox();
            this.guna2ControlBox2 = new Guna.UI2.WinForms.Guna2ControlBox();
            this.LauncherBackground = new Guna.UI2.WinForms.Guna2PictureBox();
            this.PlayerAuthGradientBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LauncherPlayerHead)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LauncherLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LauncherBackground)).BeginInit();
            this.SuspendLayout();
            // 
            // LauncherBorderless
            // 
            this.LauncherBorderless.AnimateWindow = true;
            this.LauncherBorderless.AnimationInterval = 600;
            this.LauncherBorderless.AnimationType = Guna.UI2.WinForms.Guna2BorderlessForm.AnimateWindowType.AW_CENTER;
            this.LauncherBorderless.BorderRadius = 50;
            this.LauncherBorderless.ContainerControl = this;
            this.LauncherBorderless.DockIndicatorTransparencyValue = 1D;
            this.LauncherBorderless.DragStartTransparencyValue = 1D;
            this.LauncherBorderless.ShadowColor = System.Drawing.Color.Gray;
            this.LauncherBorderless.TransparentWhileDrag = true;
            // 
            // PlayerAuthGradientBackground
            // 
            this.PlayerAuthGradientBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PlayerAuthGradientBackground.Controls.Add(this.LauncherPlayerHead);
            this.PlayerAuthGradientBackground.Controls.Add(this.LauncherLogo);
            this.PlayerAuthGradientBackground.Controls.Add(this.LauncherPlay);
            this.PlayerAuthGradientBackground.Controls.Add(this.guna2ControlBox3);
            this.PlayerAuthGradientBackground.Controls.Add(this.guna2ControlBox1);
            this.PlayerAuthGradientBackground.Controls.Add(this.guna2ControlBox2);
            this.PlayerAuthGradientBackground.Controls.Add(this.LauncherBackground);
            this.PlayerAuthGradientBackground.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.PlayerAuthGradientBackground.FillColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
            this.PlayerAuthGradientBackground.FillColor3 = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.PlayerAuthGradientBackground.FillColor4 = System.Drawing.Color.FromArgb(((int)(((byte)(15)))), ((int)(((byte)(15)))), ((int)(((byte)(15)))));
            this.PlayerAuthGradientBackground.Location = new System.Drawing.Point(-4, -7);
            this.PlayerAuthGradientBackground.Name = "PlayerAuthGradientBackground";
            this.PlayerAuthGradientBackground.Size = new System.Drawing.Size(806, 463);
            this.PlayerAuthGradientBackground.TabIndex = 1;
            this.PlayerAuthGradientBackground.Paint += new System.Windows.Forms.PaintEventHandler(this.PlayerAuthGradientBackground_Paint);
            // 
            // LauncherPlayerHead
            // 
            this.LauncherPlayerHead.BackColor = System.Drawing.Color.Transparent;
            this.LauncherPlayerHead.BorderRadius = 16;
            this.LauncherPlayerHead.FillColor = System.Drawing.Color.Gainsboro;
            this.LauncherPlayerHead.ImageRotate = 0F;
            this.LauncherPlayerHead.Location = new System.Drawing.Point(354, 371);
            this.LauncherPlayerHead.Name = "LauncherPlayerHead";
            this.LauncherPlayerHead.Size = new System.Drawing.Size(63, 63);
            this.LauncherPlayerHead.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.LauncherPlayerHead.TabIndex = 12;
            this.LauncherPlayerHead.TabStop = false;
            this.LauncherPlayerHead.UseTransparentBackground = true;
            this.LauncherPlayerHead.Click += new System.EventHandler(this.LauncherPlayerHead_Click);
            // 
            // LauncherLogo
            // 
            this.LauncherLogo.BackColor = System.Drawing.Color.Transparent;
            this.LauncherLogo.BorderRadius = 16;
            this.LauncherLogo.FillColor = System.Drawing.Color.Gainsboro;
            this.LauncherLogo.ImageRotate = 0F;
            this.LauncherLogo.Location = new System.Drawing.Point(16, 19);
            this.LauncherLogo.Name = "LauncherLogo";
            this.LauncherLogo.Size = new System.Drawing.Size(100, 100);
            this.LauncherLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.LauncherLogo.TabIndex = 11;
            this.LauncherLogo.TabStop = false;
            this.LauncherLogo.UseTransparentBackground = true;
            this.LauncherLogo.Click += new System.EventHandler(this.LauncherLogo_Click);
            // 
            // LauncherPlay
            // 
            this.LauncherPlay.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.LauncherPlay.Animated = true;
            this.LauncherPlay.BackColor = System.Drawing.Color.Transparent;
            this.LauncherPlay.BorderRadius = 16;
            this.LauncherPlay.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LauncherPlay.DisabledState.BorderColor = System.Drawing.Color.DarkGray;
            this.LauncherPlay.DisabledState.CustomBorderColor = System.Drawing.Color.DarkGray;
            this.LauncherPlay.DisabledState.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(169)))), ((int)(((byte)(169)))), ((int)(((byte)(169)))));
            this.LauncherPlay.DisabledState.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(141)))), ((int)(((byte)(141)))), ((int)(((byte)(141)))));
            this.LauncherPlay.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.LauncherPlay.Font = new System.Drawing.Font("Segoe UI", 24F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LauncherPlay.ForeColor = System.Drawing.Color.White;
            this.LauncherPlay.Location = new System.Drawing.Point(148, 371);
            this.LauncherPlay.Name = "LauncherPlay";
            this.LauncherPlay.Size = new System.Drawing.Size(200, 63);
            this.LauncherPlay.TabIndex = 10;
            this.LauncherPlay.Text = "Jouer";
            this.LauncherPlay.UseTransparentBackground = true;
            this.LauncherPlay.Click += new System.EventHandler(this.LauncherPlay_Click);
            // 
            // guna2ControlBox3
            // 
            this.guna2ControlBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.guna2ControlBox3.Animated = true;
            this.guna2ControlBox3.BackColor = System.Drawing.Color.Transparent;
            this.guna2ControlBox3.BorderRadius = 8;
            this.guna2ControlBox3.ControlBoxType = Guna.UI2.WinForms.Enums.ControlBoxType.MaximizeBox;
            this.guna2ControlBox3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.guna2ControlBox3.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.guna2ControlBox3.IconColor = System.Drawing.Color.White;
            this.guna2ControlBox3.Location = new System.Drawing.Point(706, 19);
            this.guna2ControlBox3.Name = "guna2ControlBox3";
            this.guna2ControlBox3.Size = new System.Drawing.Size(40, 40);
            this.guna2ControlBox3.TabIndex = 8;
            this.guna2ControlBox3.UseTransparentBackground = true;
            // 
            // guna2ControlBox1
            // 
            this.guna2ControlBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.guna2ControlBox1.Animated = true;
            this.guna2ControlBox1.BackColor = System.Drawing.Color.Transparent;
            this.guna2ControlBox1.BorderRadius = 8;
            this.guna2ControlBox1.ControlBoxType = Guna.UI2.WinForms.Enums.ControlBoxType.MinimizeBox;
            this.guna2ControlBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.guna2ControlBox1.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.guna2ControlBox1.IconColor = System.Drawing.Color.White;
            this.guna2ControlBox1.Location = new System.Drawing.Point(660, 19);
            this.guna2ControlBox1.Name = "guna2ControlBox1";
            this.guna2ControlBox1.Size = new System.Drawing.Size(40, 40);
            this.guna2ControlBox1.TabIndex = 7;
            this.guna2ControlBox1.UseTransparentBackground = true;
            // 
            // guna2ControlBox2
            // 
            this.guna2ControlBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.guna2ControlBox2.Animated = true;
            this.guna2ControlBox2.BackColor = System.Drawing.Color.Transparent;
            this.guna2ControlBox2.BorderRadius = 8;
            this.guna2ControlBox2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.guna2ControlBox2.FillColor = System.Drawing.Color.FromArgb(((int)(((byte)(35)))), ((int)(((byte)(35)))), ((int)(((byte)(35)))));
            this.guna2ControlBox2.IconColor = System.Drawing.Color.White;
            this.guna2ControlBox2.Location = new System.Drawing.Point(752, 19);
            this.guna2ControlBox2.Name = "guna2ControlBox2";
            this.guna2ControlBox2.Size = new System.Drawing.Size(40, 40);
            this.guna2ControlBox2.TabIndex = 6;
            this.guna2ControlBox2.UseTransparentBackground = true;
            // 
            // LauncherBackground
            // 
            this.LauncherBackground.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LauncherBackground.BackColor = System.Drawing.Color.Transparent;
            this.LauncherBackground.ImageRotate = 0F;
            this.LauncherBackground.Location = new System.Drawing.Point(127, 3);
            this.LauncherBackground.Name = "LauncherBackground";
            this.LauncherBackground.Size = new System.Drawing.Size(679, 460);
            this.LauncherBackground.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.LauncherBackground.TabIndex = 9;
            this.LauncherBackground.TabStop = false;
            this.LauncherBackground.UseTransparentBackground = true;
            this.LauncherBackground.Click += new System.EventHandler(this.LauncherBackground_Click);
            // 
            // Launcher
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.PlayerAuthGradientBackground);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Launcher";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Launcher";
            this.PlayerAuthGradientBackground.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LauncherPlayerHead)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LauncherLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LauncherBackground)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
