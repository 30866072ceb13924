/*
 * Defines the byte values of the XBee API protocol: node types, modem status codes, frame
 * delimiter and escape bytes, frame types, AT response status, and ZigBee delivery status and
 * option bits. Each group is a nested byte enum, mirrored by const byte fields. XBlib uses these
 * fields directly as switch case labels and array initializers without casts. Several names are
 * aliases that share one value, and each enum ends with _top, one above its largest listed value.
 */
namespace ns_zdx32
{
    public class XBee //XBeeに関連する定数を定義したクラス
    {
        /// <summary>
        /// <para> ノードの種別
        /// Coord(Coordinator) 0:コーディネータ
        /// Router             1:ルータ
        /// Dev(Device)        2:エンドデバイス
        /// </para>
        /// </summary>
        public const byte dtCoordinator = (byte)dt.Coordinator;
        /// <summary>
        /// Coord is an alias of Coordinator, and both equal 0.
        /// </summary>
        public const byte dtCoord = (byte)dt.Coord;
        public const byte dtRouter = (byte)dt.Router;
        public const byte dtEndDevice = (byte)dt.EndDevice;
        public const byte dtDevice = (byte)dt.Device;
        /// <summary>
        /// モデムのステイタス
        /// Modem Status (value=0x8A)
        /// </summary>
        public const byte mstHwReset = (byte)mst.HwReset;
        /// <summary>
        /// Modem status values, carried in frames of type ftRxMst (0x8A).
        /// </summary>
        public const byte mstWdtReset = (byte)mst.WdtReset;
        public const byte mstJoinedNetwork = (byte)mst.JoinedNetwork;
        public const byte mstDisassociated = (byte)mst.Disassociated;
        public const byte mstCoordStarted = (byte)mst.CoordStarted;
        public const byte mstSecurityKeyUpd = (byte)mst.SecurityKeyUpd;
        public const byte mstVoltageLimitExceeded = (byte)mst.VoltageLimitExceeded;
        public const byte mstConfigChanged = (byte)mst.ConfigChanged;
        public const byte mstStackError = (byte)mst.StackError;
        /// <summary>
        /// APIフレーム関連
        /// DELIMITER データブロック開始 value=0x7e
        /// ESCAPE   エスケープ制御   value=0x7d
        /// </summary>
        public const byte chDelim = 0x7E;
        /// <summary>
        /// XON        value=0x11
        /// XOFF       value=0x13
        /// ESCOFFSET  エスケープ制御の変換で、他に混ざるため。
        /// </summary>
        public const byte chEscape = 0x7D;
        /// <summary>
        /// XON and XOFF are escaped as well, so flow-control bytes never appear raw inside a frame.
        /// </summary>
        public const byte chXon = 0x11;
        public const byte chXoff = 0x13;
        /// <summary>
        /// An escaped byte is sent as chEscape followed by the byte XOR 0x20. For example, 0x7E
        /// goes out as 0x7D 0x5E and 0x11 as 0x7D 0x31. The receiver XORs again to restore the
        /// byte.
        /// </summary>
        public const byte xorEscape = 0x20;
        /// <summary>
        /// フレームタイプ
        ///   0x17 送信 ZigBee リモート AT コマンド要求
        ///   0x97 受信 リモート AT コマンド応答
        /// </summary>
        public const byte ftTxAt = (byte)ft.TxAt;
        /// <summary>
        /// ftTxAt and ftTxZb are request types sent by XBlib. Types with bit 0x80 set arrive from
        /// the module.
        /// </summary>
        public const byte ftTxZb = (byte)ft.TxZb;
        public const byte ftTxRat = (byte)ft.TxRat;
        public const byte ftRxAt = (byte)ft.RxAt;
        public const byte ftRxMst = (byte)ft.RxMst;
        public const byte ftRxZbSt = (byte)ft.RxZbSt;
        public const byte ftRxZb = (byte)ft.RxZb;
        public const byte ftRxRat = (byte)ft.RxRat;

        /// <summary>
        /// ATコマンド関連の定数
        /// ステイタス応答
        /// </summary>
        public const byte atstOk = (byte)atst.Ok;
        /// <summary>
        /// atstInvCmnd and atstInvPar are short aliases of atstInvalidCommand and
        /// atstInvalidParameter.
        /// </summary>
        public const byte atstError = (byte)atst.Error;
        public const byte atstInvalidCommand = (byte)atst.InvalidCommand;
        public const byte atstInvCmnd = (byte)atst.InvCmnd;
        public const byte atstInvalidParameter = (byte)atst.InvalidParameter;
        public const byte atstInvPar = (byte)atst.InvPar;
        public const byte atstTxFailure = (byte)atst.TxFailure;

        /// <summary>
        /// ZigBee送信の状態検査
        /// </summary>
        public const byte zbdvSuccess = (byte)zbdv.Success;
        /// <summary>
        /// Delivery status codes. Only zero means success, and the failure codes are not
        /// contiguous.
        /// </summary>
        public const byte zbdvMacAckFailure = (byte)zbdv.MacAckFailure;
        public const byte zbdvCcaFailure = (byte)zbdv.CcaFailure;
        public const byte zbdvInvalidDestinationEndpoint = (byte)zbdv.InvalidDestinationEndpoint;
        public const byte zbdvNetworkAckFailure = (byte)zbdv.NetworkAckFailure;

        /// <summary>
        /// ZigBee送信の状態ビット
        /// </summary>
        public const byte zbdcNoOverhead = (byte)zbdc.NoOverhead;
        /// <summary>
        /// Option bits. AddressAndRoute is Address | Route.
        /// </summary>
        public const byte zbdcAddress = (byte)zbdc.Address;
        public const byte zbdcRoute = (byte)zbdc.Route;
        public const byte zbdcAddressAndRoute = (byte)zbdc.AddressAndRoute;
        public const byte zbdcExtTimeout = (byte)zbdc.ExtTimeout;

        /// <summary>
        /// <para> ATコマンド応答のステイタス </para>
        /// </summary>
        public enum atst : byte
        {
            Ok = 0,
            Error = 1,
            InvalidCommand = 2,
            InvCmnd = 2,
            InvalidParameter = 3,
            InvPar = 3,
            TxFailure = 4,
            _top = 5,
        }
        /// <summary>
        /// <para> ノードの種別 </para>
        /// </summary>
        public enum dt : byte
        {
            Coordinator = 0,
            Coord = 0,
            Router = 1,
            EndDevice = 2,
            Device = 2,
            _top = 3,
        }
        /// <summary>
        /// <para> APIフレーム種別 </para>
        /// </summary>
        public enum ft : byte
        {
            /// <summary>
            /// Paired types differ only in bit 0x80: TxAt 0x08 and RxAt 0x88, TxZb 0x10 and RxZb
            /// 0x90, TxRat 0x17 and RxRat 0x97.
            /// </summary>
            TxAt = 0x8,
            TxZb = 0x10,
            TxRat = 0x17,
            RxAt = 0x88,
            RxMst = 0x8A,
            RxZbSt = 0x8B,
            RxZb = 0x90,
            RxRat = 0x97,
            _top = 0x98,
        }
        /// <summary>
        /// <para> モデムのステイタス </para>
        /// </summary>
        public enum mst : byte
        {
            /// <summary>
            /// The codes skip values, and the gaps have no names here.
            /// </summary>
            HwReset = 0x0,
            WdtReset = 0x1,
            JoinedNetwork = 0x2,
            Disassociated = 0x3,
            CoordStarted = 0x6,
            SecurityKeyUpd = 0x7,
            VoltageLimitExceeded = 0xD,
            ConfigChanged = 0x11,
            StackError = 0x80,
            _top = 0x81,
        }
        /// <summary>
        /// <para> ZigBee送信の状態ビット </para>
        /// </summary>
        public enum zbdc : byte
        {
            NoOverhead = 0x0,
            Address = 0x1,
            Route = 0x2,
            AddressAndRoute = 0x3,
            /// <summary>
            /// A separate bit from the two low bits, so it can be ORed with Address or Route.
            /// </summary>
            ExtTimeout = 0x40,
            _top = 0x41,
        }

        /// <summary>
        /// <para> ZigBee送信の状態検査 </para>
        /// </summary>
        public enum zbdv : byte
        {
            Success = 0x0,
            MacAckFailure = 0x1,
            CcaFailure = 0x2,
            /// <summary>
            /// Success is the only zero value, so any nonzero status is a failure.
            /// </summary>
            InvalidDestinationEndpoint = 0x15,
            NetworkAckFailure = 0x21,
            _top = 0x22,
        }

    }
}
