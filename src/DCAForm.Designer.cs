namespace PelvoLio
{
    partial class DCAForm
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
            this.dcaWebView = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // dcaWebView
            // 
            this.dcaWebView.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.dcaWebView.Location = new System.Drawing.Point(0, 0);
            this.dcaWebView.MinimumSize = new System.Drawing.Size(20, 20);
            this.dcaWebView.Name = "dcaWebView";
            this.dcaWebView.Size = new System.Drawing.Size(357, 502);
            this.dcaWebView.TabIndex = 0;
            // 
            // DCAForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(357, 502);
            this.Controls.Add(this.dcaWebView);
            this.Name = "DCAForm";
            this.Text = "DCAForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DCAForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DCAForm_FormClosed);
            this.Load += new System.EventHandler(this.DCAForm_Load);
            this.ResizeEnd += new System.EventHandler(this.DCAForm_ResizeEnd);
            this.SizeChanged += new System.EventHandler(this.DCAForm_SizeChanged);
            this.Resize += new System.EventHandler(this.DCAForm_Resize);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.WebBrowser dcaWebView;
        private System.Windows.Forms.Timer dcaWebViewTimer;
    }
}
