/*
 * Callback type that maps a byte buffer to another, direction chosen by the flag.
 */
namespace GooglePlayGames.BasicApi
{
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);
}
