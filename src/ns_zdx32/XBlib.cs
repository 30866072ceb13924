/*
 * Talks to an XBee module in escaped API mode over a SerialPort supplied by the caller. txApiFrame
 * wraps a payload into a frame: delimiter, big-endian length, payload with a fresh frame ID, and
 * checksum, escaping special bytes. rxApiFrame reads one frame back through readByte, which undoes
 * escaping. atNI, sendRemoteAT and sendRequest build payloads on top of these, and neFromNd
 * decodes a node-discover reply into an NE record. Errors come back as negative RC values, so
 * callers test rc < 0.
 */
using System;
using System.Text;
using System.IO.Ports;

namespace ns_zdx32
{
    public class XBlib
    {

        /// <summary>
        /// Size of the receive buffer used by atNI. rxApiFrame returns Toolong for a frame whose
        /// payload exceeds it.
        /// </summary>
        private const Int32 BUFFSIZE1 = 64;     //受信バッファ１のサイズ
        /// <summary>
        /// Transmit buffer size in txApiFrame. Every escaped byte takes two slots, so a payload of
        /// n bytes can need up to 2n + 5 bytes on the wire.
        /// </summary>
        private const Int32 BUFFSIZE2 = 128;

        /// <summary>
        /// ノードのアドレス情報
        /// </summary>
        public struct NE
        {
            /// <summary>
            /// 自ノードのアドレス(表示用)
            /// </summary>
            public UInt32 sh;        //自ノードの上位アドレス(表示用)
            /// <summary>
            /// sh and sl hold the 64-bit serial number as big-endian halves. They are built from
            /// the same bytes as sn0..sn7.
            /// </summary>
            public UInt32 sl;        //自ノードの下位アドレス(表示用)
            /// <summary>
            /// nah and nal are the high and low bytes of the 16-bit network address, sent in that
            /// order.
            /// </summary>
            public byte nah;        //自ノードの16bit上位アドレス
            public byte nal;        //自ノードの16bit下位アドレス
            /// <summary>
            /// sn0 is the most significant byte and goes first in outgoing frames.
            /// </summary>
            public byte sn0;        //自ノードのシリアル番号[0]
            public byte sn1;        //自ノードのシリアル番号[1]
            public byte sn2;        //自ノードのシリアル番号[2]
            public byte sn3;        //自ノードのシリアル番号[3]
            public byte sn4;        //自ノードのシリアル番号[4]
            public byte sn5;        //自ノードのシリアル番号[5]
            public byte sn6;        //自ノードのシリアル番号[6]
            public byte sn7;        //自ノードのシリアル番号[7]
            /// <summary>
            /// Node identifier text, filled up to the first zero byte by neFromNd.
            /// </summary>
            public string ni;       //ノード識別名
        }
        /// <summary>
        /// <para> Return Code </para>
        /// <para> 戻り値　　　　　　　</para>
        /// </summary>
        public enum RC : int
        {
            /// <summary>
            /// Only Success is zero and every error is negative. readByte relies on this: its error
            /// codes can never collide with byte values 0..255 returned in the same int.
            /// </summary>
            Success = 0x0,                            //正常
            InvalidDelimiter = -1000,                //デリミタフィールドがフレーム開始を示していない
            Timeout = -999,                          //タイムアウト
            Toolong = -998,                          //受信データ長が長い
            Overflow = -997,                         //バッファが足りない
            InvalidPort = -996,                      //COMポートが開いていない
            InvalidSum = -995,                       //チェックサムエラー
            InApifault = -994,                       //APIモードに入れなかった
            InvalidResponce = -993,                  //AT応答ではない
            InvalidAtStatus = -992,                  //ATコマンド応答ステイタスが正常でない
            TxZbFailed = -991,                       //送信応答ステイタスが正常でない
            DiffApiId = -990,                        //受信APIフレーム識別子が要求の応答ではない
            DiffAtCmd = -989,                        //受信ATコマンドが要求の応答ではない
            ModuleNotFnd = -988,                     //XBモジュールが見つからない
            NoCoordinator = -987,                    //コーディネータが見つからない
            OutOfRange = -986,                       //設定パラメータが有効範囲を超えたので、設定できなかった
            InvalidSendStatus = -985,                //ZigBee送信の応答ステイタスが正常でない
            TableFull = -984,                        //内部テーブルに空きが無くなりました
            ToManyNode = -983,                       //ノードの使用可能数を超えました
            NotSelected = -982,                      //操作対象を選択してください
            CantOpenPort = -981                      //シリアルポートをオープンできません
        }

        /// <summary>
        /// Static, so every XBlib instance shares it. It serialises the port writes in txApiFrame
        /// only; reads are not locked.
        /// </summary>
        static object lockObj = new object();

        private SerialPort serialPort1;
        /// <summary>
        /// Frame ID of the last frame sent. It is 0 until the first txApiFrame call, then cycles
        /// 1..254.
        /// </summary>
        private byte bFID = 0x0;

        // コンストラクタ
        public XBlib( SerialPort sp )
        {
            serialPort1 = sp;                       //SerialPortを受け渡し
            // Sets the timeout on the caller's port object, so it applies to every reader of that
            // port. readByte turns an expired read into RC.Timeout.
            serialPort1.ReadTimeout = 4000;         //タイムアウト４秒
            bFID = 0x0;                             //フレームIDを０
        }
    /// <summary>
    /// <para> RC 戻り値を表す文テーブル </para>
    /// </summary>
    /// <param name="rc"></param>
    /// <returns></returns>
        static public string MsgStr(RC rc)
        {
            // Codes without a case, including Success, Overflow, DiffApiId and DiffAtCmd, get the
            // default text.
            switch (rc)
            {
                case RC.ToManyNode: return "ノードの使用可能数を超えました";
                case RC.CantOpenPort: return "シリアルポートをオープンできません";
                case RC.InApifault: return "APIモードに入れませんでした";
                case RC.InvalidDelimiter: return "不正なデリミタです";
                case RC.InvalidPort: return "指定されたポートが開いていません";
                case RC.InvalidSum: return "チェックサムエラー";
                case RC.Timeout: return "タイムアウトが発生しました";
                case RC.Toolong: return "受信長がバッファのサイズを超えました";
                case RC.InvalidResponce: return "不正な応答です";
                case RC.InvalidAtStatus: return "不正なATコマンド応答です";
                case RC.TxZbFailed: return "ZigBee送信に失敗しました";
                case RC.ModuleNotFnd: return "モジュールが見つかりません";
                case RC.NoCoordinator: return "コーディネータが見つかりません";
                case RC.TableFull: return "内部テーブルに空きが無くなりました";
                case RC.OutOfRange: return "パラメータ値が既定範囲を超えています";
                case RC.InvalidSendStatus: return "送信アクノリッジエラー";
                case RC.NotSelected: return "操作対象を選択してください";
                default: return "未定義のエラーです";
            }
        }

        ///<summary>
        /// シリアルポートの受信バッファにデータがあるか
        ///<para>　[引数]　無し </para>
        ///<para>　[戻値]  true  : データがある</para>
        ///<para>　        false : データがない</para>
        /// </summary>
        public bool chkRxBuffer()
        {
            // Counts raw, still-escaped bytes held by the driver, so true does not mean a whole
            // frame has arrived. rxApiFrame may still wait up to the read timeout.
            if ( 0 < serialPort1.BytesToRead )
                return true;
            return false;
        }

        /// <summary>
        /// フレームＩＤの取得
        /// 現在のフレームＩＤ（バイナリ）を返す
        /// </summary>
        /// <returns></returns>
        public byte fidCur()
        {
            // The ID that txApiFrame last wrote into data[1], useful for matching a reply to its
            // request.
            return bFID;
        }

        /// <summary>
        /// フレームＩＤをインクリメント
        /// </summary>
        private byte fidInc()
        {
            bFID++;
            // After 254 the byte increments to 255 and is reset to 1, so IDs never take 0 or 255.
            if (bFID < 1 || 254 < bFID)
                bFID = 1;
            return bFID;
        }
        /// <summary>
        /// <para> APIフレームの送信（エスケープ処理、チェックサム付加）</para>
        /// 引数： byte[] data,
        /// 　　　 int len
        /// 戻値： RC.Success   : 送信成功
        /// 　　　 RC.Timeout   : タイムアウト
        /// 　　　 RC.Toolong   : 送信がバッファサイズを超える
        /// </summary>
        public RC txApiFrame(byte[] data, int len)
        {
            // Builds the frame in a local buffer. The caller's data array is modified too, because
            // data[1] is overwritten with the next frame ID whatever the caller put there. Length
            // and checksum are computed on unescaped bytes.
            byte[] txBuf = new byte[BUFFSIZE2];
            byte tmp;
            // Number of escape bytes inserted so far. A logical position p lands at txBuf[p +
            // escOfs].
            int escOfs = 0;
            RC rc = 0;

            data[1] = fidInc();  //フレームIDをインクリメントして、データをセット

            //デリミタをセット
            txBuf[0] = XBee.chDelim;

            // フレーム長の上位部分をコピー、処理
            tmp = (byte)((len >> 8) & 0xFF);
            switch (tmp)
            {
                case XBee.chDelim:
                case XBee.chEscape:
                case XBee.chXon:
                case XBee.chXoff:
                    txBuf[1] = XBee.chEscape;
                    // Set rather than incremented because the high length byte is the first byte
                    // that can be escaped.
                    escOfs = 1;
                    tmp = (byte)(tmp ^ XBee.xorEscape);
                    break;
                default:
                    break;
            }
            txBuf[1 + escOfs] = tmp;

            // フレーム長の下位部分をコピー、処理
            tmp = (byte)(len & 0xFF);
            switch (tmp)
            {
                case XBee.chDelim:
                case XBee.chEscape:
                case XBee.chXon:
                case XBee.chXoff:
                    txBuf[2 + escOfs] = XBee.chEscape;
                    escOfs++;
                    tmp = (byte)(tmp ^ XBee.xorEscape);
                    break;
                default:
                    break;
            }
            txBuf[2 + escOfs] = tmp;

            // Adds the delimiter and both length bytes, so data[i] lands at txBuf[i + escOfs].
            // With no escapes, data[0] goes to txBuf[3].
            escOfs += (1 + 1 + 1);
            for (int i = 0; i < len; i++)
            {
                //データ部分をコピー、処理
                tmp = data[i];
                switch (tmp)
                {
                    case XBee.chDelim:
                    case XBee.chEscape:
                    case XBee.chXon:
                    case XBee.chXoff:
                        txBuf[i + escOfs] = XBee.chEscape;
                        escOfs++;
                        tmp = (byte)(tmp ^ XBee.xorEscape);
                        break;
                    default:
                        break;
                }
                txBuf[i + escOfs] = tmp;
            }
            // check sum の処理
            tmp = 0;
            // Sums the unescaped payload in byte arithmetic, which wraps mod 256. For data 08 01
            // 41 50 02 the sum is 0x9C and the checksum is 0xFF - 0x9C = 0x63, giving the frame 7E
            // 00 05 08 01 41 50 02 63.
            for (int i = 0; i < len; i++)
                tmp += data[i];
            tmp = (byte)(0xFF - tmp);
            switch (tmp)
            {
                case XBee.chDelim:
                case XBee.chEscape:
                case XBee.chXon:
                case XBee.chXoff:
                    txBuf[len + escOfs] = XBee.chEscape;
                    escOfs++;
                    tmp = (byte)(tmp ^ XBee.xorEscape);
                    break;
                default:
                    break;
            }
            // The post-increment counts the checksum byte, so len + escOfs below equals delimiter
            // + length bytes + payload + checksum + all escapes.
            txBuf[len + escOfs++] = tmp;
            lock(lockObj)
            {
                try
                {
                    serialPort1.Write(txBuf, 0, len + escOfs);
                }
                catch (TimeoutException)
                {
                    // The timeout comes from the port's WriteTimeout. Other exceptions, such as
                    // writing to a closed port, are not caught here and reach the caller.
                    rc = RC.Timeout;
                }
                catch (ArgumentException)
                {
                    // An ArgumentException from Write is reported as Toolong.
                    rc = RC.Toolong;
                }
            }
            return (rc);
        }

        ///<summary>
        /// <para>受信したAPIフレームをバッファにコピー</para>
        ///<para>　[引　数]　ref byte[] buffer : データ格納するバッファへの参照渡し</para>
        /// <para> [戻 値] RC.Success / エラー時は各RC値 </para>
        /// </summary>
        public RC rxApiFrame(ref byte[] buffer)
        {
            // Reads exactly one frame into buffer starting at index 0, so buffer[0] is the frame
            // type. Delimiter, length, payload and checksum all pass through readByte and are
            // therefore already unescaped.
            int len, dataLen, ch;
            int sum = 0;

            ch = readByte();
            if (ch < 0) return ((RC)ch);
            // Only the one offending byte has been consumed. The next call starts reading from
            // wherever the stream now stands.
            if (ch != XBee.chDelim) return RC.InvalidDelimiter;
            //データブロックが開始されている

            ch = readByte();
            if (ch < 0) return ((RC)ch);
            // The length is big-endian: bytes 00 12 give a dataLen of 18.
            dataLen = ch << 8;   //frame lengh 上位
            ch = readByte();
            if (ch < 0) return ((RC)ch);
            dataLen += ch;       //frame lengh 下位

            try
            {
                len = 0;
                // An oversized frame ends with Toolong once the buffer index runs out. For
                // example, a 64-byte buffer and a dataLen of 70 fail on the 65th byte, and the
                // rest of that frame stays unread in the port.
                while (len < dataLen)                //受信した分を取り出し、バッファに格納
                {
                    ch = readByte();
                    if (ch < 0) return ((RC)ch);
                    buffer[len] = (byte)ch;
                    // The delimiter and length bytes are excluded from the sum, matching the
                    // checksum rule in txApiFrame.
                    sum += ch;		//データ部分のみを対象にしたSUM値
                    len++;
                }
            }
            catch (IndexOutOfRangeException)
            {
                return RC.Toolong;
            }
            ch = readByte();                        //チェックサム部分
            if (ch < 0) return ((RC)ch);

            // A valid frame makes the low byte of payload sum plus checksum 0xFF. For example,
            // 0x9C + 0x63 = 0xFF.
            if ((byte)(sum + ch) != 0xff)
                return RC.InvalidSum;
            //エスケープ分は計算に入れない。
            return RC.Success;
        }

        ///<summary>
        /// シリアルポートから１バイト読み込む（エスケープ解除）
        /// rxApiFrame のサブ
        ///<para>　[引数] 　無し</para>
        /// [戻り値] int ch TimeOut時： RC.Timeout -999 / SerialPort未オーブン時 RC.InvalidPort -996
        /// </summary>
        private int readByte()
        {
            // Returns a byte value 0..255, or a negative RC code if the read failed.
            int ch;
            try
            {
                ch = serialPort1.ReadByte();
            }
            catch (TimeoutException)
            {
                ch = (int)RC.Timeout;
            }
            catch (System.InvalidOperationException)
            {
                ch = (int)RC.InvalidPort;
            }
            // A failed first read leaves a negative value, which can never equal the escape byte.
            // An escape pair such as 7D 5E is merged into the single byte 0x7E.
            if (ch == XBee.chEscape)
            {
                try
                {
                    ch = serialPort1.ReadByte();
                    ch ^= XBee.xorEscape;
                }
                catch (TimeoutException)
                {
                    ch = (int)RC.Timeout;
                }
            }
            return ch;
        }

		/// <summary>
        /// AT「NI」要求
		/// ノード識別名の取得
		/// </summary>
        public RC atNI(ref string s)
        {
            // Switches the module to API mode 2 (escaped), reads that reply without inspecting it,
            // then sends AT NI and checks the reply. Reply layout: [0] frame type, [1] frame ID,
            // [2..3] command letters, [4] status, [5..] value.
            RC rc = RC.Success;
            byte[] rxBuffer = new byte[BUFFSIZE1];

            // Drops stale input so an old frame is not taken as the reply to these requests.
            serialPort1.DiscardInBuffer();

            //APIモードにする
            byte[] apBuf ={
                              XBee.ftTxAt,	// frameType
                              0x01, 		// frameId
                              (byte)'A',
                              (byte)'P',        // AP
                              0x02        // modeNo
                          };
            // The rc < 0 test works because every RC error is negative.
            if ((rc = txApiFrame(apBuf, apBuf.Length)) < 0) return rc;
            if ((rc = rxApiFrame(ref rxBuffer)) < 0) return rc;

            byte[] cmdBuf ={XBee.ftTxAt,	// frameType
                              0x01, 		// frameId
                              (byte)'N',                // at cmd'NI'
                              (byte)'I' };
            
            //AT応答受信
            if ((rc = txApiFrame(cmdBuf, cmdBuf.Length)) < 0) return rc;
            if ((rc = rxApiFrame(ref rxBuffer)) < 0) return rc;
            //応答APIフレームの検査
            if (rxBuffer[0] != XBee.ftRxAt)
                return RC.DiffApiId;

            //AT応答コマンド確認
            if (rxBuffer[2] != (byte)'N')              //N,I = at cmd
                return RC.DiffAtCmd;
            if (rxBuffer[3] != (byte)'I')              //N,I = at cmd
                return RC.DiffAtCmd;

            //ステイタスチェック
            if (rxBuffer[4] != 0)
                return RC.InvalidAtStatus;

            int i;
            // Takes at most 20 name bytes, stopping early at the first zero byte after offset 5.
            for (i = 0; i < 20; i++)
            {
                if (rxBuffer[i + 5] == 0)
                    break;
            }
            // ASCII decoding turns any byte above 0x7F into '?'.
            s = Encoding.ASCII.GetString(rxBuffer, 5, i);

            return RC.Success;
        }

        /// <summary>
        /// リモートATコマンド要求送信
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="node"></param>
        public RC sendRemoteAT(string cmd, NE node)
        {
            // Payload of a remote AT command request (0x17): [1] frame ID, replaced by txApiFrame;
            // [2..9] 64-bit address; [10..11] 16-bit address; [12] option; [13..14] command
            // letters. This overload sends 15 bytes with no parameter, which queries the setting.
            byte[] data = new byte[32];
            
            data[0] = (byte)XBee.ft.TxRat;
            data[1] = 0;
            data[2] = node.sn0;		// シリアル番号
            data[3] = node.sn1;
            data[4] = node.sn2;
            data[5] = node.sn3;
            data[6] = node.sn4;
            data[7] = node.sn5;
            data[8] = node.sn6;
            data[9] = node.sn7;
            data[10] = node.nah;
            data[11] = node.nal;
            data[12] = 2;           // 2 : Apply changes on remote
            // cmd must hold at least two characters. Each cast keeps only the low 8 bits of the
            // char.
            data[13] = (byte)cmd[0];
            data[14] = (byte)cmd[1];

            return txApiFrame(data, 15);
        }

        /// <summary>
        /// リモートATコマンド要求送信
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="node"></param>
        /// <param name="prm"></param>
        public RC sendRemoteAT(string cmd, NE node, byte prm)
        {
            byte[] data = new byte[32];
            
            data[0] = (byte)XBee.ft.TxRat;
            data[1] = 0;
            data[2] = node.sn0;		// シリアル番号
            data[3] = node.sn1;
            data[4] = node.sn2;
            data[5] = node.sn3;
            data[6] = node.sn4;
            data[7] = node.sn5;
            data[8] = node.sn6;
            data[9] = node.sn7;
            data[10] = node.nah;
            data[11] = node.nal;
            data[12] = 2;           // Apply changes on remote
            data[13] = (byte)cmd[0];
            data[14] = (byte)cmd[1];
            // The byte parameter adds one payload byte, making 16 in all.
            data[15] = prm;
            
            return txApiFrame(data, 16);
        }

        /// <summary>
        /// リモートATコマンド要求送信
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="node"></param>
        /// <param name="prm"></param>
        public RC sendRemoteAT(string cmd, NE node, UInt16 prm)
        {
            byte[] data = new byte[32];
            
            data[0] = (byte)XBee.ft.TxRat;
            data[1] = 0;
            data[2] = node.sn0;		// シリアル番号
            data[3] = node.sn1;
            data[4] = node.sn2;
            data[5] = node.sn3;
            data[6] = node.sn4;
            data[7] = node.sn5;
            data[8] = node.sn6;
            data[9] = node.sn7;
            data[10] = node.nah;
            data[11] = node.nal;
            data[12] = 2;           // Apply changes on remote
            data[13] = (byte)cmd[0];
            data[14] = (byte)cmd[1];
            // Big-endian parameter: prm 0x1234 puts 0x12 in data[15] and 0x34 in data[16], 17
            // bytes in all.
            data[15] = (byte)((prm>>8)&0xff);
            data[16] = (byte)(prm&0xff);
            
            return txApiFrame(data, 17);
        }

		/// <summary>
		/// ZNETTXREQUEST	Transmit API-Frame for Znet/ZigBee
		/// 0		0x10
		/// 1		FrmID
		/// 2-9		SE-No	8
		/// 10-11	16bit-ADDR	2
		/// 12-13	0x0000
		/// </summary>
		/// <param name="node"></param>
		/// <param name="data">data for send</param>
		/// <param name="len"></param>
		public RC sendRequest(NE node, byte[] data, int len)
        {
            // The header takes 14 bytes of the 32-byte buffer, so at most 18 payload bytes fit. A
            // len of 19 returns Toolong before anything is sent.
            byte[] txBuf = new byte[32];
            if (txBuf.Length - 14 < len)
                return RC.Toolong;  //送信がバッファサイズを超える

            txBuf[0] = (byte)XBee.ft.TxZb;  // frm type
            txBuf[1] = 0;           // frm ID

            txBuf[2] = node.sn0;	// シリアル番号
            txBuf[3] = node.sn1;
            txBuf[4] = node.sn2;
            txBuf[5] = node.sn3;
            txBuf[6] = node.sn4;
            txBuf[7] = node.sn5;
            txBuf[8] = node.sn6;
            txBuf[9] = node.sn7;

            txBuf[10] = node.nah;
            txBuf[11] = node.nal;
            // Radius 0 and options 0 are sent as zero bytes, fixed for every request.
            txBuf[12] = 0;          //radius
            txBuf[13] = 0;          //option

            for (int i = 0; i < len; i++)
                txBuf[i + 14] = data[i];
            
            // The frame ID in txBuf[1] is replaced inside txApiFrame.
            return txApiFrame(txBuf, 14 + len);
		}

        /// <summary>
        /// ZigBee送信要求
		/// 指定アドレスに、文字列を送信する。
        /// </summary>
        /// <param name="node">NE 送信先のアドレス</param>
        /// <param name="cmnd">送信する文字列</param>
        public RC sendRequest(NE node, string cmnd)
        {
            byte[] txBuf = new byte[32];
            // Same 18-character limit as the byte-array overload. Each char is cast to a byte, so
            // characters above 0xFF lose their high bits.
            if (txBuf.Length - 14 < cmnd.Length)
                return RC.Toolong;  //送信がバッファサイズを超える

            txBuf[0] = (byte)XBee.ft.TxZb;  // frm type
            txBuf[1] = 0;           // frm ID

            txBuf[2] = node.sn0;	// シリアル番号
            txBuf[3] = node.sn1;
            txBuf[4] = node.sn2;
            txBuf[5] = node.sn3;
            txBuf[6] = node.sn4;
            txBuf[7] = node.sn5;
            txBuf[8] = node.sn6;
            txBuf[9] = node.sn7;

            txBuf[10] = node.nah;
            txBuf[11] = node.nal;
            txBuf[12] = 0;          //radius
            txBuf[13] = 0;          //option
            for (int i = 0; i < cmnd.Length; i++)
            {
                txBuf[i + 14] = (byte)cmnd[i];
            }
            return txApiFrame(txBuf, 14 + cmnd.Length);
        }

        /// <summary>
        /// Node Discover で受信したデータから、ネットワーク情報をセット。
        /// </summary>
        /// <param name="ne"></param>
        /// <param name="nd"></param>
        /// <returns></returns>
        public bool neFromNd(ref NE ne, byte[] nd)
        {
            //ND のAT応答以外は対象外
            if (XBee.ft.RxAt != (XBee.ft)nd[0] || 'N' != nd[2] || 'D' != nd[3] || 0 != nd[4])
            {
                // ne is left unchanged for anything other than a successful ND AT response.
                return false;
            }
            // ND reply layout: [5..6] 16-bit address, [7..14] 64-bit serial number, [15..]
            // zero-terminated identifier.
            ne.nah = nd[5];
            ne.nal = nd[6];
            // Big-endian packing: bytes 01 02 03 04 give sh = 0x01020304.
            ne.sh = ((UInt32)nd[7] << 24) | ((UInt32)nd[8] << 16) | ((UInt32)nd[9] << 8) | (UInt32)nd[10];
            ne.sl = ((UInt32)nd[11] << 24) | ((UInt32)nd[12] << 16) | ((UInt32)nd[13] << 8) | (UInt32)nd[14];
            ne.sn0 = nd[7];
            ne.sn1 = nd[8];
            ne.sn2 = nd[9];
            ne.sn3 = nd[10];
            ne.sn4 = nd[11];
            ne.sn5 = nd[12];
            ne.sn6 = nd[13];
            ne.sn7 = nd[14];
            // Cleared first so text from an earlier reply does not carry over.
            ne.ni = "";
            // Stops at the first zero byte. Any fields after the identifier are ignored.
            for (int i = 0; 0 != nd[15 + i]; i++)
            {
                ne.ni += ((char)nd[15 + i]);
            }
            return true;
        }
	}	// end of class XBlib
}
