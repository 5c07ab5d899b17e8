/*
 * Log levels; requests send them as numbers, NONE 0 through DEBUG 6.
 */
namespace ModelBridgeDriver
{
    public enum LogLevelType { NONE, FATAL, ERROR, WARNING, STATUS, INFO, DEBUG }
}
