/*
 * Event handler delegates, with and without an extra typed data argument.
 */
namespace Facebook.Unity
{
    public delegate void FBEventHandler(FBEventArgs args);

    public delegate void FBEventHandler<T>(FBEventArgs args, T data);
}
