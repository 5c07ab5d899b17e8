using System;
using ModelBridgeInterfaceDotNet;

namespace ModelBridgeDriver
{
	/// <summary>
	/// The library's entry point: each call sends one request to the tool and reads its reply.
	/// </summary>
	public class BrivovexSession
	{
		private ModelBridgeInterface modelBridge;

		/// <summary>
		/// The marker of the test, browse or run under way; null during a query.
		/// </summary>
		private ShutdownFile shutdownFile;

		public String Id { get; private set; }
		public BrivovexStatus Status { get; private set; }
		public LogHandler LogHandler { get; set; }
		public BrivovexDriverOptions DriverOptions { get; set; }

		public BrivovexSession(String brivovexHome, String oemLicenseToken)
		{
			modelBridge = ModelBridgeInterface.Create(brivovexHome, oemLicenseToken);
			Id = Guid.NewGuid().ToString();
		}

		public GetBridgeListResponse GetBridgeList(DirectionType direction, bool withSpecification)
		{
			GetBridgeListRequest request = new GetBridgeListRequest();
			request.Direction = direction;
			request.WithSpecification = withSpecification;
			return Query<GetBridgeListResponse>(request);
		}

		public GetBridgeInformationResponse GetBridgeInformation(String bridgeIdentifier, DirectionType direction)
		{
			GetBridgeInformationRequest request = new GetBridgeInformationRequest();
			request.BridgeIdentifier = bridgeIdentifier;
			request.Direction = direction;
			return Query<GetBridgeInformationResponse>(request);
		}

		public BrivovexStatus Test(TestRequest request)
		{
			return Execute(request);
		}

		public BrivovexStatus Browse(String bridgeIdentifier, BrivovexOptions userOptions, DirectionType direction, String browseParameterIdentifier, String browseFile, LogLevelType logLevel)
		{
			BrowseRequest request = new BrowseRequest();
			request.BridgeId = bridgeIdentifier;
			request.UserOptions = userOptions;
			request.Direction = direction;
			request.BrowseParameterIdentifier = browseParameterIdentifier;
			request.BrowseFile = browseFile;
			request.LogLevel = logLevel;
			return Execute(request);
		}

		public BrivovexStatus Run(BridgeRunRequest importRequest, BridgeRunRequest exportRequest, ValidationLevelType validationLevel, LogLevelType logLevel)
		{
			RunBrivovexExtendedRequest request = new RunBrivovexExtendedRequest();
			request.ImportRequest = importRequest;
			request.ExportRequest = exportRequest;
			request.ValidationLevel = validationLevel;
			request.LogLevel = logLevel;
			return Execute(request);
		}

		/// <summary>
		/// Asks the test, browse or run under way to stop.
		/// </summary>
		public void Stop()
		{
			ShutdownFile file = shutdownFile;
			if (Status == BrivovexStatus.RUNNING && file != null)
			{
				file.Write();
			}
		}

		/// <summary>
		/// An error reply is thrown as a BrivovexException carrying its Log.
		/// </summary>
		private T Query<T>(Request request) where T : Response, new()
		{
			shutdownFile = null;
			Response response = Send<T>(request, null);
			ErrorResponse error = response as ErrorResponse;
			if (error != null)
			{
				BrivovexException e = new BrivovexException("The tool answered with error " + error.ErrorCode);
				e.Log = error.Log;
				throw e;
			}
			return (T)response;
		}

		private BrivovexStatus Execute(Request request)
		{
			ShutdownFile file = new ShutdownFile(this);
			shutdownFile = file;
			Send<RunBrivovexResponse>(request, file.GetPath());
			file.DeleteLater();
			return Status;
		}

		/// <summary>
		/// Sends one request and reads its reply; the reply's Log goes to the handler.
		/// </summary>
		private Response Send<T>(Request request, String shutdownPath) where T : Response, new()
		{
			Status = BrivovexStatus.RUNNING;
			String reply = modelBridge.Request(request.ToString(), LogHandler, DriverOptions, shutdownPath);
			Response response = Response.parse<T>(reply);

			LogType log = null;
			if (response is ErrorResponse)
			{
				Status = BrivovexStatus.ERROR;
				log = ((ErrorResponse)response).Log;
			}
			else
			{
				Status = BrivovexStatus.SUCCESS;
				if (response is RunBrivovexResponse)
				{
					log = ((RunBrivovexResponse)response).Log;
				}
			}

			if (LogHandler != null && log != null)
			{
				LogHandler.printLogMessages(log);
			}
			return response;
		}
	}
}
