/*
 * Static string helpers: UTF-8 Base64 encoding and decoding, and a reversible character-wise XOR
 * transform with a fixed key, where Encrypt and Decrypt run the same steps so either one undoes
 * the other.
 */
using System.Text;

namespace VELSANIA.DashCam.Core.Extensions;

public static class CommonHelper {

    public static string Base64Code(string message) {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(message));
    }

    /// <summary>
    /// Convert.FromBase64String throws FormatException when codestr is not valid Base64.
    /// </summary>
    public static string Base64Decode(string codestr) {
        byte[] outputBb = Convert.FromBase64String(codestr);
        return Encoding.UTF8.GetString(outputBb);
    }

    // 异或加密
    public static string Encrypt(string message) {
        // 规定密钥key
        string key = "sdrfgh";
        int length = key.Length;
        // 将 message  key转换为chars数组
        char[] mchars = message.ToCharArray();

        char[] kchars = key.ToCharArray();
        // 每一个字符都单独用 key里的字符加密
        for (int j = 0; j < message.Length; j++) {
            // Each character is XORed with every key character in turn, which equals one XOR with
            // all key characters combined, so every position gets the same mask.
            for (int i = 0; i < length; i++) {
                int c = mchars[j] ^ kchars[i];
                mchars[j] = (char)c;
            }
        }
        return new string(mchars);
    
    }

    // 异或解密
    public static string Decrypt(this string encryptedMessage) {
        // 规定密钥key
        string key = "sdrfgh";
        int length = key.Length;
        // 将 message  key转换为chars数组
        char[] mchars = encryptedMessage.ToCharArray();

        char[] kchars = key.ToCharArray();
        // 每一个字符都单独用 key里的字符解密
        for (int j = 0; j < encryptedMessage.Length; j++) {
            for (int i = 0; i < length; i++) {
                int c = mchars[j] ^ kchars[i];
                mchars[j] = (char)c;
            }
        }
        return new string(mchars);
    }

}
