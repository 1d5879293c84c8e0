using System;
using System.Diagnostics;
using Microsoft.VisualBasic.CompilerServices;
using Microsoft.VisualBasic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;

namespace TORTERIO
{
    [DesignerGenerated()]
    public partial class F_Main : Form
    {
        private System.ComponentModel.IContainer components;

        // Form overrides dispose to clean up the component list.
        [DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && components is object)
                    components.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            CMD_LayerONOFF = new Button();
            CMD_ReleaseCache = new Button();
            SuspendLayout();
            // 
            // CMD_LayerONOFF
            // 
            CMD_LayerONOFF.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            CMD_LayerONOFF.Location = new Point(0, 0);
            CMD_LayerONOFF.Name = "CMD_LayerONOFF";
            CMD_LayerONOFF.Size = new Size(301, 29);
            CMD_LayerONOFF.TabIndex = 0;
            CMD_LayerONOFF.Text = "Hidden Geometry ON/OFF";
            CMD_LayerONOFF.UseVisualStyleBackColor = true;
            // 
            // CMD_ReleaseCache
            // 
            CMD_ReleaseCache.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            CMD_ReleaseCache.Location = new Point(0, 28);
            CMD_ReleaseCache.Name = "CMD_ReleaseCache";
            CMD_ReleaseCache.Size = new Size(79, 29);
            CMD_ReleaseCache.TabIndex = 1;
            CMD_ReleaseCache.Text = "Clear Cache";
            CMD_ReleaseCache.UseVisualStyleBackColor = true;
            // 
            // F_Main
            // 
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(301, 57);
            Controls.Add(CMD_ReleaseCache);
            Controls.Add(CMD_LayerONOFF);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            MinimumSize = new Size(200, 96);
            Name = "F_Main";
            Text = "F_Main";
            ResumeLayout(false);
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("CMD_LayerONOFF")]
        private Button _CMD_LayerONOFF;

        internal virtual Button CMD_LayerONOFF
        {
            get
            {
                return _CMD_LayerONOFF;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = CMD_LayerONOFF_Click;
                if (_CMD_LayerONOFF != null)
                {
                    _CMD_LayerONOFF.Click -= obj;
                }

                _CMD_LayerONOFF = value;
                if (_CMD_LayerONOFF != null)
                {
                    _CMD_LayerONOFF.Click += obj;
                }
            }
        }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [AccessedThroughProperty("CMD_ReleaseCache")]
        private Button _CMD_ReleaseCache;

        internal virtual Button CMD_ReleaseCache
        {
            get
            {
                return _CMD_ReleaseCache;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                EventHandler obj = CMD_ReleaseCache_Click;
                if (_CMD_ReleaseCache != null)
                {
                    _CMD_ReleaseCache.Click -= obj;
                }

                _CMD_ReleaseCache = value;
                if (_CMD_ReleaseCache != null)
                {
                    _CMD_ReleaseCache.Click += obj;
                }
            }
        }
    }
}
