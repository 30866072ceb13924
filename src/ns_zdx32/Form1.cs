using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Win32API;

namespace ns_zdx32
{
    /// <summary>
    /// メイン画面：シリアルポートを選んで XBee モジュールを開く
    /// </summary>
    public partial class Form1 : Form
    {
        private XBlib xb;                           //XBeeライブラリ（オープン中のポート）
        private List<XBlib.NE> nodes = new List<XBlib.NE>();   //ND で見つかったノード（listBoxNode と同じ順）

        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 起動時、存在するシリアルポートをフレンドリ名で一覧にする
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            comboBoxPort.Items.AddRange(portList());
        }

        /// <summary>
        /// SetupAPI でポートクラスのデバイスを列挙し、フレンドリ名を返す
        /// </summary>
        private static string[] portList()
        {
            List<string> list = new List<string>();
            Guid guid = new Guid(SetupAPI.GUID_DEVCLASS_PORTS);
            IntPtr hDevInfo = SetupAPI.SetupDiGetClassDevs(ref guid, 0, IntPtr.Zero, SetupAPI.DIGCF_PRESENT);
            SetupAPI.SP_DEVINFO_DATA devInfo = new SetupAPI.SP_DEVINFO_DATA();
            for (int i = 0; SetupAPI.SetupDiEnumDeviceInfo(hDevInfo, i, devInfo); i++)
            {
                int regType, size;
                // １回目で必要なサイズを得て、２回目で読み出す
                SetupAPI.SetupDiGetDeviceRegistryProperty(hDevInfo, devInfo, SetupAPI.SPDRP_FRIENDLYNAME, out regType, IntPtr.Zero, 0, out size);
                IntPtr buf = Marshal.AllocHGlobal(size);
                if (SetupAPI.SetupDiGetDeviceRegistryProperty(hDevInfo, devInfo, SetupAPI.SPDRP_FRIENDLYNAME, out regType, buf, size, out size))
                    list.Add(Marshal.PtrToStringAuto(buf));
                Marshal.FreeHGlobal(buf);
            }
            SetupAPI.SetupDiDestroyDeviceInfoList(hDevInfo);
            return list.ToArray();
        }

        /// <summary>
        /// オープン／クローズ
        /// オープン時はポートを開いて、自ノードの識別名(NI)を読む
        /// </summary>
        private void buttonOpen_Click(object sender, EventArgs e)
        {
            if (serialPort1.IsOpen)
            {
                closePort();
                return;
            }
            if (comboBoxPort.SelectedIndex < 0)
            {
                showRC(XBlib.RC.NotSelected);
                return;
            }
            // フレンドリ名の最後の括弧の中がポート名　例："USB Serial Port (COM3)"
            string name = comboBoxPort.Text;
            int top = name.LastIndexOf('(') + 1;
            try
            {
                serialPort1.PortName = name.Substring(top, name.LastIndexOf(')') - top);
                serialPort1.Open();
            }
            catch (Exception)
            {
                showRC(XBlib.RC.CantOpenPort);
                return;
            }
            xb = new XBlib(serialPort1);
            string ni = "";
            XBlib.RC rc = xb.atNI(ref ni);
            if (rc < 0)
            {
                serialPort1.Close();
                showRC(rc);
                return;
            }
            labelNI.Text = ni;
            labelStatus.Text = "";
            buttonOpen.Text = "クローズ";
        }

        /// <summary>
        /// ポートを閉じる
        /// </summary>
        private void closePort()
        {
            serialPort1.Close();
            nodes.Clear();
            listBoxNode.Items.Clear();
            labelNI.Text = "";
            buttonOpen.Text = "オープン";
        }

        /// <summary>
        /// ノード検索：AT「ND」を送り、タイムアウトまで応答を集めてノード一覧にする
        /// </summary>
        private void buttonND_Click(object sender, EventArgs e)
        {
            if (!serialPort1.IsOpen)
            {
                showRC(XBlib.RC.InvalidPort);
                return;
            }
            nodes.Clear();
            listBoxNode.Items.Clear();
            byte[] cmdBuf = { (byte)XBee.ftTxAt, (byte)0x01, (byte)'N', (byte)'D' };
            XBlib.RC rc = xb.txApiFrame(cmdBuf, cmdBuf.Length);
            while (rc == XBlib.RC.Success)
            {
                byte[] rxBuffer = new byte[64];
                if ((rc = xb.rxApiFrame(ref rxBuffer)) < 0)
                    break;
                XBlib.NE ne = new XBlib.NE();
                if (!xb.neFromNd(ref ne, rxBuffer))
                    continue;
                nodes.Add(ne);
                listBoxNode.Items.Add(string.Format("{0,-20} {1:X8}{2:X8}  {3:X2}{4:X2}", ne.ni, ne.sh, ne.sl, ne.nah, ne.nal));
            }
            // 応答の終わりはタイムアウトで知る
            if (rc == XBlib.RC.Timeout)
                labelStatus.Text = nodes.Count + " ノードが応答しました";
            else
                showRC(rc);
        }

        /// <summary>
        /// 戻り値のメッセージをステイタスに表示
        /// </summary>
        private void showRC(XBlib.RC rc)
        {
            labelStatus.Text = XBlib.MsgStr(rc);
        }
    }
}
