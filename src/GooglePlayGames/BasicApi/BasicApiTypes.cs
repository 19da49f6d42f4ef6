/*
 * Delegate and listener types for slot-based saved state: a byte-buffer transform hook plus load,
 * conflict and save callbacks.
 */
namespace GooglePlayGames.BasicApi
{
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

    public interface OnStateLoadedListener
    {
        void OnStateLoaded(bool success, int slot, byte[] data);
        byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
        void OnStateSaved(bool success, int slot);
    }
}
