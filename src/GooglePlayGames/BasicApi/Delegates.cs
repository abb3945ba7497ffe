/*
 * Callbacks for flag-chosen buffer encryption or decryption and for received invitations.
 */
using GooglePlayGames.BasicApi.Multiplayer;

namespace GooglePlayGames.BasicApi
{
    public delegate byte[] BufferEncrypter(bool encrypt, byte[] data);

    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);
}
