/*
 * Drives an XBee module over one serial port from a WinForms window. Opening creates an XBlib
 * around serialPort1 and reads the local node identifier. Node discovery then fills nodes and
 * listBoxNode in the same order, and the remote AT and send handlers pick their target by the
 * selected index of that list. While the port is open, timer1 drains arriving frames and frameText
 * turns each one into a log line. Handlers treat a negative RC as failure and pass it to showRC.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Win32API;

namespace ns_zdx32
{
    /// <summary>
    /// メイン画面：XBee モジュールのポートを開き、ノード検索、リモートAT、文字列の送信と受信ログ
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Replaced on each successful open and not reset by closePort. The AT and send handlers
        /// reach it only through a selected node, and a selection needs an open port because
        /// closePort empties listBoxNode.
        /// </summary>
        private XBlib xb;                           //XBeeライブラリ（オープン中のポート）
        /// <summary>
        /// Item i here must be item i of listBoxNode, because the AT and send handlers index this
        /// list with listBoxNode.SelectedIndex. Every place that clears or fills one list does the
        /// same to the other.
        /// </summary>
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
            // Runs once, so ports that appear after start-up are not listed.
            comboBoxPort.Items.AddRange(portList());
        }

        /// <summary>
        /// SetupAPI でポートクラスのデバイスを列挙し、フレンドリ名を返す
        /// </summary>
        private static string[] portList()
        {
            List<string> list = new List<string>();
            // Only present devices (DIGCF_PRESENT) of the ports setup class are enumerated.
            Guid guid = new Guid(SetupAPI.GUID_DEVCLASS_PORTS);
            IntPtr hDevInfo = SetupAPI.SetupDiGetClassDevs(ref guid, 0, IntPtr.Zero, SetupAPI.DIGCF_PRESENT);
            SetupAPI.SP_DEVINFO_DATA devInfo = new SetupAPI.SP_DEVINFO_DATA();
            // Enumeration stops at the first index for which SetupDiEnumDeviceInfo returns false,
            // so an empty set yields an empty array.
            for (int i = 0; SetupAPI.SetupDiEnumDeviceInfo(hDevInfo, i, devInfo); i++)
            {
                int regType, size;
                // １回目で必要なサイズを得て、２回目で読み出す
                SetupAPI.SetupDiGetDeviceRegistryProperty(hDevInfo, devInfo, SetupAPI.SPDRP_FRIENDLYNAME, out regType, IntPtr.Zero, 0, out size);
                // The buffer is freed after each device whether or not the second read succeeded.
                // A device whose friendly name cannot be read is left out.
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
            // Example: for "USB Serial Port (COM3)" top is 17 and the last ')' is at 21, so
            // Substring(17, 4) gives "COM3". If there is no closing parenthesis the length is
            // negative and Substring throws, which is reported below as CantOpenPort, the same as
            // a port that fails to open.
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
            // On failure the port is closed again, the timer stays off and the button keeps its
            // open text, so the next click starts a fresh open.
            if (rc < 0)
            {
                serialPort1.Close();
                showRC(rc);
                return;
            }
            labelNI.Text = ni;
            labelStatus.Text = "";
            buttonOpen.Text = "クローズ";
            // Until this point timer1_Tick cannot read the port while atNI waits for its reply.
            timer1.Enabled = true;                  //受信ログ開始
        }

        /// <summary>
        /// ポートを閉じる
        /// </summary>
        private void closePort()
        {
            // The timer stops before the port closes, so no tick reads a closed port. Emptying the
            // node list also drops the selection that the AT and send buttons rely on.
            timer1.Enabled = false;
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
            // A local AT frame: frame type, frame ID byte 0x01, then the two command characters
            // with no parameter.
            byte[] cmdBuf = { XBee.ftTxAt, 0x01, (byte)'N', (byte)'D' };
            XBlib.RC rc = xb.txApiFrame(cmdBuf, cmdBuf.Length);
            // This handler blocks the UI thread, so timer1_Tick cannot run and take discovery
            // replies. Replies are read here one frame at a time until rxApiFrame stops returning
            // Success, normally with Timeout.
            while (rc == XBlib.RC.Success)
            {
                byte[] rxBuffer = new byte[64];
                if ((rc = xb.rxApiFrame(ref rxBuffer)) < 0)
                    break;
                XBlib.NE ne = new XBlib.NE();
                // Frames that are not discovery replies are skipped without ending the loop.
                if (!xb.neFromNd(ref ne, rxBuffer))
                    continue;
                nodes.Add(ne);
                // SH and SL are printed as 8 hex digits each, forming one 16-digit address, e.g.
                // "0013A200407E7D11  7D11" after the name, which is padded to 20 columns.
                listBoxNode.Items.Add(string.Format("{0,-20} {1:X8}{2:X8}  {3:X2}{4:X2}", ne.ni, ne.sh, ne.sl, ne.nah, ne.nal));
            }
            // 応答の終わりはタイムアウトで知る
            if (rc == XBlib.RC.Timeout)
                labelStatus.Text = nodes.Count + " ノードが応答しました";
            else
                showRC(rc);
        }

        /// <summary>
        /// リモートATコマンド：選んだノードへ、値なし／１バイト／２バイトで送る
        /// </summary>
        private void buttonAT_Click(object sender, EventArgs e)
        {
            if (listBoxNode.SelectedIndex < 0)
            {
                showRC(XBlib.RC.NotSelected);
                return;
            }
            string cmd = textBoxCmd.Text, prm = textBoxValue.Text;
            UInt32 val = 0;
            // Example: "10000" parses to 0x10000 and is rejected. More than eight hex digits fail
            // TryParse and get the same OutOfRange. A "0x" prefix is not accepted.
            if (cmd.Length != 2 || (prm != "" && (!UInt32.TryParse(prm, NumberStyles.HexNumber, null, out val) || 0xFFFF < val)))
            {
                showRC(XBlib.RC.OutOfRange);
                return;
            }
            XBlib.NE node = nodes[listBoxNode.SelectedIndex];
            XBlib.RC rc;
            // The width follows the value, not the number of digits typed: "0005" and "5" both go
            // as one byte, and "1234" goes as a UInt16.
            if (prm == "")
                rc = xb.sendRemoteAT(cmd, node);
            else if (val <= 0xFF)
                rc = xb.sendRemoteAT(cmd, node, (byte)val);
            else
                rc = xb.sendRemoteAT(cmd, node, (UInt16)val);
            if (rc < 0)
            {
                showRC(rc);
                return;
            }
            // The FID logged is whatever fidCur returns right after this send. Response lines show
            // the FID carried in the reply.
            log(string.Format("FID={0:X2} 送信 リモートAT {1} {2} {3}", xb.fidCur(), node.ni, cmd, prm));
        }

        /// <summary>
        /// 文字列を選んだノードへ送信（ZigBee送信要求）
        /// </summary>
        private void buttonSend_Click(object sender, EventArgs e)
        {
            if (listBoxNode.SelectedIndex < 0)
            {
                showRC(XBlib.RC.NotSelected);
                return;
            }
            XBlib.NE node = nodes[listBoxNode.SelectedIndex];
            // textBoxData allows 18 characters. For longer data, sendRequest returns Toolong and
            // writes nothing.
            XBlib.RC rc = xb.sendRequest(node, textBoxData.Text);
            if (rc < 0)
            {
                showRC(rc);
                return;
            }
            log(string.Format("FID={0:X2} 送信 {1} {2}", xb.fidCur(), node.ni, textBoxData.Text));
        }

        /// <summary>
        /// 受信ログ：オープン中、届いているフレームを読んで１行ずつ表示
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            // Every frame already waiting is read in one tick. After a receive error the rest
            // waits for the next tick, and the timer keeps running.
            while (xb.chkRxBuffer())
            {
                // A fresh zeroed buffer is needed for each frame, because frameText finds the end
                // of variable-length data by its trailing zeros. Bytes left over from a longer
                // earlier frame would otherwise be shown.
                byte[] rxBuffer = new byte[64];
                XBlib.RC rc = xb.rxApiFrame(ref rxBuffer);
                if (rc < 0)
                {
                    showRC(rc);
                    return;
                }
                log(frameText(rxBuffer));
            }
        }

        /// <summary>
        /// 受信フレームをフレーム種別ごとに表示用の文字列にする
        /// </summary>
        private static string frameText(byte[] f)
        {
            switch (f[0])
            {
                case XBee.ftRxAt:       // [1]FID [2..3]コマンド [4]ステイタス
                    // Status bytes are cast to XBee enums, so a code with no named member prints
                    // as its number.
                    return string.Format("FID={0:X2} AT応答 {1}{2} {3}", f[1], (char)f[2], (char)f[3], (XBee.atst)f[4]);
                case XBee.ftRxMst:      // [1]ステイタス
                    return "モデムステイタス " + (XBee.mst)f[1];
                case XBee.ftRxRat:      // [1]FID [2..9]64bitアドレス [10..11]16bitアドレス [12..13]コマンド [14]ステイタス [15..]値
                    // Example: value bytes 12 34 followed by zeros leave end at 17 and print as
                    // "12 34". With no value, end stops at 15 and TrimEnd drops the trailing
                    // space.
                    int end = f.Length;
                    while (15 < end && f[end - 1] == 0)
                        end--;          // フレーム長が分からないので、末尾の０は値に含めない
                    return string.Format("FID={0:X2} リモートAT応答 {1} {2}{3} {4} {5}", f[1], BitConverter.ToString(f, 2, 8).Replace("-", ""),
                                         (char)f[12], (char)f[13], (XBee.atst)f[14], BitConverter.ToString(f, 15, end - 15).Replace('-', ' ')).TrimEnd();
                case XBee.ftRxZbSt:     // [1]FID [2..3]16bitアドレス [4]再送回数 [5]配送ステイタス [6]探索ステイタス
                    return string.Format("FID={0:X2} 送信ステイタス {1} {2}", f[1], (XBee.zbdv)f[5], (XBee.zbdc)f[6]);
                case XBee.ftRxZb:       // [1..8]送信元64bitアドレス [9..10]16bitアドレス [11]オプション [12..]データ
                    // The data runs to the end of the 64-byte buffer, with the zero padding
                    // trimmed.
                    return string.Format("受信 {0} {1}", BitConverter.ToString(f, 1, 8).Replace("-", ""), Encoding.ASCII.GetString(f, 12, f.Length - 12).TrimEnd('\0'));
                default:
                    return string.Format("フレーム種別 {0:X2}", f[0]);
            }
        }

        /// <summary>
        /// ログに１行追加
        /// </summary>
        private void log(string s)
        {
            // Items.Add returns the new index; making it TopIndex scrolls the newest line into
            // view.
            listBoxLog.TopIndex = listBoxLog.Items.Add(s);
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
