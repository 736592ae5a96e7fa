/*
 * Reads one named block of an XML localization file into a dictionary and answers text lookups
 * from it. The constructor and the Path and Block setters all rebuild the dictionary through Load.
 * A missing file or block leaves it empty, and lookups then return a Block:key fallback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DllLocalization
{
    public class Localization
    {
        #region Fields
        private string _path = "";
        private string _block = "";

        /// <summary>
        /// Keys are lowercased ids attributes with each | turned into a newline; values are the
        /// elements' inner text.
        /// </summary>
        private readonly Dictionary<string, string> _localizationDic = new Dictionary<string, string>();
        #endregion

        #region Inicializer
        public Localization(string path, string block)
        {
            _path = path;
            _block = block;
            Load();
        }
        #endregion

        #region Public Properties
        public string Path
        {
            get { return _path; }
            set
            {
                // Only a different value clears and reloads the texts.
                if (_path != value)
                {
                    _path = value;
                    Load();
                }
            }
        }
        public string Block
        {
            get { return _block; }
            set
            {
                if (_block != value)
                {
                    _block = value;
                    Load();
                }
            }
        }
        #endregion

        #region Public Methods
        private void Load()
        {
            _localizationDic.Clear();

            if (!File.Exists(Path))
            {
                return;
            }

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            FileStream file = new FileStream(Path, FileMode.Open);
            try
            {
                xmlDocument.Load(file);

                XmlElement localization = (XmlElement)xmlDocument.GetElementsByTagName("localization")[0];
                // The first element named Block anywhere under localization; the list indexer
                // gives null when none exists, which leaves the dictionary empty.
                XmlElement block = (XmlElement)localization.GetElementsByTagName(Block)[0];
                if (block == null)
                {
                    return;
                }

                string key;

                // Only element children are read; those without an ids attribute are skipped.
                foreach (XmlElement node in block.SelectNodes("*"))
                {
                    if (node.HasAttribute("ids"))
                    {
                        key = node.GetAttribute("ids").ToLower();
                        try
                        {
                            // Add throws on a repeated key, which after lowercasing includes ids
                            // that differ only in case, such as Title and title.
                            _localizationDic.Add(key.Replace("|", "\n"), node.InnerText);
                        }
                        catch (ArgumentException)
                        {
                            throw new Exception("You alredy have another key: " + key);
                        }
                        catch (IOException)
                        {
                            throw new Exception("There is escape symbols in: " + key);
                        }
                    }
                }
            }
            finally
            {
                file.Flush();
                file.Close();
            }
        }
        public string GetString(string ids)
        {
            // Keys are stored lowercase, so lookups ignore case; | is not converted here.
            ids = ids.ToLower();
            if (!_localizationDic.ContainsKey(ids))
            {
                // e.g. block menu and ids IDS_Play with no entry give menu:ids_play.
                return string.Format("{0}:{1}", Block, ids);
            }
            return _localizationDic[ids];
        }
        public string GetCapitalString(string ids)
        {
            return GetString(ids).ToUpper();
        }
        public string GetFirstCapitalString(string ids)
        {
            string str = GetString(ids);
            // Only an empty stored text reaches this, as the fallback is never empty.
            if (string.IsNullOrEmpty(str))
            {
                return string.Empty;
            }
            char[] charArray = str.ToCharArray();
            charArray[0] = char.ToUpper(charArray[0]);
            return new string(charArray);
        }
        public Dictionary<string, string> GetDictionary()
        {
            // A copy: changing it leaves the loaded texts as they are.
            return new Dictionary<string, string>(_localizationDic);
        }
        #endregion
    }
}
