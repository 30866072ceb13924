/*
 * Exercises a real Form1 through its controls by name, against the module process that
 * ModuleFixture starts once for all tests in this class. Tests open the port whose friendly name
 * starts with "xbee (", click buttons with PerformClick, and read labelStatus, listBoxNode and
 * listBoxLog. Replies only reach the log through timer1, so WaitLog pumps the message loop while
 * it polls.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ns_zdx32.Tests
{
    /// <summary>
    /// プログラムと同じく組み立てた Form1 を、コントロール名で操作する
    /// </summary>
    public class Form1Tests : IClassFixture<ModuleFixture>
    {
        static T Find<T>(Form form, string name) where T : Control
        {
            // Searches nested controls too. A wrong name throws at the [0] index instead of
            // returning null.
            return (T)form.Controls.Find(name, true)[0];
        }

        static void Click(Form form, string name)
        {
            // PerformClick does nothing unless the button can be selected, which is why each form
            // is shown first.
            Find<Button>(form, name).PerformClick();
        }

        static string Status(Form form)
        {
            return Find<Label>(form, "labelStatus").Text;
        }

        /// <summary>スタンドインのポートを選んでオープンした Form1</summary>
        static Form1 Open()
        {
            Form1 form = new Form1();
            // Show raises Load, which fills comboBoxPort from portList. Before that the combo box
            // is empty.
            form.Show();
            ComboBox ports = Find<ComboBox>(form, "comboBoxPort");
            ports.SelectedIndex = ports.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith("xbee ("));
            Assert.NotEqual(-1, ports.SelectedIndex);
            Click(form, "buttonOpen");
            return form;
        }

        /// <summary>オープンして ND し、最初のリモートノードを選んだ Form1</summary>
        static Form1 OpenWithNode()
        {
            Form1 form = Open();
            Click(form, "buttonND");
            // Selects the first discovered node, whose addresses end in 11 in the expected lines.
            Find<ListBox>(form, "listBoxNode").SelectedIndex = 0;
            return form;
        }

        static void RemoteAT(Form form, string cmd, string value)
        {
            Find<TextBox>(form, "textBoxCmd").Text = cmd;
            Find<TextBox>(form, "textBoxValue").Text = value;
            Click(form, "buttonAT");
        }

        static string[] Log(Form form)
        {
            return Find<ListBox>(form, "listBoxLog").Items.Cast<string>().ToArray();
        }

        /// <summary>受信ログ（timer1）を回し、end で終わる行を待つ</summary>
        static void WaitLog(Form form, string end)
        {
            // Polls up to 100 times at 50 ms, about five seconds. DoEvents lets timer1 ticks run
            // on this thread, which owns the form.
            for (int i = 0; i < 100 && !Log(form).Any(s => s.EndsWith(end)); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            Assert.Contains(Log(form), s => s.EndsWith(end));
        }

        [Fact]
        public void OpenShowsTheModulesNodeIdentifier()
        {
            using (Form1 form = Open())
            {
                Assert.Equal(ModuleFixture.LocalNI, Find<Label>(form, "labelNI").Text);
                Assert.Equal("クローズ", Find<Button>(form, "buttonOpen").Text);
            }
        }

        [Fact]
        public void OpenWithoutAPortOrOnOneThatCannotOpenShowsItsMessage()
        {
            // Not opened through Open. The first click has no port selected; the second uses an
            // entry whose path in parentheses cannot be opened.
            using (Form1 form = new Form1())
            {
                form.Show();
                Click(form, "buttonOpen");
                Assert.Equal(XBlib.MsgStr(XBlib.RC.NotSelected), Status(form));

                ComboBox ports = Find<ComboBox>(form, "comboBoxPort");
                ports.SelectedIndex = ports.Items.Add("missing (/nonexistent/ttyXB0)");
                Click(form, "buttonOpen");
                Assert.Equal(XBlib.MsgStr(XBlib.RC.CantOpenPort), Status(form));
            }
        }

        [Fact]
        public void NodeDiscoverListsEveryRemoteNodeOnce()
        {
            // スタンドインのアドレス：64bit 0013A200 407E7D(10+i)、16bit 7D(10+i)
            string[] expected = ModuleFixture.RemoteNI.Select((ni, i) => string.Format("{0,-20} 0013A200407E7D{1:X2}  7D{1:X2}", ni, 0x11 + i)).ToArray();
            using (Form1 form = Open())
            {
                ListBox list = Find<ListBox>(form, "listBoxNode");
                Click(form, "buttonND");
                Assert.Equal(expected, list.Items.Cast<string>());
                // A second discovery must replace the list, not append to it.
                Click(form, "buttonND");
                Assert.Equal(expected, list.Items.Cast<string>());
                Assert.Equal("3 ノードが応答しました", Status(form));
            }
        }
    
        [Fact]
        public void RemoteATSetsAndReadsBackTheSelectedNodesRegister()
        {
            using (Form1 form = OpenWithNode())
            {
                // Each write is followed by a read with no value. Only the read reply carries the
                // register: 05 for the one-byte write and 12 34 for the two-byte write.
                RemoteAT(form, "D0", "5");
                RemoteAT(form, "D0", "");
                WaitLog(form, "リモートAT応答 0013A200407E7D11 D0 Ok 05");
                RemoteAT(form, "IR", "1234");
                RemoteAT(form, "IR", "");
                WaitLog(form, "リモートAT応答 0013A200407E7D11 IR Ok 12 34");
            }
        }

        [Fact]
        public void RemoteATWithoutANodeOrWithABadCommandOrValueSendsNothing()
        {
            using (Form1 form = Open())
            {
                RemoteAT(form, "D0", "5");
                Assert.Equal(XBlib.MsgStr(XBlib.RC.NotSelected), Status(form));
            }
            using (Form1 form = OpenWithNode())
            {
                RemoteAT(form, "D0", "10000");
                Assert.Equal(XBlib.MsgStr(XBlib.RC.OutOfRange), Status(form));
                // Cleared so the next assert cannot pass on the message left by the previous one.
                Find<Label>(form, "labelStatus").Text = "";
                RemoteAT(form, "D", "5");
                Assert.Equal(XBlib.MsgStr(XBlib.RC.OutOfRange), Status(form));
                // About half a second of message pumping gives timer1 time to log any reply. An
                // empty log shows that neither rejected request was sent.
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                Assert.Empty(Log(form));
            }
        }
    
        [Fact]
        public void SendTextReachesTheSelectedNodeAndItsAnswerIsLogged()
        {
            using (Form1 form = Open())
            {
                Find<TextBox>(form, "textBoxData").Text = "FORWARD";
                Click(form, "buttonSend");
                Assert.Equal(XBlib.MsgStr(XBlib.RC.NotSelected), Status(form));
                Click(form, "buttonND");
                // Index 1 is ROVER-B, so the text must come back from the address ending in 12.
                Find<ListBox>(form, "listBoxNode").SelectedIndex = 1;
                Click(form, "buttonSend");
                WaitLog(form, "送信ステイタス Success NoOverhead");
                WaitLog(form, "受信 0013A200407E7D12 FORWARD");
            }
        }
    }
}
