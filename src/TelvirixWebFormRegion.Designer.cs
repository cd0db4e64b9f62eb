namespace PelvoLio
{
    partial class TelvirixWebFormRegion
    {
        #region Form Region Factory

        public partial class TelvirixWebFormRegionFactory : Microsoft.Office.Tools.Outlook.IFormRegionFactory
        {
            private Microsoft.Office.Tools.Outlook.FormRegionManifest _Manifest;

            public TelvirixWebFormRegionFactory()
            {
                this._Manifest = Globals.Factory.CreateFormRegionManifest();
                TelvirixWebFormRegion.InitializeManifest(this._Manifest, Globals.Factory);
            }

            public Microsoft.Office.Tools.Outlook.FormRegionManifest Manifest
            {
                get { return this._Manifest; }
            }

            public Microsoft.Office.Tools.Outlook.FormRegionBase CreateFormRegion(Microsoft.Office.Interop.Outlook.FormRegion formRegion)
            {
                return new TelvirixWebFormRegion(formRegion);
            }
        }

        #endregion

        public TelvirixWebFormRegion(Microsoft.Office.Interop.Outlook.FormRegion formRegion)
            : base(Globals.Factory, formRegion)
        {
            this.InitializeComponent();
        }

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

        #region Form Region Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.callWebView = new System.Windows.Forms.WebBrowser();
            this.SuspendLayout();
            // 
            // callWebView
            // 
            this.callWebView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.callWebView.Location = new System.Drawing.Point(0, 0);
            this.callWebView.MinimumSize = new System.Drawing.Size(20, 20);
            this.callWebView.Name = "callWebView";
            this.callWebView.Size = new System.Drawing.Size(236, 348);
            this.callWebView.TabIndex = 0;
            // 
            // TelvirixWebFormRegion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.callWebView);
            this.Name = "TelvirixWebFormRegion";
            this.Size = new System.Drawing.Size(236, 348);
            this.FormRegionShowing += new System.EventHandler(this.TelvirixWebFormRegion_FormRegionShowing);
            this.FormRegionClosed += new System.EventHandler(this.TelvirixWebFormRegion_FormRegionClosed);
            this.ResumeLayout(false);

        }

        private static void InitializeManifest(Microsoft.Office.Tools.Outlook.FormRegionManifest manifest,
                                               Microsoft.Office.Tools.Outlook.Factory factory)
        {
            manifest.FormRegionName = "101LINK";
            
            manifest.Icons.Page = global::PelvoLio.Properties.Resources._101_icon;
            
        }

        #endregion

        private System.Windows.Forms.WebBrowser callWebView;
        private System.Windows.Forms.Timer callWebViewTimer;
    }
}
