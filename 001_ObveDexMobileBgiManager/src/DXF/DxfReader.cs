/*
 * Reads a DXF text file as pairs of lines: a group-code line parsed as an integer and a value
 * line, both trimmed. Parsers call ReadPair to get the next pair and UnreadPair to push back a
 * pair they looked at but do not own; this is how section, block and entity boundaries are found
 * without consuming the next item. LineNumber follows the logical position: each read adds 2 and
 * each pushback subtracts 2, so error line numbers stay correct after a lookahead. Dispose
 * releases the stream reader.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace ObveDex.Mobile.BgiManager.DXF
{
    class DxfReader : IDisposable
    {
        //----------------------------------------------------
        // コンストラクタ・デストラクタ
        //----------------------------------------------------
        //--------------------------------
        // コンストラクタ
        //--------------------------------
        public DxfReader(string path)
        {
            this.reader_ = new StreamReader(path);
            this.LineNumber = 0;
            // Length is fixed when the file is opened and is the divisor for the progress
            // percentages that callers compute.
            this.Length = this.reader_.BaseStream.Length;
        }

        public DxfReader(string path, Encoding encoding)
        {
            this.reader_ = new StreamReader(path, encoding);
            this.LineNumber = 0;
            this.Length = this.reader_.BaseStream.Length;
        }
        public void Dispose()
        {
            if (this.unreadStack_ != null)
            {
                this.unreadStack_.Clear();
                this.unreadStack_ = null;
            }
            if (this.reader_ != null)
            {
                this.reader_.Dispose();
                this.reader_ = null;
            }
        }
        


        //----------------------------------------------------
        // プロパティ
        //----------------------------------------------------

        public int LineNumber { get; private set; }

        public long Length { get; private set; }

        /// <summary>
        /// This is the underlying stream's position; StreamReader reads ahead in buffered blocks,
        /// so it can run ahead of the pairs returned.
        /// </summary>
        public long Position { get { return this.reader_.BaseStream.Position; } }


        //----------------------------------------------------
        // public メソッド
        //----------------------------------------------------
        //--------------------------------
        // 2行読んで DxfPair をかえす
        //--------------------------------
        public DxfPair ReadPair()
        {
            DxfPair pair;
            // Pushed-back pairs are returned first, last in first out, and each re-adds the 2
            // lines that UnreadPair subtracted.
            if (this.unreadStack_.Count > 0)
            {
                pair = this.unreadStack_.Pop();
                this.LineNumber += 2;
            }
            else
            {
                // Pairs with group code 999 are skipped as comments, so callers never see them;
                // the loop repeats until it gets a non-999 pair or reaches the end of the stream.
                do
                {
                    pair = null;

                    // Null is returned only at the end of the stream, when no code line remains.
                    if (this.reader_.Peek() >= 0)
                    {
                        int code = this.ReadGroupCode();
                        // A code line with no value line after it is an error, not a silent end.
                        if (this.reader_.Peek() < 0)
                            throw DxfErrorUtility.CreateDxfException(DxfErrorCode.MissingPairValue, this.LineNumber);

                        string data = this.ReadAssociatedValue();
                        pair = new DxfPair(code, data);
                    }
                }
                while (pair != null && pair.Code == 999);       // 999 は YJACAD版ではコメント扱いだが、DXFでは使用しない
            }

            return pair;
        }

        public void UnreadPair(DxfPair pair)
        {
            // Null pairs are not pushed, so callers can unread whatever a read returned without
            // checking it first. Pushback is also refused before 2 lines have been read.
            if (this.LineNumber >= 2 && pair != null)
            {
                this.unreadStack_.Push(pair);
                this.LineNumber -= 2;
            }
        }


        //----------------------------------------------------
        // non.public メンバ関数
        //----------------------------------------------------

        private int ReadGroupCode()
        {
            this.LineNumber += 1;
            // Both lines are trimmed, so spaces around codes and values are dropped.
            string strCode = this.reader_.ReadLine().Trim();

            int code;
            code = ParseGroupCode(strCode);

            return code;
        }

        private string ReadAssociatedValue()
        {
            this.LineNumber += 1;
            string data = this.reader_.ReadLine().Trim();

            return data;
        }

        private int ParseGroupCode(string strCode)
        {
            try
            {
                return int.Parse(strCode);
            }
            catch
            {
                // Any parse failure, such as "1A" or an empty line, is reported with the code
                // line's number.
                throw DxfErrorUtility.CreateDxfException(DxfErrorCode.InvalidGroupCode, this.LineNumber);
            }
        }


        private StreamReader reader_ = null;
        private Stack<DxfPair> unreadStack_ = new Stack<DxfPair>();
    }


	class DxfPair
	{
		/// <summary>
		/// Code used by the parameterless constructor to mark a pair without a real group code.
		/// </summary>
		public const int InvalidGroupeCode = -1;

		public DxfPair()
		{
			this.Code = InvalidGroupeCode;
			this.Data = null;
		}

		public DxfPair(int code, string data)
		{
			this.Code = code;
			this.Data = data;
		}

		public int Code { get; set; }
		public string Data { get; set; }
	}
}
