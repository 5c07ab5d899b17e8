/*
 * One method receives message text and a flag saying whether it is XML.
 */
using System;

namespace ModelBridgeInterfaceDotNet
{
    public interface ILogHandler
    {
        void PrintLogMessage(String text, Boolean isXml);
    }
}
