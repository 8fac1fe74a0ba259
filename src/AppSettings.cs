/*
 * Holds one string setting, a folder path, and stores it as XML with XmlSerializer. LoadSettings
 * opens an existing file and returns a newly deserialized object, and SaveSettings writes the
 * given object, creating or truncating the file. Neither method reads or changes the instance it
 * is called on, so any instance can load or save another.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace App
{
    // アプリケーションの設定値
    [Serializable]
    public class AppSettings
    {
        // 設定値
        // 起動時に以前開いていたフォルダを開く
        string initialDirectoryPath;

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor to create instances while
        /// deserializing.
        /// </summary>
        public AppSettings()
        {
            // 初期化
            initialDirectoryPath = InitialDirectoryPath;
        }


        // 設定値のプロパティ
        public string InitialDirectoryPath
        {
            get
            {
                return initialDirectoryPath;
            }
            set
            {
                initialDirectoryPath = value;
            }
        }



        /// <summary>
        /// 設定値をファイルから読み込んで戻り値として返す
        /// </summary>
        /// <param name="strFilePath">ファイルのフルパス</param>
        /// <param name="settings">アプリケーションの設定値</param>
        /// <returns>設定値</returns>
        public AppSettings LoadSettings(string strFilePath, AppSettings settings)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(AppSettings));
            // FileMode.Open throws if the file does not exist, and the exception reaches the
            // caller.
            using (FileStream fileStream = new FileStream(strFilePath, FileMode.Open))
            {
                XmlReader reader = XmlReader.Create(fileStream);
                // The incoming settings argument is replaced here, so its value never affects the
                // result.
                settings = (AppSettings)serializer.Deserialize(reader);
            }

            return settings;
        }


        /// <summary>
        /// 設定値をファイルに保存する
        /// </summary>
        /// <param name="strFilePath">ファイルのフルパス</param>
        /// <param name="settings">アプリケーションの設定値</param>
        /// <returns>無し</returns>
        public void SaveSettings(string strFilePath, AppSettings settings)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(AppSettings));
            using (FileStream fileStream = new FileStream(strFilePath, FileMode.Create))
            {
                serializer.Serialize(fileStream, settings);
            }
        }
    }
}
