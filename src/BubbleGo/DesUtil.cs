/*
 * Holds two separate schemes. Files are encrypted or decrypted with DES, using a static key and IV
 * that the Key and IV properties can replace. Strings are encoded by XOR-ing each UTF-8 byte with
 * a mask taken from its index and then Base64-encoding the result. Each file method reads the
 * whole source into memory before it opens the destination, which lets the one-argument overloads
 * write back over their own source. EncodeString and DecodeString undo each other because applying
 * the same XOR twice restores the byte.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BubbleGo
{
    /// <summary>
    /// Des加密算法工具类 - 加解密字符串与文件
    /// </summary>
    public class DesUtil
    {
        //对称加密向量，8位字符
        private static string iv = "password";
        public static string IV
        {
            get { return iv; }
            // Static, so a new value applies to every later file call from any caller; DES needs
            // the encoded IV to be exactly 8 bytes, or CreateEncryptor throws.
            set { iv = value; }
        }

        //对称加密密钥，8位字符
        private static string key = "password";
        public static string Key
        {
            get { return key; }
            // Also shared by all callers; the encoded key must be 8 bytes for DES.
            set { key = value; }
        }


        /// <summary>
        /// 加密文件
        /// </summary>
        /// <param name="sourceFile">源文件(绝对路径)</param>
        /// <param name="destFile">输出文件</param>
        public static void EncryptFile(string sourceFile,string destFile)
        {
            // Checked before the destination is opened, so a missing source leaves destFile
            // untouched.
            if (!File.Exists(sourceFile))
                throw new FileNotFoundException("指定的文件路径不存在！", sourceFile);

            //转换为字节数组
            byte[] byKey = System.Text.ASCIIEncoding.Default.GetBytes(key);
            // ASCIIEncoding.Default is the inherited Encoding.Default, the platform's default
            // encoding, so non-ASCII characters can change the byte count.
            byte[] byIV = System.Text.ASCIIEncoding.Default.GetBytes(iv);

            //实例化数据加密标准（DES）加密服务对象
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            // The source is read fully here, before FileMode.Create truncates destFile, so
            // encrypting a file onto itself still has the original bytes.
            byte[] inputByteArray = File.ReadAllBytes(sourceFile);

            //同名文件会被覆盖
            using (FileStream fs = new FileStream(destFile, FileMode.Create, FileAccess.Write))//仅写模式
            {
                try
                {
                    //转换并写入文件
                    using (CryptoStream cs = new CryptoStream(fs, des.CreateEncryptor(byKey, byIV), CryptoStreamMode.Write))
                    {
                        cs.Write(inputByteArray, 0, inputByteArray.Length);
                        // Writes the padded last block: 10 input bytes give 16 output bytes, and 8
                        // give 16.
                        cs.FlushFinalBlock();
                    }
                }
                catch
                {
                    // Rethrows unchanged; destFile has already been created or truncated by then,
                    // so a failure leaves it empty or partly written.
                    throw;
                }
                finally
                {
                    fs.Close();
                }
            }
        }

        /// <summary>
        /// An instance method, unlike the other overloads, so it needs a DesUtil object; it
        /// encrypts the file in place.
        /// </summary>
        public void EncryptFile(string sourceFile)
        {
            EncryptFile(sourceFile,sourceFile);
        }
        /// <summary>
        /// 解密文件
        /// </summary>
        /// <param name="sourceFile">源文件</param>
        /// <param name="destFile">输出文件</param>
        public static void DecryptFile(string sourceFile,string destFile)
        {
            if (!File.Exists(sourceFile))
                throw new FileNotFoundException("指定的文件路径不存在！", sourceFile);

            //转换为字节数组
            byte[] byKey = System.Text.ASCIIEncoding.Default.GetBytes(key);
            byte[] byIV = System.Text.ASCIIEncoding.Default.GetBytes(iv);

            //实例化数据加密标准（DES）加密服务对象
            DESCryptoServiceProvider des = new DESCryptoServiceProvider();
            byte[] inputByteArray = File.ReadAllBytes(sourceFile);

            // Wrong key or IV, or input that was not made by EncryptFile, usually throws at
            // FlushFinalBlock after this truncation, so decrypting in place can lose the source
            // contents.
            using (FileStream fs = new FileStream(destFile, FileMode.Create, FileAccess.Write))
            {
                try
                {
                    //转换并写入文件
                    using (CryptoStream cs = new CryptoStream(fs, des.CreateDecryptor(byKey, byIV), CryptoStreamMode.Write))
                    {
                        cs.Write(inputByteArray, 0, inputByteArray.Length);
                        cs.FlushFinalBlock();
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    fs.Close();
                }
            }
        }

        public static void DecryptFile(string sourceFile)
        {
            // Decrypts in place, so the risk of losing the source on failure applies to the file
            // itself.
            DecryptFile(sourceFile, sourceFile);
        }

        /// <summary>
        /// 加密字符串
        /// </summary>
        public static string EncodeString(string source)
        {
            // Null source throws ArgumentNullException from GetBytes.
            byte[] byteArr = Encoding.UTF8.GetBytes(source);
            for (int i = 0; i < byteArr.Length; i++)
            {
                // The mask is i & 149, so only index bits 0, 2, 4 and 7 count: i=0 and i=2 give 0
                // (the byte is unchanged), i=1 gives 1, i=5 gives 5, and i=128 gives 128.
                byteArr[i] = (byte) (byteArr[i] ^ (i & 149));
            }

            return Convert.ToBase64String(byteArr);
        }

        /// <summary>
        /// 解密字符串
        /// </summary>
        public static string DecodeString(string source)
        {
            // Throws FormatException on text that is not Base64.
            byte[] srcArr = Convert.FromBase64String(source);
            for (int i = 0; i < srcArr.Length; i++)
            {
                srcArr[i] = (byte) (srcArr[i] ^ (i & 149));
            }

            // The loop above applied the same index mask again, restoring the original UTF-8
            // bytes.
            return Encoding.UTF8.GetString(srcArr);
        }
    }
}
