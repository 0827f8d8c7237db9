// スタブ: Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile の代わり。
// Mono には実行用の Microsoft.VisualBasic.dll が無い (API の参照だけ) ので、呼ばれる所だけを書く。
// DeletePermanently はファイルを消し、SendToRecycleBin はデスクトップのゴミ箱
// ($XDG_DATA_HOME/Trash、無ければ ~/.local/share/Trash) の files/ へ移して info/ に .trashinfo を書く。
// ダイアログは出さず、エラーは例外で返す。
using System;
using System.IO;

namespace Microsoft.VisualBasic.FileIO
{
    public enum UIOption
    {
        OnlyErrorDialogs = 2,
        AllDialogs = 3
    }

    public enum RecycleOption
    {
        DeletePermanently = 2,
        SendToRecycleBin = 3
    }

    public static class FileSystem
    {
        /// <summary>
        /// showUI is never read, so even AllDialogs shows nothing, whereas the real method shows
        /// progress and confirmation dialogs for that option.
        /// </summary>
        public static void DeleteFile(string file, UIOption showUI, RecycleOption recycle)
        {
            string path = Path.GetFullPath(file);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(path + " が見つかりません。", path);
            }
            if (recycle == RecycleOption.DeletePermanently)
            {
                File.Delete(path);
                return;
            }

            string data_home = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            if (string.IsNullOrEmpty(data_home))
            {
                data_home = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".local", "share");
            }
            string files_dir = Path.Combine(data_home, "Trash", "files");
            string info_dir = Path.Combine(data_home, "Trash", "info");
            Directory.CreateDirectory(files_dir);
            Directory.CreateDirectory(info_dir);

            //同じ名前がゴミ箱に有れば番号を付ける
            string name = Path.GetFileName(path);
            for (int i = 2; File.Exists(Path.Combine(files_dir, name)) || File.Exists(Path.Combine(info_dir, name + ".trashinfo")); i++)
            {
                name = Path.GetFileNameWithoutExtension(path) + "." + i + Path.GetExtension(path);
            }
            File.WriteAllText(Path.Combine(info_dir, name + ".trashinfo"),
                "[Trash Info]\nPath=" + Uri.EscapeUriString(path) + "\nDeletionDate=" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "\n");
            File.Move(path, Path.Combine(files_dir, name));
        }
    }
}
