/*
 * A small modal dialog that shows the program name and version text in two labels, with an OK
 * button that closes it. The main form opens it with ShowDialog from its version menu item,
 * passing itself as owner so the dialog stays above it until closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace WinICD
{
    public class frmAbout : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button btOK;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmAbout()
        {
            //
            // Windows フォーム デザイナ サポートに必要です。
            //
            InitializeComponent();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // InitializeComponent never adds anything to components, so it stays null and only
            // base.Dispose releases the labels and button.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

    #region Windows フォーム デザイナで生成されたコード
        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッド内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.btOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("ＭＳ ゴシック", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
            this.label1.Location = new System.Drawing.Point(24, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(160, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "WinICD Ver 0.7";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(152, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 16);
            this.label2.TabIndex = 1;
            this.label2.Text = "(C) 2001 Sample Works";
            // 
            // btOK
            // 
            this.btOK.Location = new System.Drawing.Point(116, 56);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(64, 24);
            this.btOK.TabIndex = 2;
            this.btOK.Text = "OK";
            this.btOK.Click += new System.EventHandler(this.btOK_Click);
            // 
            // frmAbout
            // 
            this.AcceptButton = this.btOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(296, 85);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.btOK,
                                                                          this.label2,
                                                                          this.label1});
            this.Name = "frmAbout";
            this.Text = "WinICD バージョン情報";
            this.ResumeLayout(false);

        }
    #endregion

        /// <summary>
        /// Closing the modal form ends ShowDialog and enables the main window again.
        /// </summary>
        private void btOK_Click(object sender, System.EventArgs e)
        {
            Close();
        }
    }
}
