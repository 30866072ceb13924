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
            return (T)form.Controls.Find(name, true)[0];
        }

        static void Click(Form form, string name)
        {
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
            form.Show();
            ComboBox ports = Find<ComboBox>(form, "comboBoxPort");
            ports.SelectedIndex = ports.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith("xbee ("));
            Assert.NotEqual(-1, ports.SelectedIndex);
            Click(form, "buttonOpen");
            return form;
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
                Click(form, "buttonND");
                Assert.Equal(expected, list.Items.Cast<string>());
                Assert.Equal("3 ノードが応答しました", Status(form));
            }
        }
    }
}
