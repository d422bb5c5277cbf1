/*
 * Runs a line-and-block protocol with a device over one serial port whose state is held entirely
 * in static fields. Requests go out as Shift-JIS lines ending in a newline. Replies are read in
 * one of two ways: by the DataReceived handler, which parses them in Analyze and sets the shared
 * flags and lists that WaitResponseAsync polls, or directly in the calling thread by WaitResponse.
 * Files move in blocks of at most 256 bytes, each starting with a 4-byte length, and every block
 * is acknowledged. A port must be registered through SetInstance or PortOpen before the handler
 * runs. ReceiveFile detaches the handler while it reads the port itself, so only one reader is
 * active at a time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ObveDex.Mobile.Communications;
using GARTEBEX.DataExchange.Models;
using GARTEBEX.DataExchange.Utilities;

namespace GARTEBEX.DataExchange.Devices
{
    /// <summary>
    /// Every member is static, so one port, one pending listing and one transfer state are shared
    /// by the whole process.
    /// </summary>
    public class BTCommon
    {
        /// <summary>1行の読み込み待ちのミリ秒</summary>
        private static readonly int _WaitTimeSpan = 50;
        /// <summary>readBuffer/writeBufferサイズ</summary>
        private static readonly int _BufferSize = 256;

        /// <summary>改行の文字</summary>
        private static readonly string _NewLine = "\n";

        /// <summary>ロック用のスレッドオブジェクト</summary>
        private static object _Lock = new object();

        /// <summary>シリアルポートオブジェクト</summary>
        private static BaseSerialPort _SerialPort = null;

        /// <summary>ファイルリスト</summary>
        private static List<SyncFileInfo> _Filelist { get; set; }

        /// <summary>終了フラグ</summary>
        private static bool _IsEnd { get; set; }

        /// <summary>受信ファイル情報</summary>
        private static SyncFileInfo _ReceiveFile { get; set; }
        /// <summary>ダウンロード中フラグ</summary>
        private static bool _IsDownload { get; set; }

        /// <summary>途中DL用のパス</summary>
        private static string _tempDownloadFile =
            Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "tempFile.yyy");

        //デバイスからの受信で動作する処理
        public delegate void ReceiveEventHandler(object sender, ReceiveEventArgs e);
        /// <summary>
        /// Raised with PSH after each transferred block and with ACK when an operation ends. It is
        /// also raised with every recognised incoming command type, and it can fire from inside the
        /// DataReceived handler as well as from the caller's thread.
        /// </summary>
        public static event ReceiveEventHandler _ReceiveEvent;


        /// <summary>
        /// シリアルポートのインスタンスを登録
        /// </summary>
        /// <param name="port">シリアルポートオブジェクト</param>
        public static void SetInstance(BaseSerialPort port)
        {
            // Only the reference to the previous port is dropped; that port is neither closed nor
            // detached from the handler.
            DeleteInstance();
            _SerialPort = port;
            _IsEnd = false;
            _IsDownload = false;
            _ReceiveFile = null;
            _Filelist = null;
            // Each call adds one more subscription. PortOpen also subscribes, and DeleteEvent or
            // PortClose each remove one subscription.
            _SerialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
        }

        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <returns></returns>
        public static BaseSerialPort GetInstance()
        {
            // A port created here is unconfigured and has no receive handler until it goes through
            // PortOpen or SetInstance.
            if (_SerialPort == null)
            {
                _SerialPort = new BaseSerialPort();
            }
            return _SerialPort;
        }

        /// <summary>
        /// インスタンスの削除
        /// </summary>
        public static void DeleteInstance()
        {
            if (_SerialPort != null)
            {
                _SerialPort = null;
            }

        }
        /// <summary>
        /// イベント登録の削除
        /// </summary>
        public static void DeleteEvent()
        {
            if (_SerialPort != null)
            {
                // A newly built delegate can remove the earlier one because delegates for the same
                // static method compare equal. Exactly one subscription is removed.
                _SerialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
            }

        }
        /// <summary>
        /// ポート名一覧の取得
        /// </summary>
        /// <returns>ポート一覧</returns>
        public static List<string> GetPortNames()
        {
            // The names come from the operating system and the list may be empty.
            return SerialPort.GetPortNames().ToList();

        }

        /// <summary>
        /// ポートを開く
        /// </summary>
        /// <param name="serialPort"></param>
        /// <param name="portNo"></param>
        /// <returns></returns>
        public static bool PortOpen(ref BaseSerialPort serialPort, string portNo)
        {
            if (serialPort == null)
            {
                return false;
            }
            else
            {
                // The port is closed first because its settings, such as the name, cannot be
                // changed while it is open.
                serialPort.Close();
                //設定
                serialPort.PortName = "COM5"; //仕様上、デバイスのBluetoothポートが固定されてしまうため、暫定！
                // 38400 baud, 8 data bits, no parity and one stop bit; these must match what the
                // device uses.
                serialPort.BaudRate = 38400;
                serialPort.DataBits = 8;
                serialPort.Parity = Parity.None;
                serialPort.StopBits = StopBits.One;
                serialPort.DtrEnable = true;
                serialPort.RtsEnable = true;
                // Uses the same newline character that WriteLine appends and ReadLine stops at.
                serialPort.NewLine = _NewLine;
                // Both buffers are the size of one transfer block, a 4-byte header plus 252 data
                // bytes.
                serialPort.ReadBufferSize = _BufferSize;
                serialPort.WriteBufferSize = _BufferSize;
                // A write blocked for more than 500 ms throws; WriteLine catches this and returns
                // false.
                serialPort.WriteTimeout = 500;
                //オープン
                serialPort.Open();
                // Clears any listing or download left over from an earlier session.
                _IsEnd = false;
                _IsDownload = false;
                _ReceiveFile = null;
                _Filelist = null;
                serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                return true;
            }

        }

        /// <summary>
        /// ポートのクローズ
        /// </summary>
        /// <param name="serialPort"></param>
        public static void PortClose(BaseSerialPort serialPort)
        {
            if (serialPort != null)
            {
                // Any exception from detaching or closing is ignored, so this call never throws.
                try
                {
                    //サーバーの場合は、DataReceivedはインスタンス化してないのでエラーが出る
                    serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    serialPort.Close();
                }
                catch (Exception)
                {
                }
            }

        }

        /// <summary>
        /// １行書き込み
        /// </summary>
        /// <param name="mes">メッセージ</param>
        public static bool WriteLine(BaseSerialPort serialPort, string mes)
        {
            // Nothing is sent for a null port or an empty message, and the result is false.
            if (serialPort == null || string.IsNullOrEmpty(mes))
            {
                return false;
            }
            // The newline is appended so the receiving side's line reader knows where the message
            // ends.
            mes += _NewLine;
            try
            {
                // Shift-JIS is used on both sides: ReadLine decodes replies with the same
                // encoding.
                Encoding enc = Encoding.GetEncoding("shift_jis");
                byte[] buffer = enc.GetBytes(mes);
                serialPort.Write(buffer, 0, buffer.Length);
                // Pauses briefly after each message before control returns to the caller.
                Thread.Sleep(10);
            }
            catch (Exception)
            {
                // Every write failure, including the 500 ms write timeout, is reported as false.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 改行区切りで1行を読み込む
        /// </summary>
        /// <param name="serialPort"></param>
        /// <returns></returns>
        public static string ReadLine(BaseSerialPort serialPort)
        {
            if (serialPort == null)
            {
                return string.Empty;
            }
            try
            {
                // The check compares single bytes with '\n'. This cannot cut a character in half,
                // because Shift-JIS trail bytes never take the value 0x0A.
                char newline = _NewLine[0];
                List<byte> bytes = new List<byte>();
                int b;
                // ReadByte waits for each byte. If it throws, the catch below discards the partial
                // line and returns an empty string.
                while ((b = serialPort.ReadByte()) != -1)
                {
                    bytes.Add((byte)b);
                    //「改行」が来れば終了
                    if (b == newline)
                    {
                        break;
                    }

                    // The pause comes after every byte except the newline. A 40-byte line
                    // therefore takes at least 39 × 10 = 390 ms to read.
                    Thread.Sleep(10);
                }
                if (bytes.Count == 0)
                {
                    return string.Empty;
                }
                Encoding enc = Encoding.GetEncoding("shift_jis");
                // The trailing newline stays in the returned string.
                return enc.GetString(bytes.ToArray(), 0, bytes.Count);

            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 指定バイト分を読み込む
        /// </summary>
        /// <param name="serialPort"></param>
        /// <returns></returns>
        private static byte[] ReadByte(BaseSerialPort serialPort)
        {
            if (serialPort == null)
            {
                return null;
            }
            List<byte> bytes = new List<byte>();
            int b;
            // Reads exactly the number of bytes waiting at the moment of the call. Bytes that
            // arrive later stay in the port for the next call.
            int btr = serialPort.BytesToRead;
            if (btr == 0)
            {
                // Null means nothing is waiting yet. DownloadFile depends on this to detect a
                // pause between blocks.
                return null;
            }
            while ((b = serialPort.ReadByte()) != -1)
            {
                bytes.Add((byte)b);
                // For example, if six bytes are waiting, six single-byte reads return a 6-byte
                // array.
                if (bytes.Count == btr)
                {
                    break;
                }
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// ディレクトリ一覧の取得
        /// </summary>
        /// <param name="serialPort">シリアルポート</param>
        /// <param name="path">パス</param>
        /// <param name="timeout">タイムアウト</param>
        /// <returns>応答(失敗:null)</returns>
        public static List<SyncFileInfo> GetDirectory(BaseSerialPort serialPort, string path, int timeout)
        {
            if (serialPort == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            try
            {
                BTCommand com = new BTCommand();
                // The timeout is in seconds.
                string mes = com.GetDirectory(path);

                // Waits for the handler to finish. Analyze fills _Filelist from the collected
                // SendInfo lines when EOF arrives. If an ACK or NAK ends the wait instead,
                // _Filelist stays null, so the caller gets null.
                if (BTCommon.WaitResponseAsync(serialPort, mes, timeout))
                {
                    return _Filelist;
                }
            }
            catch (Exception)
            {
            }
            // Null covers a null port, an empty path, a timeout and any exception.
            return null;
        }

        /// <summary>
        /// ファイル一覧の取得
        /// </summary>
        /// <param name="serialPort">シリアルポート</param>
        /// <param name="path">パス</param>
        /// <param name="timeout">タイムアウト</param>
        /// <returns>応答(失敗:null)</returns>
        public static List<SyncFileInfo> GetFiles(BaseSerialPort serialPort, string path, int timeout)
        {
            if (serialPort == null || string.IsNullOrEmpty(path))
            {
                return null;
            }
            try
            {
                BTCommand com = new BTCommand();
                // Identical to GetDirectory except for the request text.
                string mes = com.GetFiles(path);

                if (BTCommon.WaitResponseAsync(serialPort, mes, timeout))
                {
                    return _Filelist;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// ファイル送信
        /// </summary>
        /// <param name="serialPort">シリアルポート</param>
        /// <param name="info">ファイル情報</param>
        /// <param name="timeout">タイムアウト</param>
        /// <param name="isSync">同期/非同期</param>
        /// <returns>成功:true 失敗:false</returns>
        public static bool SendFile(BaseSerialPort serialPort, SyncFileInfo info, int timeout, bool isSync)
        {
            if (serialPort == null || info == null)
            {
                return false;
            }
            try
            {
                // The announcement carries the path, the local modification time and the size. The
                // receiver uses the size to tell when the file is complete.
                BTCommand com = new BTCommand(info.FullPath, info.ModifiedOnLocal, info.Size);
                string mes = com.SendFile();

                // isSync chooses how replies are read. True reads them in this thread. False waits
                // for the DataReceived handler to set _IsEnd. Analyze, which itself runs inside
                // the handler, passes true because it cannot wait for a flag that only it would
                // set.
                if (isSync)
                {
                    // WaitResponse returns true on ACK or EOF and false on NAK or timeout.
                    if (!BTCommon.WaitResponse(serialPort, mes, timeout, false))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!BTCommon.WaitResponseAsync(serialPort, mes, timeout))
                    {
                        return false;
                    }
                }

                // The block transfer starts only after the device has accepted the announcement.
                if (!SendFileMain(serialPort, info.FullPath, isSync))
                {
                    return false;
                }
            }
            catch (Exception)
            {
            }
            return true;
        }

        /// <summary>
        /// ファイル受信
        /// </summary>
        /// <param name="serialPort">シリアルポート</param>
        /// <param name="path">相対パス</param>
        /// <param name="timeout">タイムアウト</param>
        /// <returns>成功:true 失敗:false</returns>
        public static bool ReceiveFile(BaseSerialPort serialPort, string path, int timeout)
        {
            if (serialPort == null || string.IsNullOrEmpty(path))
            {
                return false;
            }
            try
            {
                BTCommand com = new BTCommand(path); //ファイルモードで保存
                string mes = com.RecvFile();
                // Detaches the handler so WaitResponse below is the only reader of the port during
                // the exchange.
                serialPort.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                //送信
                if (!BTCommon.WaitResponse(serialPort, mes, timeout, true))
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Runs on every path through the try, including the early return, so the handler
                // is reattached and the download flag is cleared.
                serialPort.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
                lock (_Lock)
                {
                    _IsDownload = false;
                }
            }
            return true;
        }

        /// <summary>
        /// 応答待ち
        /// baudrate38400、1ビット約0.26ms、1バイト約0.023ms、「ACK」=3バイトは約0.07ms
        /// 待機中は、CPU使用率が0%なので、自作の場合は下記の技で対応が可能、
        /// 文を分析する処理は、相手が送ってくる文に依存して、精度も極めて良くない、
        /// シリアルで受信する場合は自作は推奨しません。
        /// </summary>
        /// <param name="serialPort">シリアルポート</param>
        /// <param name="mes">送信文字列</param>
        /// <param name="timeout">タイムアウト</param>
        /// <returns>true:受信した false:失敗</returns>
        private static bool WaitResponseAsync(BaseSerialPort serialPort, string mes, int timeout)
        {
            if (serialPort == null)
            {
                return false;
            }
            try
            {
                // Both values are reset before the request is written, so a quick reply that sets
                // them is not overwritten afterwards.
                _IsEnd = false;
                // Each request starts from no list, so a listing refused or unanswered gives none.
                _Filelist = null;
                // Stale input is dropped so that an older message is not taken as the reply to
                // this request.
                serialPort.DiscardInBuffer();
                // SendFileMain passes null to wait for the next acknowledgement without sending
                // anything.
                if (!string.IsNullOrEmpty(mes))
                {
                    WriteLine(serialPort, mes);
                }
                // The timeout is in seconds and _IsEnd is checked every 50 ms; a 60-second timeout
                // allows about 1200 checks.
                TimeSpan timeSpan = new TimeSpan(0, 0, timeout);
                DateTime start = DateTime.Now;
                while (!_IsEnd)
                {
                    System.Threading.Thread.Sleep(_WaitTimeSpan);
                    if (DateTime.Now - start > timeSpan)
                    {
                        lock (_Lock) //要らない処理かもしれないが念のため
                        {
                            // Marks the exchange as finished. While _IsEnd is true, Analyze turns
                            // down file announcements from the device.
                            _IsEnd = true;
                            if (_Filelist != null)
                            {
                                _Filelist = null;
                            }
                        }
                        return false;
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 応答待ち
        /// baudrate38400、1ビット約0.26ms、1バイト約0.023ms、「ACK」=3バイトは約0.07ms
        /// 待機中は、CPU使用率が0%なので、自作の場合は下記の技で対応が可能、
        /// 文を分析する処理は、相手が送ってくる文に依存して、精度も極めて良くない、
        /// シリアルで受信する場合は自作は推奨しません。
        /// </summary>
        /// <param name="serialPort">シリアルポート</param>
        /// <param name="mes">送信文字列</param>
        /// <param name="timeout">タイムアウト</param>
        /// <returns>true:受信した false:失敗</returns>
        private static bool WaitResponse(BaseSerialPort serialPort, string mes, int timeout, bool isSendEnable)
        {
            if (serialPort == null)
            {
                return false;
            }
            try
            {
                serialPort.DiscardInBuffer();//バッファクリア
                if (!string.IsNullOrEmpty(mes))
                {
                    WriteLine(serialPort, mes);
                }
                // The deadline runs from the moment the request was sent; incoming data does not
                // restart it.
                TimeSpan timeSpan = new TimeSpan(0, 0, timeout);
                DateTime start = DateTime.Now;
                bool isEnd = false;
                bool isResult = true;
                while (!isEnd)
                {
                    int btr = serialPort.BytesToRead;//受信値の取得
                    // The timeout is only checked while no bytes are waiting.
                    if (btr == 0)
                    {
                        System.Threading.Thread.Sleep(_WaitTimeSpan);
                        if (DateTime.Now - start > timeSpan)
                        {
                            return false;
                        }
                        continue;
                    }

                    // ReadLine may block until a newline arrives.
                    mes = ReadLine(serialPort);

                    BTCommand com = new BTCommand();
                    List<string> lines = new List<string>();
                    SyncFileInfo info = null;
                    BTCommand.Type type = com.AnalyzeCommand(mes, ref lines, ref info);
                    // The value -1 means AnalyzeCommand recognised nothing, so the line is
                    // skipped.
                    if (type == (BTCommand.Type)(-1))
                    {
                        continue;
                    }
                    switch (type)
                    {
                        // NAK ends the wait with false, while ACK and EOF end it with true.
                        case BTCommand.Type.NAK: //失敗！
                            isResult = false; //失敗
                            isEnd = true;
                            break;
                        case BTCommand.Type.ACK://正常
                            isEnd = true;
                            break;
                        //デバイス側からファイル送信要求された場合
                        case BTCommand.Type.SendFile:
                            if (isSendEnable)
                            {
                                lock (_Lock)
                                {
                                    // Records the announced file so that DownloadFile knows its
                                    // size, modification time and target path.
                                    _ReceiveFile = SetFileInfo(mes, type);
                                }
                                mes = com.ACK();
                                WriteLine(serialPort, mes);
                                // The acknowledgement is sent and the input cleared before
                                // DownloadFile starts reading blocks.
                                serialPort.DiscardInBuffer();//バッファクリア
                                // The result of the download becomes the result of the whole wait.
                                return DownloadFile(serialPort);
                            }
                            else
                            {
                                // If downloads are not allowed here, the announcement is ignored
                                // and waiting continues.
                                Thread.Sleep(_WaitTimeSpan);
                            }
                            break;
                        //ファイル一覧送信時
                        case BTCommand.Type.EOF:
                            isEnd = true;
                            break;
                        default:
                            Thread.Sleep(_WaitTimeSpan);
                            break;
                    }
                }
                return isResult;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 電源ケーブルの接続/取り外し/ポート破損時も受け取ってしまう。
        /// データが受信した時にイベントが実行される。
        /// 内部で処理を直に受け取っているので、内容をstaticに保管して終了後に処理することにした
        /// GUIが操作できる、使用後は必ず解除する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                // SerialPort raises DataReceived on a secondary thread, so this code runs
                // alongside the caller.
                BaseSerialPort serialPort = sender as BaseSerialPort;
                if (serialPort == null)
                {
                    return;
                }
                bool isClear = false;
                // After Analyze accepts a device announcement, _IsDownload is true and incoming
                // bytes are file blocks rather than text commands.
                if (!_IsDownload)
                {
                    isClear = Analyze(serialPort);
                }
                else
                {
                    isClear = DownloadFile(serialPort);
                }
                // When the chosen routine returns false, for example on an unrecognised line, the
                // rest of the input is discarded so it cannot confuse the next message.
                if(!isClear)
                {
                    serialPort.DiscardInBuffer();//バッファクリア	
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 応答を下記のフォーマットで取得、返す
        /// 送られて来た文を解析し、BTCommonに指定された情報、返信の必要な場合は返信を実施。
        /// {
        ///     "Command": "AK",
        ///     "Path":"\\Program files\\Mobile\\aa.txt",//或いは"ErrorMessage": "File or folder not found."
        /// }
        /// </summary>
        /// <returns></returns>
        public static bool Analyze(BaseSerialPort port)
        {
            if (port == null)
            {
                return false;
            }
            // Reads lines until a command that ends the message arrives. Each recognised type is
            // first passed to _ReceiveEvent and then acted on.
            bool isEnd = false;
            BTCommand.Type type = (BTCommand.Type)(-1);
            List<string> lines = new List<string>();
            // info is shared across the whole loop. AnalyzeCommand can fill it, and the RecvFile
            // branch below sends whatever it holds.
            SyncFileInfo info = null;
            while (!isEnd)
            {
                string mes = ReadLine(port);
                BTCommand com = new BTCommand();
                List<string> list = new List<string>();
                BTCommand.Type tp = com.AnalyzeCommand(mes, ref list, ref info);
                if (tp != (BTCommand.Type)(-1))
                {
                    if (_ReceiveEvent != null)
                    {
                        _ReceiveEvent(port, new ReceiveEventArgs(tp));
                    }
                    switch (tp)
                    {
                        //ディレクトリ、ファイル一覧取得時
                        case BTCommand.Type.GetDirectory:
                        case BTCommand.Type.GetFiles:
                            // Writes back the reply lines that AnalyzeCommand produced for the
                            // device's listing request, then reports ACK.
                            foreach (string text in list)
                            {
                                bool ret = WriteLine(port, text);
            
                            }
                            isEnd = true;
                            if (_ReceiveEvent != null)
                            {
                                _ReceiveEvent(port, new ReceiveEventArgs(BTCommand.Type.ACK));

                            }
                            break;
                        //デバイス側からファイル送信時
                        case BTCommand.Type.SendFile:
                            // _IsEnd remains true after any finished or timed-out
                            // WaitResponseAsync, until the next WaitResponseAsync, SetInstance or
                            // PortOpen resets it. While it is true, this branch rejects the
                            // announcement.
                            if (_IsEnd)//キャンセル終了時
                            {
                                return false;
                            }
                            type = tp;
                            lines.Add(mes);
                            isEnd = true;
                            break;
                        // SendInfo lines are collected without ending the loop; the EOF that
                        // follows ends it.
                        case BTCommand.Type.SendInfo:
                            type = tp;
                            lines.Add(mes);
                            break;
                        //デバイスからOKやNG来た時（タイムアップ時など）
                        case BTCommand.Type.RecvFile:
                        case BTCommand.Type.EOF:
                        case BTCommand.Type.ACK:
                        case BTCommand.Type.NAK:
                            type = tp;
                            isEnd = true;
                            break;
                        default:
                            isEnd = true;
                            break;
                    }
                }
                else
                {
                    // An unrecognised line ends the analysis at once, and any SendInfo lines
                    // collected so far are dropped. The handler then discards the rest of the
                    // input.
                    return false;
                }
            }

            //処理後返信して、GUIスレッドで処理させる。
            switch (type)
            {
                //デバイスからファイルDL依頼
                case BTCommand.Type.SendFile:
                    // Only a lone announcement is accepted. If a SendInfo line came before it,
                    // lines holds two entries and no download starts.
                    if (lines.Count == 1)
                    {
                        string mes = lines[0];
                        _ReceiveFile = SetFileInfo(mes, type);
                        mes = new BTCommand().ACK();
                        WriteLine(port, mes);
                        // Input is cleared before _IsDownload is set, so the next DataReceived
                        // call sends the following bytes to DownloadFile.
                        port.DiscardInBuffer();//バッファクリア
                        lock (_Lock)
                        {
                            _IsDownload = true;
                        }
                    }
                    else
                    {
                        lock (_Lock)
                        {
                            _ReceiveFile = null;
                            _IsDownload = false;
                        }
                    }
                    break;
                case BTCommand.Type.RecvFile:
                    if (info != null)
                    {
                        // Sends the requested file synchronously, with 60 seconds for each reply,
                        // from inside the handler thread.
                        BTCommon.SendFile(port, info, 60, true);
                    }
                    else
                    {
                        // Without file information the device receives a NAK instead of the file.
                        string mes = new BTCommand().NAK("File not Exist");
                        BTCommon.WriteLine(port, mes);
                    }
                    break;
                //ディレクトリ/ファイル一覧取得
                case BTCommand.Type.SendInfo:
                case BTCommand.Type.EOF:
                    lock (_Lock)
                    {
                        // Only the SendInfo lines are converted; the EOF line itself is never
                        // added to lines.
                        _Filelist = SetFileInfo(lines);
                        // Setting _IsEnd releases a WaitResponseAsync that is waiting in
                        // GetDirectory or GetFiles.
                        _IsEnd = true;
                    }
                    break;
                case BTCommand.Type.ACK:
                case BTCommand.Type.NAK:
                    lock (_Lock)
                    {
                        _IsEnd = true;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// ファイル受信
        /// </summary>
        /// <param name="port">シリアルポート</param>
        /// <returns></returns>
        public static bool DownloadFile(BaseSerialPort port)
        {
            if (port == null || _ReceiveFile == null)
            {
                return false;
            }
            // Stores a file sent by the device as 4-byte-length blocks. Each complete block is
            // acknowledged once the port goes quiet. Bytes go to a temporary file, which is copied
            // to the announced path at the end. Whatever the outcome, the device receives a final
            // ACK or NAK.
            bool isEnd = true;
            int receiveFileSize = 0;
            try
            {
                // The 60-second limit counts silence, because the start time is reset whenever
                // data arrives.
                TimeSpan timeSpan = new TimeSpan(0, 0, 60);
                DateTime start = DateTime.Now;
                bool isRead = false;
                int contentLen = 0;
                int readLen = 0;
                int unreadLen = 0;
                int start1 = 0;
                using (FileStream fs = new FileStream(_tempDownloadFile, FileMode.Create))
                {
                    byte[] buffer = new byte[_BufferSize];
                    while (true)
                    {
                        buffer = ReadByte(port);
                        if (buffer == null)
                        {
                            // The file is complete once the counted payload reaches the announced
                            // size and the port is idle.
                            if (receiveFileSize >= _ReceiveFile.Size)
                            {
                                break;
                            }
                            else if (isRead && readLen >= contentLen)
                            {
                                Thread.Sleep(100);
                                string mes = new BTCommand().ACK();
                                WriteLine(port, mes);
                                isRead = false;
                                contentLen = 0;
                                readLen = 0;
                                if (_ReceiveEvent != null)
                                {
                                    _ReceiveEvent(port, new ReceiveEventArgs(BTCommand.Type.PSH));
                                }
                            }
                            if (DateTime.Now - start > timeSpan)
                            {
                                isEnd = false;
                                break;
                            }
                            continue;
                        }
                        if (!isRead)
                        {
                            // A block header may arrive in pieces, so this waits until at least
                            // four bytes are available before the length is decoded.
                            if (buffer.Length < 4)
                            {
                                byte[] buffer2;
                                while (buffer.Length + port.BytesToRead < 4)
                                {
                                    Thread.Sleep(_WaitTimeSpan);
                                    if (DateTime.Now - start > timeSpan)
                                    {
                                        isEnd = false;
                                        // Returning from here still runs the finally block; isEnd
                                        // is false, so the device receives a NAK.
                                        return false;
                                    }
                                }
                                buffer2 = ReadByte(port);
                                int length = buffer.Length;
                                Array.Resize(ref buffer, length + buffer2.Length);
                                Array.Copy(buffer2, 0, buffer, length, buffer2.Length);
                            }
                            byte[] data = new byte[4];
                            Array.Copy(buffer, 0, data, 0, 4);
                            // BitConverter reads the length in the machine's byte order, the same
                            // order SendFileMain writes it in.
                            contentLen = BitConverter.ToInt32(data, 0);
                            start1 = 4;
                        }
                        else
                        {
                            start1 = 0;
                        }
                        //ファイル書き込み
                        fs.Write(buffer, start1, buffer.Length - start1);
                        start = DateTime.Now;
                        isRead = true;
                        unreadLen = buffer.Length - start1;
                        readLen += unreadLen;
                        // This total is compared with the announced size to decide when the file
                        // is complete.
                        receiveFileSize += unreadLen;
                    }
                    fs.Flush();
                }


                //更新日時取得
                if (_ReceiveFile.ModifiedOnRemote.HasValue)
                {
                    DateTime modifiedOnLocal = _ReceiveFile.ModifiedOnRemote.Value;
                    // The remote modification time is applied to the temporary file before it is
                    // copied.
                    NativeMethods.SetFileTimes(_tempDownloadFile, modifiedOnLocal, modifiedOnLocal);
                }
                string directory = Path.GetDirectoryName(_ReceiveFile.RelativePath);
                // RelativePath is used unchanged, so it is resolved against the process's current
                // directory.
                string filename = _ReceiveFile.RelativePath;
                if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                // Any existing file at the target path is overwritten.
                File.Copy(_tempDownloadFile, filename, true);

            }
            catch (Exception)
            {
                isEnd = false;
            }
            finally
            {

                // The final reply tells the device whether the whole file was stored.
                string mes = isEnd
                    ? new BTCommand().ACK()
                    : new BTCommand().NAK("DownloadFile Faile");
                WriteLine(port, mes);
                // The temporary file is deleted whether or not the download succeeded.
                File.Delete(_tempDownloadFile);
                lock (_Lock)
                {
                    _ReceiveFile = null;
                    // Clearing these lets the next DataReceived call go back to Analyze.
                    _IsDownload = false;
                }
                if (_ReceiveEvent != null)
                {
                    _ReceiveEvent(port, new ReceiveEventArgs(BTCommand.Type.ACK));
                }
                
            }
            return isEnd;
        }

        /// <summary>
        /// リスト情報をファイル情報に変換する
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static List<SyncFileInfo> SetFileInfo(List<string> list)
        {
            BTCommand com = new BTCommand();
            // Hands conversion of the SendInfo lines to BTCommand, one instance per call.
            return com.SetFileInfo(list);
        }

        /// <summary>
        /// 受信文をファイル情報に変換する
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="type"></param>
        /// <returns></returns>
        public static SyncFileInfo SetFileInfo(string mes, BTCommand.Type type)
        {
            BTCommand com = new BTCommand();
            return com.SetFileInfo(mes, type);
        }

        /// <summary>
        /// ファイルの送信
        /// 先頭4バイトにデータサイズを付けたブロックに区切って送信し、
        /// ブロックごとに相手からの応答を待つ。
        /// </summary>
        /// <param name="port">シリアルポート</param>
        /// <param name="path">ファイルのパス</param>
        /// <returns></returns>
        public static bool SendFileMain(BaseSerialPort port, string path, bool isSync)
        {
            if (path == null || string.IsNullOrEmpty(path))
            {
                return false;
            }
            try
            {
                if (!File.Exists(path))
                {
                    return false;
                }

                //ファイルの送信
                using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // The header always states 252, the data size of a full block, even for a
                    // shorter final block. The receiver therefore detects the end from the total
                    // size.
                    byte[] dataSize = BitConverter.GetBytes(_BufferSize - 4);
                    byte[] data = new byte[_BufferSize - dataSize.Length];
                    while (true)
                    {
                        byte[] buffer = new byte[dataSize.Length + data.Length];
                        // A 600-byte file is read as 252, 252 and 96 bytes, sent as writes of 256,
                        // 256 and 100 bytes.
                        int readLen = fs.Read(data, 0, data.Length);
                        if (readLen == 0)
                        {
                            break;
                        }
                        Array.Copy(dataSize, buffer, dataSize.Length);
                        Array.Copy(data, 0, buffer, dataSize.Length, readLen);
                        // Only the header and the bytes actually read are written, so the final
                        // block is shorter.
                        port.Write(buffer, 0, dataSize.Length + readLen);
                        if (isSync)
                        {
                            // Waits up to 60 seconds for each block's reply without sending
                            // anything; a NAK or a timeout stops the transfer.
                            if (!BTCommon.WaitResponse(port, null, 60, false)) //OKが返って来なければ終了
                            {
                                return false;
                            }
                        }
                        else
                        {
                            // This path depends on the DataReceived handler parsing the reply and
                            // setting _IsEnd.
                            if (!BTCommon.WaitResponseAsync(port, null, 60))
                            {
                                return false;
                            }
                        }
                        if (_ReceiveEvent != null)
                        {
                            _ReceiveEvent(port, new ReceiveEventArgs(BTCommand.Type.PSH));

                        }
                    }
                }

                return true;
            }
            catch (Exception)
            {
            }
            finally
            {
                if (_ReceiveEvent != null)
                {
                    // ACK is reported whether the transfer succeeded, failed or threw.
                    _ReceiveEvent(port, new ReceiveEventArgs(BTCommand.Type.ACK));

                }
            }
            return false;
        }

        /// <summary>
        /// ログ書き込み
        /// ※時短用の暫定的な処理
        /// </summary>
        /// <param name="mes">メッセージ</param>
        public static void LogWrite(string mes)
        {
            //ファイル名を任意で書き換え
            string file = "log.txt";
            if (!string.IsNullOrEmpty(file))
            {
                // Appends to log.txt in the current directory, creating the file if it is missing.
                using (StreamWriter sw = new StreamWriter(file, true))
                {
                    sw.WriteLine(mes);
                    sw.Flush();
                    sw.Close();
                }
            }
        }
    }

    /// <summary>
    /// Carries the message type to _ReceiveEvent handlers; the type cannot be changed once the
    /// object is built.
    /// </summary>
    public class ReceiveEventArgs : EventArgs
    {
        /// <summary>応答のタイプ</summary>
        public BTCommand.Type Type { get; private set; }

        public ReceiveEventArgs(BTCommand.Type type)
        {
            this.Type = type;
        }
    }
}
