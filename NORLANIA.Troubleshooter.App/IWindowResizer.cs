/// <summary>
/// Lets shared code request a window size without knowing which platform is running.
/// </summary>
public interface IWindowResizer
{
    void SetWindowSize(int width, int height);
}

/// <summary>
/// Used on heads that are neither Windows nor Mac Catalyst, where the window size is not set.
/// </summary>
public class NoOpWindowResizer : IWindowResizer
{
    public void SetWindowSize(int width, int height)
    {
    }
}
