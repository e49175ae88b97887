/*
 * Declares a cipher contract over either a MemoryStream or a byte array. setKey reads the key from
 * a slice given by offset and size, and encrypt and decrypt return nothing, so any result is
 * written into the data passed in.
 */
namespace TcpNet
{
    using System.IO;

    public interface ICrypt
    {
        void decrypt(MemoryStream data, uint len);
        void decrypt(byte[] bData, uint len);
        void encrypt(MemoryStream data, uint len);
        void encrypt(byte[] bData, uint len);
        void setKey(MemoryStream buffer, uint offset, uint size);
        void setKey(byte[] buffer, uint offset, uint size);
    }
}
