/*
 * Platform storage service that App resolves through DependencyService to locate settings.
 */
namespace AtomicMapper
{
    public interface IExternalStorage
    {
        string GetPath();
        string GetFullPath(int folder);
        void Mediawrite();
    }
}
