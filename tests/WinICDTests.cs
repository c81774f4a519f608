/*
 * Tests frmWinICD by reaching its private fields and methods through reflection, covering search,
 * showing an entry, the related-term and link menus, the version dialog, exit, layout and the
 * opening of addresses. Get and Call look up non-public instance members by name. Search combines
 * them to fill the query box and run the query button's handler directly, so most tests need no
 * real click or message loop. Each test builds its own form in a using block, so tests share no
 * form state. Tests that need a window handle or a modal loop call Show or Application.Run first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace WinICD.Tests
{
    /// <summary>
    /// The jobs of frmWinICD as Main builds it, against the ICD service stand-in that
    /// winicd.sh starts (App.config points the proxy at it).
    /// </summary>
    public class WinICDTests
    {
        /// <summary>
        /// Reads a non-public instance field by name and casts it to T; a misspelt name makes
        /// GetField return null, so GetValue then throws NullReferenceException instead of naming
        /// the field.
        /// </summary>
        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Invokes a non-public instance method by name; an exception thrown inside it arrives
        /// wrapped in a TargetInvocationException, as MethodInfo.Invoke does.
        /// </summary>
        static void Call(object o, string name, params object[] args)
        {
            o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        static void Search(frmWinICD form, string query)
        {
            Get<TextBox>(form, "tbQuery").Text = query;
            // Calling the handler instead of clicking the button runs the search synchronously, so
            // its results are in place when this returns.
            Call(form, "btQuery_Click", form, EventArgs.Empty);
        }

        static string[] Items(ListBox list)
        {
            // Uses each item's ToString, so the expected strings are exactly what the list shows,
            // such as a word followed by its English in parentheses.
            return list.Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        static string[] Items(MenuItem menu)
        {
            // Returns the captions of the menu's subitems in their order.
            return menu.MenuItems.Cast<MenuItem>().Select(i => i.Text).ToArray();
        }

        [Fact]
        public void MainWindowHasItsMenus()
        {
            using (frmWinICD form = new frmWinICD()) {
                Assert.Equal("WinICD", form.Text);
                Assert.Equal("ファイル(&F)", form.Menu.MenuItems[0].Text);
                Assert.Equal("ヘルプ(&H)", form.Menu.MenuItems[1].Text);
            }
        }

        [Fact]
        public void SearchListsHitsSorted()
        {
            using (frmWinICD form = new frmWinICD()) {
                Search(form, "メモリ");
                // The three hits are expected in exactly this order, and the status bar counts
                // them.
                Assert.Equal(new[] { "キャッシュ (cache)", "メモリ (memory)", "仮想メモリ (virtual memory)" },
                             Items(Get<ListBox>(form, "lbResult")));
                Assert.Equal("3 words.", Get<StatusBar>(form, "statusBar1").Text);
            }
        }

        [Fact]
        public void SearchWithNoHitEmptiesList()
        {
            using (frmWinICD form = new frmWinICD()) {
                Search(form, "メモリ");
                // The first search fills the list, so this miss has to prove that earlier hits are
                // cleared rather than left in place.
                Search(form, "存在しない語");
                Assert.Empty(Get<ListBox>(form, "lbResult").Items);
                Assert.Equal("word not found.", Get<StatusBar>(form, "statusBar1").Text);
            }
        }

        [Fact]
        public void ChoosingEntryShowsItAndItsMenus()
        {
            using (frmWinICD form = new frmWinICD()) {
                ListBox lbResult = Get<ListBox>(form, "lbResult");
                MenuItem mnuRef = Get<MenuItem>(form, "mnuRef"), mnuLink = Get<MenuItem>(form, "mnuLink");
                Search(form, "角");
                Assert.Equal(new[] { "全角", "半角" }, Items(lbResult));

                // Setting SelectedIndex raises the selection event at once, so the word, meaning
                // and menus are already updated for the next assertions.
                lbResult.SelectedIndex = 1;
                Assert.Equal("半角", Get<TextBox>(form, "tbWord").Text);
                Assert.StartsWith("全角文字の半分の幅", Get<TextBox>(form, "tbMeanig").Text);
                Assert.Equal(new[] { "全角", "バイト" }, Items(mnuRef));
                Assert.Equal(new[] { "文字コード表" }, Items(mnuLink));
                Assert.True(mnuRef.Enabled && mnuLink.Enabled && Get<MenuItem>(form, "mnuICD").Enabled);

                // Moving to an entry with no related terms or links must empty mnuRef and disable
                // both menus, so nothing from the previous entry stays behind.
                lbResult.SelectedIndex = 0;
                Assert.Equal("全角", Get<TextBox>(form, "tbWord").Text);
                Assert.Empty(mnuRef.MenuItems);
                Assert.False(mnuRef.Enabled || mnuLink.Enabled);
            }
        }

        [Fact]
        public void RelatedTermOpensThatTerm()
        {
            using (frmWinICD form = new frmWinICD()) {
                Search(form, "メモリ");
                Get<ListBox>(form, "lbResult").SelectedIndex = 2;
                MenuItem mnuRef = Get<MenuItem>(form, "mnuRef");
                // With 仮想メモリ selected, its related terms are メモリ and OS, so index 1 opens OS,
                // whose own terms are CPU and 仮想メモリ.
                mnuRef.MenuItems[1].PerformClick();
                Assert.Equal("OS", Get<TextBox>(form, "tbWord").Text);
                Assert.Equal(new[] { "CPU", "仮想メモリ" }, Items(mnuRef));
            }
        }

        [Fact]
        public void ProxyFullTextSearchEnumWordsAndAsyncCall()
        {
            using (frmWinICD form = new frmWinICD()) {
                // Uses the form's own proxy instead of building a new one, so its configured
                // endpoint is the one tested.
                icdws.ICD icd = Get<icdws.ICD>(form, "icd");
                Assert.Equal(new[] { "vmemory" }, icd.FullTextSearch("OSが").Select(w => w.id));
                Assert.Equal(8, icd.EnumWords().Length);
                // Begin is called with no callback or state, and End blocks until the reply
                // arrives, giving the same item a synchronous call would.
                icdws.ITEM item = icd.EndGetItemById(icd.BeginGetItemById("cpu", null, null));
                Assert.Equal("Central Processing Unit", item.word.english);
                Assert.Equal(2, item.links.Length);
            }
        }

        [Fact]
        public void OneHitSearchOpensThatWord()
        {
            using (frmWinICD form = new frmWinICD()) {
                Search(form, "メモリ");
                // Selecting an entry first means the one-hit search has to replace a word already
                // shown, including its menus.
                Get<ListBox>(form, "lbResult").SelectedIndex = 1;
                Search(form, "仮想");
                Assert.Equal("仮想メモリ", Get<TextBox>(form, "tbWord").Text);
                Assert.StartsWith("ハードディスクなど", Get<TextBox>(form, "tbMeanig").Text);
                Assert.Equal("1 word.", Get<StatusBar>(form, "statusBar1").Text);
                Assert.Equal(new[] { "メモリ", "OS" }, Items(Get<MenuItem>(form, "mnuRef")));
                Assert.False(Get<MenuItem>(form, "mnuLink").Enabled);
                Assert.Equal("http://www.icd-service.example/icd1.0/word/vmemory.html", Get<icdws.ITEM>(form, "cur").url);
            }
        }

        [Fact]
        public void VersionDialogClosesAndMainWindowIsEnabledAgain()
        {
            // Mono keeps a modal dialog's owner disabled in its own window state.
            MethodInfo isEnabled = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUI")
                .GetMethod("IsEnabled", BindingFlags.Static | BindingFlags.NonPublic);
            using (frmWinICD form = new frmWinICD()) {
                form.Show();
                // The dialog is closed once with its OK button and once with the Enter key, and
                // the owner is checked after each.
                foreach (bool enter in new[] { false, true }) {
                    frmAbout about = null;
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                    timer.Interval = 300;
                    // ShowDialog blocks in its own modal loop, and that loop runs this tick, which
                    // finds the open dialog and closes it; the timer stops itself first so it
                    // fires only once.
                    timer.Tick += delegate {
                        timer.Stop();
                        about = Application.OpenForms.OfType<frmAbout>().Single();
                        if (enter)
                            Call(about, "ProcessDialogKey", Keys.Enter);
                        else
                            Get<Button>(about, "btOK").PerformClick();
                    };
                    timer.Start();
                    // PerformClick returns only after the modal dialog has closed, so about has
                    // been set by then.
                    Get<MenuItem>(form, "mnuVersion").PerformClick();
                    Assert.NotNull(about);
                    Assert.True((bool)isEnabled.Invoke(null, new object[] { form.Handle }));
                }
            }
        }

        [Fact]
        public void ExitMenuEndsMessageLoop()
        {
            // Running the loop on a separate thread lets Join time out after 30 seconds if Exit
            // fails to end it, instead of hanging the test run.
            Thread main = new Thread(delegate() {
                using (frmWinICD form = new frmWinICD()) {
                    // Clicking Exit while the form loads must make Application.Run return.
                    form.Load += delegate { Get<MenuItem>(form, "mnuExit").PerformClick(); };
                    Application.Run(form);
                }
            });
            main.Start();
            Assert.True(main.Join(30000));
        }

        [Fact]
        public void WordAndMeaningFollowSplitterAndWindowSize()
        {
            using (frmWinICD form = new frmWinICD()) {
                form.Show();
                Splitter splitter = Get<Splitter>(form, "splitter1");
                // The boxes are checked after the splitter moves and again after the window is
                // resized, so both kinds of layout change are covered.
                splitter.SplitPosition = 300;
                AssertRightOfSplitter(form, splitter);
                form.ClientSize = new Size(800, 500);
                AssertRightOfSplitter(form, splitter);
            }
        }

        /// <summary>
        /// Each text box must begin at the splitter's right edge and end at the right edge of the
        /// client area.
        /// </summary>
        static void AssertRightOfSplitter(frmWinICD form, Splitter splitter)
        {
            foreach (TextBox box in new[] { Get<TextBox>(form, "tbWord"), Get<TextBox>(form, "tbMeanig") }) {
                Assert.Equal(splitter.Right, box.Left);
                Assert.Equal(form.ClientSize.Width, box.Right);
            }
        }

        [Fact]
        public void OnlyHttpAddressesReachTheShell()
        {
            using (frmWinICD form = new frmWinICD()) {
                // Setting cur to an empty item gives the ICD menu an address to open without doing
                // a search.
                FieldInfo cur = typeof(frmWinICD).GetField("cur", BindingFlags.NonPublic | BindingFlags.Instance);
                icdws.ITEM item = new icdws.ITEM();
                icdws.WEBPAGE page = new icdws.WEBPAGE();
                page.title = "link";
                cur.SetValue(form, item);
                MenuItem mnuICD = Get<MenuItem>(form, "mnuICD");
                // WebpageMenu is created by reflection with the page, and clicking it acts on
                // page.url.
                MenuItem link = (MenuItem)Activator.CreateInstance(typeof(frmWinICD).Assembly.GetType("WinICD.WebpageMenu"), page);
                // None of these addresses begins with http, so neither click may pass any of them
                // on.
                foreach (string url in new[] { "file:///bin/sh", "/bin/sh", "javascript:alert(1)", "word/cpu.html" }) {
                    // The current item and the link get the same address each time, so both menus
                    // are tested against every case.
                    item.url = page.url = url;
                    // Each would throw here, had it reached Process.Start.
                    mnuICD.PerformClick();
                    link.PerformClick();
                }
                // This Mono's Process.Start fails for every URL, which shows that an http address
                // reaches it.
                item.url = page.url = "http://www.example.com/";
                Assert.Throws<Win32Exception>(() => mnuICD.PerformClick());
                Assert.Throws<Win32Exception>(() => link.PerformClick());
            }
        }
    }
}
