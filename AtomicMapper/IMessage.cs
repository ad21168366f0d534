/*
 * Platform service for showing short and long alerts and saving files.
 */
namespace AtomicMapper {
    public interface IMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
        void SaveFile(string fileName);
    }
}
