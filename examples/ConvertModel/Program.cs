using System;
using ModelBridgeDriver;

namespace ConvertModel
{
	/// <summary>
	/// Converts a model file with the tool: ConvertModel brivovexHome inputFile outputFile.
	/// </summary>
	static class Program
	{
		static int Main(String[] args)
		{
			if (args.Length != 3)
			{
				Console.Error.WriteLine("usage: ConvertModel <brivovexHome> <input file> <output file>");
				return 2;
			}

			BufferedLogHandler logHandler = new BufferedLogHandler();
			BrivovexSession session = new BrivovexSession(args[0], null);
			session.LogHandler = logHandler;

			BridgeType importBridge = PrintBridges(session, DirectionType.IMPORT);
			BridgeType exportBridge = PrintBridges(session, DirectionType.EXPORT);

			BrivovexStatus status = session.Run(FileBridge(importBridge, args[1]), FileBridge(exportBridge, args[2]), ValidationLevelType.BASIC, LogLevelType.INFO);

			foreach (LogMessageType m in logHandler.Messages)
			{
				Console.WriteLine("{0} {1}: {2}", m.Type, m.Code, m.Message);
			}
			Console.WriteLine(status);
			return status == BrivovexStatus.SUCCESS ? 0 : 1;
		}

		/// <summary>
		/// Prints the bridges of one direction and returns the first.
		/// </summary>
		static BridgeType PrintBridges(BrivovexSession session, DirectionType direction)
		{
			GetBridgeListResponse list = session.GetBridgeList(direction, false);
			foreach (BridgeType bridge in list.Bridges)
			{
				Console.WriteLine("{0} bridge {1}: {2}", direction, bridge.BridgeIdentifier, bridge.DisplayName.BridgeDisplayName);
			}
			return list.Bridges[0];
		}

		static BridgeRunRequest FileBridge(BridgeType bridge, String file)
		{
			BridgeRunRequest request = new BridgeRunRequest();
			request.BridgeId = bridge.BridgeIdentifier;
			request.BridgeDisplayName = bridge.DisplayName.BridgeDisplayName;
			request.UserOptions = new BrivovexOptions();
			request.UserOptions.Add(new BrivovexOption { Name = "File", Value = file });
			return request;
		}
	}
}
