/*
 * A Windows Forms client for a remote term-lookup service. The user types a query, and
 * btQuery_Click calls the proxy's SearchWord with partial matching. It fills a sorted list box
 * with ListItem wrappers and opens the entry at once when exactly one match comes back. openWord
 * fetches the full ITEM by id, shows its meaning and title, keeps it in cur for the ICD menu, and
 * rebuilds the context menu's link and reference submenus. List selections and reference submenu
 * clicks both lead back into openWord, and resize keeps the right-hand boxes beside the splitter.
 * The form makes every service call synchronously on the UI thread.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;

namespace WinICD
{
	public class frmWinICD : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Panel panel2;
        /// <summary>
        /// Shared by every search and item fetch, and created with the field so the constructor can
        /// change its Url before any call is made.
        /// </summary>
        private icdws.ICD icd = new icdws.ICD();
        private System.Windows.Forms.Button btQuery;
        private System.Windows.Forms.TextBox tbQuery;
        private System.Windows.Forms.ListBox lbResult;
        private System.Windows.Forms.TextBox tbWord;
        private System.Windows.Forms.TextBox tbMeanig;
        private System.Windows.Forms.StatusBar statusBar1;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.ContextMenu cmnuItem;
        private System.Windows.Forms.MenuItem mnuFile;
        private System.Windows.Forms.MenuItem mnuExit;
        private System.Windows.Forms.MenuItem mnuSetting;
        private System.Windows.Forms.MenuItem mnuHelp;
        private System.Windows.Forms.MenuItem mnuVersion;
        private System.Windows.Forms.MenuItem mnuLink;
        private System.Windows.Forms.MenuItem mnuRef;
        private System.Windows.Forms.MenuItem mnuICD;
        /// <summary>
        /// The item most recently shown by openWord, read by mnuICD_Click for its url. It is null
        /// until the first openWord, and openWord is also the only place that enables mnuICD.
        /// </summary>
        private icdws.ITEM cur;
        /// <summary>
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.Container components = null;

        public frmWinICD()
        {
            // Windows フォーム デザイナ サポートに必要です。
            InitializeComponent();

            // The web reference's URL setting, when present, points the proxy at another server.
            string url = System.Configuration.ConfigurationSettings.AppSettings["WinICD.icdws.ICD"];
            // When the key is missing, the proxy keeps the default address set in its own
            // constructor.
            if (url != null)
                icd.Url = url;

            // Aligns the right-hand boxes with the splitter before the form is first shown.
            resize();
        }

        /// <summary>
        /// 使用されているリソースに後処理を実行します。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.mnuVersion = new System.Windows.Forms.MenuItem();
            this.mnuSetting = new System.Windows.Forms.MenuItem();
            this.mnuLink = new System.Windows.Forms.MenuItem();
            this.cmnuItem = new System.Windows.Forms.ContextMenu();
            this.mnuRef = new System.Windows.Forms.MenuItem();
            this.mnuICD = new System.Windows.Forms.MenuItem();
            this.tbMeanig = new System.Windows.Forms.TextBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.mnuExit = new System.Windows.Forms.MenuItem();
            this.mnuHelp = new System.Windows.Forms.MenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lbResult = new System.Windows.Forms.ListBox();
            this.btQuery = new System.Windows.Forms.Button();
            this.tbQuery = new System.Windows.Forms.TextBox();
            this.tbWord = new System.Windows.Forms.TextBox();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnuVersion
            // 
            this.mnuVersion.Text = "バージョン(&V)";
            this.mnuVersion.Click += new System.EventHandler(this.mnuVersion_Click);
            // 
            // mnuSetting
            // 
            this.mnuSetting.Index = 0;
            this.mnuSetting.Text = "設定(&S)";
            // 
            // mnuLink
            // 
            this.mnuLink.Enabled = false;
            this.mnuLink.Index = 0;
            this.mnuLink.Text = "関連リンク（&L)";
            // 
            // cmnuItem
            // 
            this.cmnuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.mnuLink,
                                                                                     this.mnuRef,
                                                                                     this.mnuICD});
            // 
            // mnuRef
            // 
            this.mnuRef.Enabled = false;
            this.mnuRef.Index = 1;
            this.mnuRef.Text = "関連用語(&R)";
            this.mnuRef.Click += new System.EventHandler(this.RefMenu_Click);
            // 
            // mnuICD
            // 
            this.mnuICD.Enabled = false;
            this.mnuICD.Index = 2;
            this.mnuICD.Text = "ICD(&I)";
            this.mnuICD.Click += new System.EventHandler(this.mnuICD_Click);
            // 
            // tbMeanig
            // 
            this.tbMeanig.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.tbMeanig.BackColor = System.Drawing.SystemColors.Window;
            this.tbMeanig.ContextMenu = this.cmnuItem;
            this.tbMeanig.Font = new System.Drawing.Font("ＭＳ ゴシック", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
            this.tbMeanig.Location = new System.Drawing.Point(248, 40);
            this.tbMeanig.Multiline = true;
            this.tbMeanig.Name = "tbMeanig";
            this.tbMeanig.ReadOnly = true;
            this.tbMeanig.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbMeanig.Size = new System.Drawing.Size(328, 368);
            this.tbMeanig.TabIndex = 2;
            this.tbMeanig.Text = "";
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(240, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 409);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            this.splitter1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter1_SplitterMoved);
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.mnuFile,
                                                                                      this.mnuHelp});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.mnuSetting,
                                                                                    this.mnuExit});
            this.mnuFile.Text = "ファイル(&F)";
            // 
            // mnuExit
            // 
            this.mnuExit.Index = 1;
            this.mnuExit.Text = "終了(&X)";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.Index = 1;
            this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.mnuVersion});
            this.mnuHelp.Text = "ヘルプ(&H)";
            // 
            // panel2
            // 
            this.panel2.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                 this.lbResult,
                                                                                 this.btQuery,
                                                                                 this.tbQuery});
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(240, 409);
            this.panel2.TabIndex = 0;
            // 
            // lbResult
            // 
            this.lbResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.lbResult.IntegralHeight = false;
            this.lbResult.ItemHeight = 12;
            this.lbResult.Location = new System.Drawing.Point(0, 64);
            this.lbResult.Name = "lbResult";
            this.lbResult.Size = new System.Drawing.Size(240, 344);
            this.lbResult.Sorted = true;
            this.lbResult.TabIndex = 2;
            this.lbResult.SelectedIndexChanged += new System.EventHandler(this.lbResult_SelectedIndexChanged);
            // 
            // btQuery
            // 
            this.btQuery.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.btQuery.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btQuery.Location = new System.Drawing.Point(192, 32);
            this.btQuery.Name = "btQuery";
            this.btQuery.Size = new System.Drawing.Size(48, 24);
            this.btQuery.TabIndex = 1;
            this.btQuery.Text = "検索";
            this.btQuery.Click += new System.EventHandler(this.btQuery_Click);
            // 
            // tbQuery
            // 
            this.tbQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.tbQuery.Location = new System.Drawing.Point(8, 8);
            this.tbQuery.Name = "tbQuery";
            this.tbQuery.Size = new System.Drawing.Size(232, 19);
            this.tbQuery.TabIndex = 0;
            this.tbQuery.Text = "";
            // 
            // tbWord
            // 
            this.tbWord.Font = new System.Drawing.Font("MS UI Gothic", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((System.Byte)(128)));
            this.tbWord.Location = new System.Drawing.Point(248, 8);
            this.tbWord.Name = "tbWord";
            this.tbWord.Size = new System.Drawing.Size(328, 22);
            this.tbWord.TabIndex = 1;
            this.tbWord.Text = "";
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 409);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(576, 20);
            this.statusBar1.TabIndex = 4;
            // 
            // frmWinICD
            // 
            this.AcceptButton = this.btQuery;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(576, 429);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.splitter1,
                                                                          this.tbWord,
                                                                          this.panel2,
                                                                          this.statusBar1,
                                                                          this.tbMeanig});
            this.Menu = this.mainMenu1;
            this.Name = "frmWinICD";
            this.Text = "WinICD";
            this.SizeChanged += new System.EventHandler(this.frmWinICD_SizeChanged);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new frmWinICD());
		}

        /// <summary>
        /// Sets the status text before the blocking SearchWord call and clears old results so they
        /// do not mix with new ones. Because btQuery is the AcceptButton, pressing Enter also runs
        /// this. A null result counts as no match. An empty array is not null, so it reports "0
        /// words.".
        /// </summary>
        private void btQuery_Click(object sender, System.EventArgs e)
        {
            statusBar1.Text      = "検索中...";
            lbResult.Items.Clear();
            icdws.WORD[] result = icd.SearchWord(tbQuery.Text, true);
            if (result == null)
                statusBar1.Text = "word not found.";
            else {
                foreach (icdws.WORD w in result) {
                    lbResult.Items.Add(new ListItem(w));
                }
                // A single hit is opened without a click. openWord clears the status bar, so "1
                // word." has to be written after it returns.
                if (result.Length == 1) {
                    openWord(result[0]);
                    statusBar1.Text = "1 word.";
                } else
                    statusBar1.Text = result.Length + " words.";
            }
        }

        private void splitter1_SplitterMoved(object sender, System.Windows.Forms.SplitterEventArgs e)
        {
            resize();
        }

        /// <summary>
        /// Puts tbMeanig and tbWord just right of the splitter and stretches them over the rest of
        /// the client width. Example: splitter Left 240 and Width 3 with client width 576 give Left
        /// 243 and Width 333.
        /// </summary>
        private void resize()
        {
            tbMeanig.Left  = splitter1.Left+splitter1.Width;
            tbMeanig.Width = ClientRectangle.Width - splitter1.Left - splitter1.Width;
            tbWord.Left    = splitter1.Left+splitter1.Width;
            tbWord.Width   = ClientRectangle.Width - splitter1.Left - splitter1.Width;
        }

        private void frmWinICD_SizeChanged(object sender, System.EventArgs e)
        {
            resize();
        }

        /// <summary>
        /// Fetches the full item synchronously and records it in cur before filling the boxes. Both
        /// submenus are cleared first so entries from the previous word never remain. A null links
        /// or refs array disables the matching context item instead of leaving it empty.
        /// </summary>
        private void openWord(icdws.WORD word)
        {
            mnuICD.Enabled = true;
            statusBar1.Text      = word.title+" 読み込み中";
            icdws.ITEM item = icd.GetItemById(word.id);
            cur = item;
            tbMeanig.Text   = item.meaning;
            tbWord.Text     = item.word.title;
            statusBar1.Text = "";

            mnuLink.MenuItems.Clear();
            if (item.links != null) {
                foreach (icdws.WEBPAGE wp in item.links) {
                    mnuLink.MenuItems.Add(new WebpageMenu(wp));
                }
                mnuLink.Enabled = true;
            } else
                mnuLink.Enabled = false;
            mnuRef.MenuItems.Clear();
            if (item.refs != null) {
                // One handler instance serves every RefMenu; RefMenu_Click tells them apart by the
                // sender.
                EventHandler eh = new EventHandler(RefMenu_Click);
                foreach (icdws.WORD w in item.refs) {
                    mnuRef.MenuItems.Add(new RefMenu(w,eh));
                }
                mnuRef.Enabled = true;
            } else
                mnuRef.Enabled = false;
        }

        private void lbResult_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ListItem item = (ListItem)lbResult.SelectedItem;
            // An empty selection yields null and is ignored.
            if (item == null)
                return;
            openWord(item.word);
        }

        private void mnuExit_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        private void RefMenu_Click(object sender, System.EventArgs e)
        {
            // The sender is a RefMenu built in openWord, so the cast recovers its word. Opening
            // that word replaces the current entry and rebuilds the submenus.
            openWord(((RefMenu)sender).word);
        }

        private void mnuICD_Click(object sender, System.EventArgs e)
        {
            Uri uri;
            // Only an absolute http or https address is passed to Process.Start, which hands it to
            // the system's default handler. Any other scheme or unparsable text does nothing.
            if (Uri.TryCreate(cur.url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                Process.Start(uri.AbsoluteUri);
        }

        private void mnuVersion_Click(object sender, System.EventArgs e)
        {
            new frmAbout().ShowDialog(this);
        }
    }

    /// <summary>
    /// Wraps a WORD so the list box shows its text through ToString, and so the selection handler
    /// can get the WORD back.
    /// </summary>
    class ListItem
    {
        private icdws.WORD iword;
        public icdws.WORD word {
            get { return iword; }
        }
        public ListItem(icdws.WORD word) {
            iword = word;
        }

        /// <summary>
        /// Example: title "A" with english "B" gives "A (B)". An empty english string leaves the
        /// title alone.
        /// </summary>
        public override string ToString() {
            string s = word.title;
            if (word.english != "")
                s = s+" ("+word.english+")";
            return s;
        }
    }

    /// <summary>
    /// A context submenu item labelled with the page title that opens the page's url when clicked.
    /// </summary>
    class WebpageMenu : MenuItem
    {
        /// <summary>
        /// Created on the first construction and attached to every later instance; the sender
        /// identifies which page was clicked.
        /// </summary>
        private static EventHandler clickHandler;
        private icdws.WEBPAGE webpage;

        public WebpageMenu(icdws.WEBPAGE webpage) : base(webpage.title) {
            this.webpage = webpage;
            if (clickHandler == null)
                clickHandler = new EventHandler(WebpageMenu_Click);
            Click += clickHandler;
        }

        public void open() {
            Uri uri;
            // Applies the same http/https filter as the ICD menu before anything is launched.
            if (Uri.TryCreate(webpage.url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                Process.Start(uri.AbsoluteUri);
        }

        private static void WebpageMenu_Click(object sender, System.EventArgs e) {
            ((WebpageMenu)sender).open();
        }
    }

    /// <summary>
    /// A submenu item that carries the referenced WORD. The handler it receives goes to the
    /// MenuItem base constructor as its Click handler.
    /// </summary>
    class RefMenu : MenuItem
    {
        private icdws.WORD iword;
        public icdws.WORD word {
            get { return iword; }
        }

        public RefMenu(icdws.WORD word,EventHandler eh) : base(word.title,eh) {
            iword = word;
        }
    }
}
