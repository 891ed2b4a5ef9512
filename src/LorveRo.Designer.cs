namespace LorveRo
{
    partial class LorveRo
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LorveRo));
            this.tabNavegador = new System.Windows.Forms.TabPage();
            this.pictureBoxGoogle = new System.Windows.Forms.PictureBox();
            this.pictureBoxBack = new System.Windows.Forms.PictureBox();
            this.pictureBoxNext = new System.Windows.Forms.PictureBox();
            this.pictureBoxRefresh = new System.Windows.Forms.PictureBox();
            this.pictureBoxHome = new System.Windows.Forms.PictureBox();
            this.textBoxUrl = new System.Windows.Forms.TextBox();
            this.webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dehuToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.seguridadSocialToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.Favoritos = new System.Windows.Forms.ToolStripMenuItem();


            this.tabNavegador.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGoogle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNext)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRefresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHome)).BeginInit();

            ((System.ComponentModel.ISupportInitialize)(this.webView21)).BeginInit();
            this.tabControl1.SuspendLayout();

            this.SuspendLayout();
            // 
            // tabNavegador
            // 
            this.tabNavegador.Controls.Add(this.pictureBoxGoogle);
            this.tabNavegador.Controls.Add(this.pictureBoxBack);
            this.tabNavegador.Controls.Add(this.pictureBoxNext);
            this.tabNavegador.Controls.Add(this.pictureBoxRefresh);
            this.tabNavegador.Controls.Add(this.pictureBoxHome);
            this.tabNavegador.Controls.Add(this.textBoxUrl);
            this.tabNavegador.Controls.Add(this.webView21);
            this.tabNavegador.Location = new System.Drawing.Point(4, 22);
            this.tabNavegador.Name = "tabNavegador";
            this.tabNavegador.Padding = new System.Windows.Forms.Padding(3);
            this.tabNavegador.Size = new System.Drawing.Size(1392, 874);
            this.tabNavegador.TabIndex = 1;
            this.tabNavegador.Text = "Navegador";
            this.tabNavegador.UseVisualStyleBackColor = true;
            // 
            // pictureBoxGoogle
            // 
            this.pictureBoxGoogle.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pictureBoxGoogle.Image = global::LorveRo.Properties.Resources.kisspng_google_logo;
            this.pictureBoxGoogle.Location = new System.Drawing.Point(134, 14);
            this.pictureBoxGoogle.Name = "pictureBoxGoogle";
            this.pictureBoxGoogle.Size = new System.Drawing.Size(32, 23);
            this.pictureBoxGoogle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxGoogle.TabIndex = 8;
            this.pictureBoxGoogle.TabStop = false;
            this.pictureBoxGoogle.Click += new System.EventHandler(this.pictureBoxGoogle_Click);
            // 
            // pictureBoxBack
            // 
            this.pictureBoxBack.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pictureBoxBack.Image = global::LorveRo.Properties.Resources.navigation_back;
            this.pictureBoxBack.Location = new System.Drawing.Point(8, 14);
            this.pictureBoxBack.Name = "pictureBoxBack";
            this.pictureBoxBack.Size = new System.Drawing.Size(33, 23);
            this.pictureBoxBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxBack.TabIndex = 4;
            this.pictureBoxBack.TabStop = false;
            this.pictureBoxBack.Click += new System.EventHandler(this.pictureBoxBack_Click);
            // 
            // pictureBoxNext
            // 
            this.pictureBoxNext.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pictureBoxNext.Image = global::LorveRo.Properties.Resources.nagivation_next;
            this.pictureBoxNext.Location = new System.Drawing.Point(47, 14);
            this.pictureBoxNext.Name = "pictureBoxNext";
            this.pictureBoxNext.Size = new System.Drawing.Size(30, 23);
            this.pictureBoxNext.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxNext.TabIndex = 5;
            this.pictureBoxNext.TabStop = false;
            this.pictureBoxNext.Click += new System.EventHandler(this.pictureBoxNext_Click);
            // 
            // pictureBoxRefresh
            // 
            this.pictureBoxRefresh.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pictureBoxRefresh.Image = global::LorveRo.Properties.Resources.navigation_reload;
            this.pictureBoxRefresh.Location = new System.Drawing.Point(83, 14);
            this.pictureBoxRefresh.Name = "pictureBoxRefresh";
            this.pictureBoxRefresh.Size = new System.Drawing.Size(32, 23);
            this.pictureBoxRefresh.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxRefresh.TabIndex = 6;
            this.pictureBoxRefresh.TabStop = false;
            this.pictureBoxRefresh.Click += new System.EventHandler(this.pictureBoxRefresh_Click);
            // 
            // pictureBoxHome
            // 
            this.pictureBoxHome.BackColor = System.Drawing.Color.WhiteSmoke;
            this.pictureBoxHome.Image = global::LorveRo.Properties.Resources.navigation_home;
            this.pictureBoxHome.Location = new System.Drawing.Point(185, 14);
            this.pictureBoxHome.Name = "pictureBoxHome";
            this.pictureBoxHome.Size = new System.Drawing.Size(29, 23);
            this.pictureBoxHome.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxHome.TabIndex = 7;
            this.pictureBoxHome.TabStop = false;
            this.pictureBoxHome.Click += new System.EventHandler(this.pictureBoxHome_Click);
            // 
            // textBoxUrl
            // 
            this.textBoxUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUrl.BackColor = System.Drawing.SystemColors.Window;
            this.textBoxUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBoxUrl.Location = new System.Drawing.Point(220, 14);
            this.textBoxUrl.Name = "textBoxUrl";
            this.textBoxUrl.Size = new System.Drawing.Size(1172, 23);
            this.textBoxUrl.TabIndex = 2;
            this.textBoxUrl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxUrl_KeyDown);
            // 
            // webView21
            // 
            this.webView21.AllowExternalDrop = true;
            this.webView21.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.webView21.CreationProperties = null;
            this.webView21.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webView21.Location = new System.Drawing.Point(3, 39);
            this.webView21.Name = "webView21";
            this.webView21.Size = new System.Drawing.Size(1389, 835);
            this.webView21.TabIndex = 2;
            this.webView21.ZoomFactor = 1D;
            this.webView21.CoreWebView2InitializationCompleted += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs>(this.webView21_CoreWebView2InitializationCompleted);
            this.webView21.NavigationStarting += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs>(this.webView21_NavigationStarting);
            this.webView21.SourceChanged += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2SourceChangedEventArgs>(this.webView21_SourceChanged);
            this.webView21.KeyDown += new System.Windows.Forms.KeyEventHandler(this.webView21_KeyDown);

            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabNavegador);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(1400, 900);
            this.tabControl1.TabIndex = 8;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // dehuToolStripMenuItem
            // 
            this.dehuToolStripMenuItem.Name = "dehuToolStripMenuItem";
            this.dehuToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.dehuToolStripMenuItem.Text = "Dehu";
            // 
            // seguridadSocialToolStripMenuItem
            // 
            this.seguridadSocialToolStripMenuItem.Name = "seguridadSocialToolStripMenuItem";
            this.seguridadSocialToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.seguridadSocialToolStripMenuItem.Text = "Seguridad Social";
            // 
            // Favoritos
            // 
            this.Favoritos.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dehuToolStripMenuItem,
            this.seguridadSocialToolStripMenuItem});
            this.Favoritos.Name = "Favoritos";
            this.Favoritos.Size = new System.Drawing.Size(67, 20);
            this.Favoritos.Text = "Favoritos";
            // 
            // LorveRo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1400, 900);
            this.Controls.Add(this.tabControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LorveRo";
            this.Text = "LorveRo";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LorveRo_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.LorveRo_FormClosed);
            this.Load += new System.EventHandler(this.LorveRo_Load);

            this.tabNavegador.ResumeLayout(false);
            this.tabNavegador.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxGoogle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxNext)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxRefresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxHome)).EndInit();

            ((System.ComponentModel.ISupportInitialize)(this.webView21)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabPage tabNavegador;
        private System.Windows.Forms.TextBox textBoxUrl;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView21;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.PictureBox pictureBoxHome;
        private System.Windows.Forms.PictureBox pictureBoxRefresh;
        private System.Windows.Forms.PictureBox pictureBoxNext;
        private System.Windows.Forms.PictureBox pictureBoxBack;
        private System.Windows.Forms.PictureBox pictureBoxGoogle;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem dehuToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem seguridadSocialToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem Favoritos;
    }
}
