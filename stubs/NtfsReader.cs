// スタブ: NtfsReader (名前空間 System.IO.Filesystem.Ntfs) の代わり。どのレジストリにも無い。
// 本物は NTFS ボリュームの MFT を生で読むが、このマシンにはその装置が無いので、
// GetNodes は rootPath 以下のフォルダを System.IO でたどり、読めないフォルダは飛ばす。
using System;
using System.Collections.Generic;

namespace System.IO.Filesystem.Ntfs
{
    [Flags]
    public enum RetrieveMode
    {
        StandardInformations = 1,
        FileName = 2,
        Streams = 4
    }

    public interface INode
    {
        string Name { get; }
        string FullName { get; }
        FileAttributes Attributes { get; }
        ulong Size { get; }
        DateTime CreationTime { get; }
        DateTime LastChangeTime { get; }
        DateTime LastAccessTime { get; }
    }

    class Node : INode
    {
        private readonly FileSystemInfo info;

        public Node(FileSystemInfo info)
        {
            this.info = info;
        }

        public string Name => info.Name;
        public string FullName => info.FullName;
        public FileAttributes Attributes => info.Attributes;
        /// <summary>
        /// Folders always report size 0 here, and the times come from System.IO, not from MFT
        /// records.
        /// </summary>
        public ulong Size => info is FileInfo file ? (ulong)file.Length : 0;
        public DateTime CreationTime => info.CreationTime;
        public DateTime LastChangeTime => info.LastWriteTime;
        public DateTime LastAccessTime => info.LastAccessTime;
    }

    public class NtfsReader
    {
        /// <summary>
        /// Both arguments are ignored and no volume is opened, so a drive that is not NTFS gives no
        /// error here; the real reader rejects one.
        /// </summary>
        public NtfsReader(DriveInfo driveInfo, RetrieveMode retrieveMode)
        {
        }

        public List<INode> GetNodes(string rootPath)
        {
            List<INode> nodes = new List<INode>();
            Stack<DirectoryInfo> folders = new Stack<DirectoryInfo>();
            folders.Push(new DirectoryInfo(rootPath));
            while (folders.Count > 0)
            {
                DirectoryInfo folder = folders.Pop();
                nodes.Add(new Node(folder));
                try
                {
                    foreach (FileSystemInfo info in folder.GetFileSystemInfos())
                    {
                        //リンクはたどらない (同じファイルを二重に数えない)
                        if ((info.Attributes & FileAttributes.ReparsePoint) != 0)
                        {
                            continue;
                        }
                        if (info is DirectoryInfo sub)
                        {
                            folders.Push(sub);
                        }
                        else
                        {
                            nodes.Add(new Node(info));
                        }
                    }
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (IOException)
                {
                }
            }
            return nodes;
        }
    }

    public static class Algorithms
    {
        public static IDictionary<ulong, List<INode>> AggregateBySize(IEnumerable<INode> nodes, ulong minimumSize)
        {
            Dictionary<ulong, List<INode>> groups = new Dictionary<ulong, List<INode>>();
            foreach (INode node in nodes)
            {
                if ((node.Attributes & FileAttributes.Directory) != 0 || node.Size < minimumSize)
                {
                    continue;
                }
                if (!groups.TryGetValue(node.Size, out List<INode> group))
                {
                    group = new List<INode>();
                    groups.Add(node.Size, group);
                }
                group.Add(node);
            }
            return groups;
        }
    }
}
