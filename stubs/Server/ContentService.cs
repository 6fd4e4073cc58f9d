// Stand-in for the media content server https://<appid>.r.media-assets.example/v0/: plain files from
// the content folder, and under /v0/<platform>/ one shared copy of the bundles (content/platform/),
// each leaf folder zipped on request, the manifest of all of them, and the XOR-ed car bundle.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace StandIn
{
    internal sealed class ContentService
    {
        private static readonly string[] Platforms = { "Android", "iOS", "WebGL", "OSX", "Windows" };

        /// <summary>The car bundle's file format: XOR with the key of src/LoadSourceTool_ByAB.cs (Decryption).</summary>
        private const string CarKey = "DECRYPTION_KEY_PLACEHOLDER";

        /// <summary>Fixed entry time, so the same folder always zips to the same bytes.</summary>
        private static readonly DateTimeOffset EntryTime = new DateTimeOffset(2020, 1, 1, 0, 0, 0, TimeSpan.Zero);

        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            { ".xml", "text/xml; charset=utf-8" }, { ".txt", "text/plain; charset=utf-8" }, { ".png", "image/png" }, { ".wav", "audio/wav" }
        };

        private readonly string root;
        private readonly string bundleRoot;

        public ContentService(string root)
        {
            this.root = root;
            bundleRoot = Path.Combine(root, "platform");
        }

        /// <summary>A media exists when its settings file content/(appid).xml does; any other media has nothing.</summary>
        public Reply Handle(string appId, string path)
        {
            if (appId.Length == 0 || !appId.All(c => char.IsAsciiLetterOrDigit(c) || c == '-' || c == '_'))
            {
                return Reply.NotFound();
            }
            if (!File.Exists(Path.Combine(root, appId + ".xml")) || !path.StartsWith("/v0/", StringComparison.Ordinal))
            {
                return Reply.NotFound();
            }
            string[] parts = path.Substring(4).Split('/');
            if (parts.Any(part => part.Length == 0 || part == "." || part == ".." || part.Contains('\\')))
            {
                return Reply.NotFound();
            }
            if (Platforms.Contains(parts[0]))
            {
                return Bundle(parts[0], parts.Skip(1).ToArray());
            }
            if (parts[0] == "platform")
            {
                return Reply.NotFound();
            }
            return FileReply(Path.Combine(root, Path.Combine(parts)));
        }

        private Reply Bundle(string platform, string[] parts)
        {
            if (parts.Length == 1 && parts[0] == platform)
            {
                return Reply.Bytes(Manifest(), "application/octet-stream");
            }
            if (parts.Length == 2 && parts[1] == parts[0] + ".bytes")
            {
                string carFolder = Path.Combine(bundleRoot, parts[0], parts[0]);
                if (IsLeaf(carFolder))
                {
                    byte[] data = Zip(carFolder);
                    for (int i = 0; i < data.Length; i++)
                    {
                        data[i] ^= (byte)CarKey[i % CarKey.Length];
                    }
                    return Reply.Bytes(data, "application/octet-stream");
                }
            }
            string full = Path.Combine(bundleRoot, Path.Combine(parts));
            if (IsLeaf(full))
            {
                return Reply.Bytes(Zip(full), "application/octet-stream");
            }
            return FileReply(full);
        }

        /// <summary>The manifest bundle: one entry "assetbundlemanifest" with a "name TAB hash" line per bundle.</summary>
        private byte[] Manifest()
        {
            StringBuilder text = new StringBuilder();
            IEnumerable<string> folders = Directory.EnumerateDirectories(bundleRoot, "*", SearchOption.AllDirectories).Where(IsLeaf);
            foreach (string folder in folders.OrderBy(BundleName, StringComparer.Ordinal))
            {
                text.Append(BundleName(folder)).Append('\t').Append(Hash(folder)).Append('\n');
            }
            return Zip(new Dictionary<string, byte[]> { { "assetbundlemanifest", Encoding.UTF8.GetBytes(text.ToString()) } });
        }

        private string BundleName(string folder)
        {
            return Path.GetRelativePath(bundleRoot, folder).Replace('\\', '/');
        }

        /// <summary>MD5 over the folder's files by name: each name's bytes, then its content.</summary>
        private static string Hash(string folder)
        {
            using (IncrementalHash md5 = IncrementalHash.CreateHash(HashAlgorithmName.MD5))
            {
                foreach (KeyValuePair<string, byte[]> file in ReadFolder(folder))
                {
                    md5.AppendData(Encoding.UTF8.GetBytes(file.Key));
                    md5.AppendData(file.Value);
                }
                return Convert.ToHexStringLower(md5.GetHashAndReset());
            }
        }

        private static bool IsLeaf(string folder)
        {
            return Directory.Exists(folder) && !Directory.EnumerateDirectories(folder).Any();
        }

        private static SortedDictionary<string, byte[]> ReadFolder(string folder)
        {
            SortedDictionary<string, byte[]> files = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
            foreach (string file in Directory.EnumerateFiles(folder))
            {
                files[Path.GetFileName(file)] = File.ReadAllBytes(file);
            }
            return files;
        }

        private static byte[] Zip(string folder)
        {
            return Zip(ReadFolder(folder));
        }

        private static byte[] Zip(IDictionary<string, byte[]> entries)
        {
            using (MemoryStream memory = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(memory, ZipArchiveMode.Create, true))
                {
                    foreach (KeyValuePair<string, byte[]> pair in entries)
                    {
                        ZipArchiveEntry entry = archive.CreateEntry(pair.Key, CompressionLevel.Optimal);
                        entry.LastWriteTime = EntryTime;
                        using (Stream stream = entry.Open())
                        {
                            stream.Write(pair.Value, 0, pair.Value.Length);
                        }
                    }
                }
                return memory.ToArray();
            }
        }

        private static Reply FileReply(string path)
        {
            if (!File.Exists(path))
            {
                return Reply.NotFound();
            }
            string type;
            if (!Types.TryGetValue(Path.GetExtension(path).ToLowerInvariant(), out type))
            {
                type = "application/octet-stream";
            }
            return Reply.Bytes(File.ReadAllBytes(path), type);
        }
    }
}
