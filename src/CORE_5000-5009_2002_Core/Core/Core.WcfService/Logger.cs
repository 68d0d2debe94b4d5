/*
 * Stores a file path and a boolean flag, both given to the constructor, in private fields.
 */
namespace NORSATIX.Isor.Common.Utils
{
    public class Logger
    {
        string mFilePath;
        bool mLogging;

        public Logger(string filePath, bool logging)
        {
            mFilePath = filePath;
            mLogging = logging;
        }
    }
}
