/*
 * Save-file access under Application.persistentDataPath. With encrypt, a file holds the base64 of
 * the XXTEA-encrypted (ConstPath.encryptKey) UTF-8 text; ReadFileText must be told the same.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

namespace Tools
{
    public class GamePath
    {
        private static GamePath instance;

        public static GamePath Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GamePath();
                }
                return instance;
            }
        }

        /// <summary>
        /// 存档目录, ending with a separator so callers can append a file name
        /// </summary>
        public string UserDataPath
        {
            get { return Application.persistentDataPath + Path.DirectorySeparatorChar; }
        }
    }

    public class FileManager
    {
        private static FileManager instance;

        public static FileManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new FileManager();
                }
                return instance;
            }
        }

        public bool IsFileExists(string path)
        {
            return File.Exists(path);
        }

        /// <summary>
        /// 读取文件; empty when the file is missing or cannot be decrypted
        /// </summary>
        public string ReadFileText(string path, bool encrypt)
        {
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            string text = File.ReadAllText(path);
            if (!encrypt || text.Length == 0)
            {
                return text;
            }
            try
            {
                byte[] data = XXTEAHelper.Decrypt(Convert.FromBase64String(text), ConstPath.encryptKey);
                return Encoding.UTF8.GetString(data);
            }
            catch (Exception e)
            {
                Debug.LogError("文件解密失败:" + path + " " + e.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// 保存文件 (encrypted unless told otherwise, like every save of the game)
        /// </summary>
        public void SaveFile(string path, string text, bool encrypt = true)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (encrypt && !string.IsNullOrEmpty(text))
            {
                text = Convert.ToBase64String(XXTEAHelper.Encrypt(Encoding.UTF8.GetBytes(text), ConstPath.encryptKey));
            }
            File.WriteAllText(path, text ?? string.Empty);
        }

        public void DelFolder(string path)
        {
            if (Directory.Exists(path))
            {
                Directory.Delete(path, true);
            }
        }
    }
}
