/// <summary>
/// Lets shared code request a window size without knowing which platform is running.
/// </summary>
public interface IWindowResizer
{
    void SetWindowSize(int width, int height);
}
