/*
 * Static helpers grouped on one component. They toggle a QA panel together with debug logging,
 * switch login buttons under UICamera between a WX and a QQ layout, delete and copy folders
 * recursively, edit android meta-data values in an XML file, and read or append text files line by
 * line. Both folder helpers recurse into subfolders.
 */
using System.Collections;
using System.Xml;
using System.IO;
using UnityEngine;

namespace SixCornersProject
{
    public class FunctionSix : MonoBehaviour
    {
        static Vector2 LoginBtnPos = new Vector2(1.6f, -2.86f);
        static Vector2 InfoBtnPos = new Vector2(1, -1.11f);

        //開關QA
        public static void OpenQA(bool isOpen)
        {
            Transform QA = GameObject.Find("UICamera").transform.Find("QA");

            // The debug flag in LogMgr and the panel's active state both follow isOpen.
            LogMgr.debug = isOpen;
            QA.gameObject.SetActive(isOpen);
        }

        //切換平台
        public static void SwitchPlatform(string platform)
        {
            Transform UI = GameObject.Find("UICamera").transform;

            Transform Btn_QQ_1 = UI.Find("Login/Style1/Btn_QQ");
            Transform Btn_WX_1 = UI.Find("Login/Style1/Btn_WX");
            Transform Btn_QQ_2 = UI.Find("PlayerData/Board1/Btn_QQ");
            Transform Btn_WX_2 = UI.Find("PlayerData/Board1/Btn_WX");

            // Only "WX" and "QQ" change anything, and any other string leaves all four buttons as
            // they are. WX shows the WX buttons and puts the QQ buttons at LoginBtnPos and
            // InfoBtnPos. QQ hides the WX buttons and moves the QQ buttons to X 0 while keeping
            // their Y.
            switch (platform)
            {
                case "WX":
                    Btn_WX_1.gameObject.SetActive(true);
                    Btn_WX_2.gameObject.SetActive(true);

                    Btn_QQ_1.localPosition = LoginBtnPos;
                    Btn_QQ_2.localPosition = InfoBtnPos;
                    break;
                case "QQ":
                    Btn_WX_1.gameObject.SetActive(false);
                    Btn_WX_2.gameObject.SetActive(false);

                    Btn_QQ_1.localPosition = new Vector2(0, LoginBtnPos.y);
                    Btn_QQ_2.localPosition = new Vector2(0, InfoBtnPos.y);
                    break;

            }

        }

        //刪除文件夾下的文件
        public static void DeleteFolder(string dir)
        {
            // Only the contents of dir are removed and dir itself stays. Each subfolder is emptied
            // by recursion and then deleted.
            foreach (string d in Directory.GetFileSystemEntries(dir))
            {
                if (File.Exists(d))
                {
                    // Any path containing "svn" is skipped; the remaining entries are still
                    // processed.
                    if (d.Contains("svn"))
                        continue;
                    FileInfo fi = new FileInfo(d);
                    // File.Delete throws on a read-only file, so its attributes are first reset to
                    // Normal.
                    if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                        fi.Attributes = FileAttributes.Normal;
                    File.Delete(d);
                }
                else
                {
                    if (d.Contains("svn"))
                        continue;
                    DirectoryInfo d1 = new DirectoryInfo(d);
                    // The recursion runs whenever the folder holds any entries, so it is
                    // emptied before Directory.Delete.
                    if (d1.GetFileSystemInfos().Length != 0)
                    {
                        DeleteFolder(d1.FullName);
                    }
                    Directory.Delete(d);
                }
            }
        }

        //刪除某個文件
        public static void DeleteFile(string fileNameDir)
        {
            Debug.Log(fileNameDir);
            // A path that does not exist does nothing beyond the first log line.
            if (File.Exists(fileNameDir))
            {
                Debug.Log("DeleteFile");
                FileInfo fi = new FileInfo(fileNameDir);
                if (fi.Attributes.ToString().IndexOf("ReadOnly") != -1)
                    fi.Attributes = FileAttributes.Normal;
                System.IO.File.Delete(fileNameDir);
            }
        }

        //複製文件夾
        public static void CopyDirectory(string sourcePath, string destinationPath)
        {
            DirectoryInfo info = new DirectoryInfo(sourcePath);
            // CreateDirectory does nothing if the folder already exists, so an existing
            // destination tree is accepted. However, File.Copy without its overwrite argument
            // throws when a file of the same name is already there.
            Directory.CreateDirectory(destinationPath);
            foreach (FileSystemInfo fsi in info.GetFileSystemInfos())
            {
                string destName = Path.Combine(destinationPath, fsi.Name);
                if (fsi is System.IO.FileInfo)
                {
                    // As in DeleteFolder, a path containing "svn" is skipped and the remaining
                    // entries are still copied.
                    if (fsi.FullName.Contains("svn"))
                        continue;
                    File.Copy(fsi.FullName, destName);
                }
                else
                {
                    if (fsi.FullName.Contains("svn"))
                        continue;
                    Directory.CreateDirectory(destName);
                    CopyDirectory(fsi.FullName, destName);
                }
            }
        }

        //複製單一文件
        public static void CopyFile(string sourcePath, string destinationPath)
        {
            // A missing source is silently ignored, but an existing destination file makes
            // File.Copy throw.
            if (File.Exists(sourcePath))
                File.Copy(sourcePath, destinationPath);
        }


        //修改XML中meta-data的值
        public static void UpdateXML(string xmlPath, string searchName, string changeValue)
        {
            if (File.Exists(xmlPath))
            {
                XmlDocument doc = new XmlDocument();
                // With a null resolver, external resources referenced by the file are not fetched
                // while it loads.
                doc.XmlResolver = null;
                //讀取XML
                doc.Load(xmlPath);
                XmlNodeList xmlNodeList = doc.GetElementsByTagName("meta-data");
                // Every meta-data element whose android:name equals searchName gets the new value,
                // so duplicates all change. If none match, the document is still saved back to
                // xmlPath.
                foreach (XmlElement element in xmlNodeList)
                {
                    if (element.GetAttribute("android:name") == searchName)
                    {
                        element.SetAttribute("android:value", changeValue);
                    }
                }
                doc.Save(xmlPath);

            }
        }

        //讀取文件內容
        public static ArrayList LoadFile(string path, string name)
        {
            StreamReader sr = null;
            try
            {
                // Path and name are joined with "//". Any exception while opening returns null,
                // not only a missing file.
                sr = File.OpenText(path + "//" + name);
            }
            catch (System.Exception)
            {
                //路径与名称未找到文件则直接返回空
                return null;
            }
            string line;
            // An empty file yields an empty list rather than null, so callers can tell an absent
            // file from one with no lines.
            ArrayList arrlist = new ArrayList();
            while ((line = sr.ReadLine()) != null)
            {
                //一行一行的读取
                //将每一行的内容存入数组链表容器中
                arrlist.Add(line);
            }
            //关闭流
            sr.Close();
            //销毁流
            sr.Dispose();
            return arrlist;

        }
        //創建文件，並利用轉換器寫入
        public static void CreateFile(string path, string name, string info)
        {
            StreamWriter sw;
            // Each call adds info as one new line, creating the file first if needed, so repeated
            // calls keep appending.
            FileInfo t = new FileInfo(path + "//" + name);
            if (!t.Exists)
            {
                //如果此文件不存在则创建
                sw = t.CreateText();
            }
            else
            {
                //如果此文件存在则打开
                sw = t.AppendText();
            }
            //以行的形式写入信息
            sw.WriteLine(info);
            //关闭流
            sw.Close();
            //销毁流
            sw.Dispose();
        }
    }
}
