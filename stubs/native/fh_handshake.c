/* Stand-in for fh_handshake.dll, the FH camera handshake check (native, not to be had here).
   No vendor algorithm: the camera stand-in (stubs/Camera) sends "FH:<id>" with PKCS#7 padding to
   16-byte blocks, XORed with a 16-byte iv. This undoes the XOR and returns 0 (accepted) only for a
   well-formed block: cipherlen a positive multiple of 16, valid padding, and a printable payload
   that starts with "FH:". Anything else returns -1 (refused).
   Called as: int fh_handshake_decrypt(byte[] text, int cipherlen, byte[] iv), cdecl. */
#include <string.h>

int fh_handshake_decrypt(const unsigned char *text, int cipherlen, const unsigned char *iv)
{
    unsigned char plain[4096];
    int i, pad, len;

    if (text == NULL || iv == NULL || cipherlen <= 0 || cipherlen % 16 != 0 || cipherlen > (int)sizeof plain)
        return -1;
    for (i = 0; i < cipherlen; i++)
        plain[i] = text[i] ^ iv[i % 16];
    pad = plain[cipherlen - 1];
    if (pad < 1 || pad > 16)
        return -1;
    for (i = cipherlen - pad; i < cipherlen; i++)
        if (plain[i] != pad)
            return -1;
    len = cipherlen - pad;
    if (len < 3 || memcmp(plain, "FH:", 3) != 0)
        return -1;
    for (i = 3; i < len; i++)
        if (plain[i] < 0x20 || plain[i] > 0x7e)
            return -1;
    return 0;
}
