// Stand-in for the Photon cloud: the room relay of the game's server (written by the online work).
public sealed class Relay : IDisposable
{
    public Relay(int port)
    {
    }

    public void Dispose()
    {
    }
}
