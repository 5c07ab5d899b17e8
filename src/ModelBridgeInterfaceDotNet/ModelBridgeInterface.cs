/*
 * Create returns the process-based implementation bound to a home folder and token; Request sends
 * one request text and returns the reply text.
 */
using System;
using ModelBridgeDriver;

namespace ModelBridgeInterfaceDotNet
{
	public abstract class ModelBridgeInterface
	{
		public abstract String Request(String request, ILogHandler logHandler, BrivovexDriverOptions driverOptions, string shutdownFile);

        public static ModelBridgeInterface Create(String brivovexHome, String oemLicenseToken)
        {
            return new ModelBridgeImpl(brivovexHome, oemLicenseToken);
        }
    }
}
