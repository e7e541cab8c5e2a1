/// <summary>
/// Pool for looping audio sources: closes TPoolManager over AudioSourcePool.
/// </summary>
public class AudioSourcePoolManager : TPoolManager<AudioSourcePool>
{
}
