/*
 * Encrypts a string to Base64 and decrypts it back with AES, using one shared static key in ECB
 * mode with PKCS7 padding. Encrypt and Decrypt build the cipher the same way, which is what lets
 * their output round-trip.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace BubbleGo
{
    public class AESUtil
    {
        // 密钥，确保在加密和解密时使用相同的密钥（AES密钥长度可以是128、192或256位）
        private static string key = "YOUR_AES_KEY_PLACEHOLDER";

        public static string Encrypt(string str)
        {
            // Null or empty input returns null rather than ciphertext, so Decrypt(Encrypt(""))
            // gives null, not "".
            if (string.IsNullOrEmpty(str)) return null;

            // 将明文字符串转换为字节数组
            byte[] toEncryptBytes = Encoding.UTF8.GetBytes(str);
            RijndaelManaged rm = new RijndaelManaged();
            // The UTF-8 bytes of the key must be 16, 24 or 32 long, or setting Key throws.
            rm.Key = Encoding.UTF8.GetBytes(key);
            //实例化Rijndael（高级加密标准AES）
            rm.Mode = CipherMode.ECB;
            //填充模式
            rm.Padding = PaddingMode.PKCS7;

            //创建AES加密对象
            ICryptoTransform transform = rm.CreateEncryptor();//（加密对象）
            // PKCS7 always adds padding, so the output is the input rounded up to the next 16-byte
            // block: 5 bytes become 16, and 16 bytes become 32.
            byte[] cipherData = transform.TransformFinalBlock(toEncryptBytes, 0, toEncryptBytes.Length);

            //返回Base64字符串格式的密文
            return Convert.ToBase64String(cipherData, 0, cipherData.Length);
        }

        public static string Decrypt(string str)
        {
            // Input that is not Base64 throws FormatException at the conversion below; a
            // mismatched key usually throws CryptographicException at TransformFinalBlock.
            if (string.IsNullOrEmpty(str)) return null;

            // 将Base64格式的密文转为字节型数组
            byte[] cipherBytes = Convert.FromBase64String(str);

            RijndaelManaged rm = new RijndaelManaged();
            rm.Key = Encoding.UTF8.GetBytes(key);
            //实例化Rijndael（高级加密标准AES）
            rm.Mode = CipherMode.ECB;
            //填充模式
            rm.Padding = PaddingMode.PKCS7;



            //创建AES解密对象
            ICryptoTransform transform = rm.CreateDecryptor();//（解密对象）
            //调用解密命令，将密文转为明文，返回字节型数组
            byte[] msg = transform.TransformFinalBlock(cipherBytes, 0, cipherBytes.Length);

            //将字节型数组转为字符串，得到解密后的数据并返回
            return Encoding.UTF8.GetString(msg);
        }

    }
}
