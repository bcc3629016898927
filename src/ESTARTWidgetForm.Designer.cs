namespace ESTARTWidget
{
	partial class ESTARTWidgetForm
	{
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージド リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ESTARTWidgetForm));
			this.navigationBrowser = new System.Windows.Forms.WebBrowser();
			this.mainBrowser = new System.Windows.Forms.WebBrowser();
			this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.終了XToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pushTimer = new System.Windows.Forms.Timer(this.components);
			this.ActivateRequestCheckTimer = new System.Windows.Forms.Timer(this.components);
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// navigationBrowser
			// 
			this.navigationBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
			this.navigationBrowser.Location = new System.Drawing.Point(-1, -1);
			this.navigationBrowser.MinimumSize = new System.Drawing.Size(348, 20);
			this.navigationBrowser.Name = "navigationBrowser";
			this.navigationBrowser.ScriptErrorsSuppressed = true;
			this.navigationBrowser.Size = new System.Drawing.Size(348, 847);
			this.navigationBrowser.TabIndex = 0;
			this.navigationBrowser.Url = new System.Uri("", System.UriKind.Relative);
			this.navigationBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.OnNavigating);
			// 
			// mainBrowser
			// 
			this.mainBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mainBrowser.Location = new System.Drawing.Point(348, -1);
			this.mainBrowser.MinimumSize = new System.Drawing.Size(20, 20);
			this.mainBrowser.Name = "mainBrowser";
			this.mainBrowser.ScriptErrorsSuppressed = true;
			this.mainBrowser.Size = new System.Drawing.Size(716, 847);
			this.mainBrowser.TabIndex = 1;
			this.mainBrowser.Url = new System.Uri("", System.UriKind.Relative);
			// 
			// notifyIcon
			// 
			this.notifyIcon.ContextMenuStrip = this.contextMenuStrip1;
			this.notifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon.Icon")));
			this.notifyIcon.Text = "E START ウィジェット";
			this.notifyIcon.Visible = true;
			this.notifyIcon.BalloonTipClicked += new System.EventHandler(this.notifyIcon_BalloonTipClicked);
			this.notifyIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseClick);
			this.notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon_MouseDoubleClick);
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.終了XToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(114, 26);
			// 
			// 終了XToolStripMenuItem
			// 
			this.終了XToolStripMenuItem.Name = "終了XToolStripMenuItem";
			this.終了XToolStripMenuItem.Size = new System.Drawing.Size(113, 22);
			this.終了XToolStripMenuItem.Text = "終了(&X)";
			this.終了XToolStripMenuItem.Click += new System.EventHandler(this.終了XToolStripMenuItem_Click);
			// 
			// pushTimer
			// 
			this.pushTimer.Enabled = true;
			this.pushTimer.Interval = this.FirstNotifyInterval;
			this.pushTimer.Tick += new System.EventHandler(this.pushTimer_Tick);
			// 
			// ActivateRequestCheckTimer
			// 
			this.ActivateRequestCheckTimer.Enabled = true;
			this.ActivateRequestCheckTimer.Interval = 1000;
			this.ActivateRequestCheckTimer.Tick += new System.EventHandler(OnActivateCheck);
			// 
			// ESTARTWidgetForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1064, 846);
			this.Controls.Add(this.mainBrowser);
			this.Controls.Add(this.navigationBrowser);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(268, 44);
			this.Name = "ESTARTWidgetForm";
			this.Text = "E START ウィジェット";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ESTARTWidgetForm_FormClosing);
			this.ClientSizeChanged += new System.EventHandler(this.ESTARTWidgetForm_ClientSizeChanged);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.WebBrowser navigationBrowser;
		private System.Windows.Forms.WebBrowser mainBrowser;
		private System.Windows.Forms.NotifyIcon notifyIcon;
		private System.Windows.Forms.Timer pushTimer;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
		private System.Windows.Forms.ToolStripMenuItem 終了XToolStripMenuItem;
		private System.Windows.Forms.Timer ActivateRequestCheckTimer;
	}
}
