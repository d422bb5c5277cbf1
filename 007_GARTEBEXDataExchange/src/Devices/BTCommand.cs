using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using GARTEBEX.DataExchange.Models;

namespace GARTEBEX.DataExchange.Devices
{
    /// <summary>
    /// The text lines of the serial file exchange (BTCommon). Each line is one JSON object whose
    /// "Command" is a two-letter code, with the fields the command needs:
    /// {"Command":"GD","Path":"Jobs"}, {"Command":"SF","Path":"Jobs/A/a.txt","Size":700,"Modified":"2024-05-01T10:00:00"},
    /// {"Command":"SI","Path":"Jobs/A","Modified":"...","IsDirectory":true}, {"Command":"EF"}, {"Command":"AK"},
    /// {"Command":"NK","ErrorMessage":"File not Exist"}.
    /// </summary>
    public class BTCommand
    {
        /// <summary>The commands; PSH is a progress event only and is never sent.</summary>
        public enum Type
        {
            ACK,
            NAK,
            SendFile,
            RecvFile,
            SendInfo,
            EOF,
            GetDirectory,
            GetFiles,
            PSH
        }

        /// <summary>The code of each sent Type, by its value.</summary>
        private static readonly string[] _Codes = { "AK", "NK", "SF", "RF", "SI", "EF", "GD", "GF" };

        private static readonly JsonSerializerSettings _Settings = new JsonSerializerSettings
        {
            NullValueHandling = NullValueHandling.Ignore,
            DefaultValueHandling = DefaultValueHandling.Ignore,
            DateFormatString = "yyyy-MM-dd'T'HH:mm:ss"
        };

        /// <summary>The body of a line.</summary>
        private class Line
        {
            public string Command { get; set; }
            public string Path { get; set; }
            public long Size { get; set; }
            public DateTime? Modified { get; set; }
            public bool IsDirectory { get; set; }
            public string ErrorMessage { get; set; }
        }

        private string _path;
        private DateTime? _modified;
        private long _size;

        public BTCommand()
        {
        }

        /// <param name="path">The file a RecvFile line asks for</param>
        public BTCommand(string path)
        {
            _path = path;
        }

        /// <param name="fullPath">The path the receiver of a SendFile line writes the file to</param>
        public BTCommand(string fullPath, DateTime? modified, long size)
        {
            _path = fullPath;
            _modified = modified;
            _size = size;
        }

        public string GetDirectory(string path)
        {
            return Build(Type.GetDirectory, new Line { Path = path });
        }

        public string GetFiles(string path)
        {
            return Build(Type.GetFiles, new Line { Path = path });
        }

        public string SendFile()
        {
            return Build(Type.SendFile, new Line { Path = _path, Size = _size, Modified = _modified });
        }

        public string RecvFile()
        {
            return Build(Type.RecvFile, new Line { Path = _path });
        }

        public string ACK()
        {
            return Build(Type.ACK, new Line());
        }

        public string NAK(string reason)
        {
            return Build(Type.NAK, new Line { ErrorMessage = reason });
        }

        /// <summary>
        /// The type of a received line, (Type)(-1) when it is no command. For GetDirectory and GetFiles the
        /// lines to send back are added to replyLines: a SendInfo line for each folder or file in the
        /// local folder named by the line, then an EOF line. For RecvFile, info is the local file named by
        /// the line, or null when there is none.
        /// </summary>
        public Type AnalyzeCommand(string line, ref List<string> replyLines, ref SyncFileInfo info)
        {
            Line body = Parse(line);
            Type type = (Type)Array.IndexOf(_Codes, body == null ? null : body.Command);
            switch (type)
            {
                case Type.GetDirectory:
                case Type.GetFiles:
                    if (body.Path != null && Directory.Exists(body.Path))
                    {
                        bool folders = type == Type.GetDirectory;
                        foreach (string path in folders ? Directory.GetDirectories(body.Path) : Directory.GetFiles(body.Path))
                        {
                            replyLines.Add(Build(Type.SendInfo, new Line
                            {
                                Path = path,
                                Size = folders ? 0 : new FileInfo(path).Length,
                                Modified = folders ? Directory.GetLastWriteTime(path) : File.GetLastWriteTime(path),
                                IsDirectory = folders
                            }));
                        }
                    }
                    replyLines.Add(Build(Type.EOF, new Line()));
                    break;
                case Type.RecvFile:
                    info = null;
                    if (body.Path != null && File.Exists(body.Path))
                    {
                        FileInfo file = new FileInfo(body.Path);
                        info = new SyncFileInfo();
                        info.FileName = file.Name;
                        info.RelativePath = body.Path;
                        info.Size = file.Length;
                        info.ModifiedOnLocal = file.LastWriteTime;
                        info.PhysicallyExists = true;
                    }
                    break;
            }
            return type;
        }

        /// <summary>The entries of SendInfo lines; other lines are left out.</summary>
        public List<SyncFileInfo> SetFileInfo(List<string> lines)
        {
            return lines.Select(line => SetFileInfo(line, Type.SendInfo)).Where(info => info != null).ToList();
        }

        /// <summary>
        /// The file or folder a SendFile or SendInfo line tells of (path, size, modified time as
        /// ModifiedOnRemote); null when the line is not of the type.
        /// </summary>
        public SyncFileInfo SetFileInfo(string line, Type type)
        {
            Line body = Parse(line);
            if (body == null || Array.IndexOf(_Codes, body.Command) != (int)type)
            {
                return null;
            }
            string path = body.Path ?? string.Empty;
            SyncFileInfo info = new SyncFileInfo();
            info.FileName = path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            info.RelativePath = path;
            info.Size = body.Size;
            info.ModifiedOnRemote = body.Modified;
            info.IsDirectory = body.IsDirectory;
            info.IsRemoteFile = true;
            return info;
        }

        private static string Build(Type type, Line body)
        {
            body.Command = _Codes[(int)type];
            return JsonConvert.SerializeObject(body, _Settings);
        }

        private static Line Parse(string line)
        {
            if (string.IsNullOrEmpty(line))
            {
                return null;
            }
            try
            {
                return JsonConvert.DeserializeObject<Line>(line, _Settings);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
